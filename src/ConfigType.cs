/*
 * Holds shared enums. Building map ids count up from 1, so 宿舍 is 2 and 学院建筑10 is 19. Error codes
 * count from 0, and 正确 is the value callers treat as success.
 */
using UnityEngine;

public class ConfigType
{
    public enum BuildMapID
    {
        食堂 = 1,
        宿舍,
        图书馆,
        体育馆,
        行政楼,
        服务中心,
        社团中心,
        陈列馆,
        校长雕像,
        学院建筑1,
        学院建筑2,
        学院建筑3,
        学院建筑4,
        学院建筑5,
        学院建筑6,
        学院建筑7,
        学院建筑8,
        学院建筑9,
        学院建筑10,
    }
    //错误码
    public enum ErrorCode
    {
        正确,
        已最高等级,
        货币不够,
        不能升级,
        已经创建了,
        没有该配置,
        不能扩容,
        不能主动创建,
        不能开设,
        不能继续,
        已经开始了,
        等级不够,
        没有到时间,
        数量不够,
        没有该数据,
        达到上限,
    }

    public static void ShowErorrCode(ErrorCode nErrorCode)
    {
        // The tip body is the enum member's own name, produced by ToString, shown under the
        // TipsDesc title.
        TipsPanel.nInstace.ShowOnePanel(LanguageTool.Get(SchoolMaster.Conf.ConfManager.Instance.GetShowDesc("TipsDesc")),nErrorCode.ToString());
    }
}
