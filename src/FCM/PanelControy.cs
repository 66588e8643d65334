/*
 * Drives the anti-addiction panels through a scene-wide singleton: Awake publishes nInstace and
 * runs InitUI. InitUI sets today's allowance by weekday, then shows the guide Panel1 if the saved
 * flag is 0; otherwise, outside the night window, it starts TimeJud counting and shows Panel8.
 * Each ShowPanelN call hides the main panels and records the shown one in openObj, which ReturnBtn
 * walks back. TimeJud and Panel8Script call back through nInstace, and TimeJud must sit on this
 * same GameObject because GetTimeJud looks it up there.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FCM
{
    /// <summary>
    /// 界面控制
    /// </summary>
    public class PanelControy : MonoBehaviour
    {
        /// <summary>
        /// 单例模式
        /// </summary>
        public static PanelControy nInstace;

        /// <summary>
        /// 用于保存 是否防沉迷 指引是否已经开启过
        /// </summary>
        public static string isFCMPatternName = "FCMPattern";

        /// <summary>
        /// 实名认证界面
        /// </summary>
        public GameObject Panel1;

        /// <summary>
        /// 实名认证失败界面
        /// </summary>
        public GameObject Panel2;

        /// <summary>
        /// 剩余游戏时间界面
        /// </summary>
        public GameObject Panel3;

        /// <summary>
        /// 在线时长提醒界面
        /// </summary>
        public GameObject Panel4;

        /// <summary>
        /// 累计游戏时长提醒界面
        /// </summary>
        public GameObject Panel5;

        /// <summary>
        /// 退出游戏界面
        /// </summary>
        public GameObject Panel6;

        /// <summary>
        /// 达到游戏时长界面（无法游戏界面）
        /// </summary>
        public GameObject Panel7;

        /// <summary>
        /// 剩余游戏时间隐藏
        /// </summary>
        public GameObject Panel8;

        /// <summary>
        /// 提示界面
        /// </summary>
        public GameObject PanelTS;

        /// <summary>
        /// 面板隐藏时出现的提示按钮
        /// </summary>
        public GameObject PanelNSNBtn;

        /// <summary>
        /// 记录 防沉迷指引是否开启过
        /// 0 表示 未开启过
        /// 1 表示 已经开启过
        /// </summary>
        public int isFCMPattern;

        /// <summary>
        /// 用于控制界面切换
        /// 记录打开的节点对象
        /// </summary>
        private List<GameObject> openObj;

        /// <summary>
        /// 初始化
        /// </summary>
        private void Awake()
        {
            // Assigned before InitUI because ShowPanel8(true) inside it enables Panel8, whose
            // OnEnable already reads PanelControy.nInstace.
            nInstace = this;
            InitUI();
        }

        /// <summary>
        /// 获取计时控制脚本
        /// </summary>
        /// <returns></returns>
        public TimeJud GetTimeJud()
        {
            // Looked up on every call and not cached. If TimeJud is not on this GameObject the
            // result is null and callers such as InitUI throw.
            return transform.GetComponent<TimeJud>();
        }

        /// <summary>
        /// 隐藏防沉迷界面
        /// </summary>
        public void HidAllPanel()
        {
            // Panels 4, 5, 6, PanelTS and PanelNSNBtn are not touched here, so ShowPanelN can
            // leave those visible beside the newly shown panel.
            Panel1.SetActive(false);
            Panel2.SetActive(false);
            Panel3.SetActive(false);
            Panel7.SetActive(false);
            Panel8.SetActive(false);
        }

        /// <summary>
        /// 隐藏所有
        /// </summary>
        public void HidAll()
        {
            // Unlike HidAllPanel, this also hides the reminder panels 4 to 6, the tip panel and
            // the hint button.
            PanelNSNBtn.SetActive(false);
            Panel1.SetActive(false);
            Panel2.SetActive(false);
            Panel3.SetActive(false);
            Panel4.SetActive(false);
            Panel5.SetActive(false);
            Panel6.SetActive(false);
            Panel7.SetActive(false);
            Panel8.SetActive(false);
            PanelTS.SetActive(false);
        }

        /// <summary>
        /// 初始化界面
        /// </summary>
        public void InitUI()
        {
            // The history is rebuilt on every call, including the call TimeJud.InitTime makes on a
            // new day, so earlier panel history is dropped.
            openObj = new List<GameObject>();
            //隐藏所有界面
            HidAllPanel();
            // Must run before Panel8 is shown below, because Panel8Script reads
            // GameConfig.todayOnlineTime in OnEnable.
            JudDayTime();
            //判断是否开启过防沉迷指引
            isFCMPattern = DataSave.GetSaveDataInt(isFCMPatternName);
            // The flag also gates TimeJud.Update, so no time is counted while it is 0, that is,
            // while the guide has not been completed.
            if (isFCMPattern == 0)
            {
                //开启防沉迷指引
                ShowObj(Panel1);
            }
            else
            {
                //如果不是凌晨 12点到早上8点的时间段
                if (!TimeJud.isNight())
                {
                    // At night nothing is started or shown here. TimeJud.PDTime then raises Panel7
                    // on its next tick whenever the flag is 1.
                    GetTimeJud().StarTime();
                    ShowPanel8(true);
                }
            }
        }

        /// <summary>
        /// 判定是否是为节假日--设置每日游戏时长
        /// </summary>
        public void JudDayTime()
        {
            //获取当天是星期几
            string dayOfWeek = System.DateTime.Today.DayOfWeek.ToString();
            // DayOfWeek enum names do not depend on culture, so the string compare is stable. For
            // example, Saturday selects holidayOnLineTime and Monday selects onLineTime.
            if(dayOfWeek == "Saturday" || dayOfWeek == "Sunday")
            {
                //如果当天是周六或者周日
                GameConfig.todayOnlineTime = GameConfig.holidayOnLineTime;
            }
            else
            {
                //工作日
                GameConfig.todayOnlineTime = GameConfig.onLineTime;
            }
        }

        /// <summary>
        /// 按钮返回面板
        /// </summary>
        public void ReturnBtn()
        {
            // The bottom entry is never removed: the top panel is popped and hidden only while two
            // or more are recorded.
            if (openObj.Count > 1)
            {
                GameObject ogj = openObj[openObj.Count - 1];
                openObj.Remove(ogj);
                HidObj(ogj);
            }
            if (openObj.Count > 1)
            {
                GameObject ogj = openObj[openObj.Count - 1];
                // ShowObj moves this panel to the end again, so re-showing it leaves the list
                // order as it was.
                ShowObj(ogj);
            }
        }

        /// <summary>
        /// 显示或隐藏界面1
        /// </summary>
        /// <param name="isShow"></param>
        public void ShowPanel1(bool isShow)
        {
            // Hiding only deactivates the panel and leaves it in openObj, so the history can hold
            // panels that are no longer visible.
            if (isShow)
            {
                HidAllPanel();
                ShowObj(Panel1);
            }
            else
            {
                HidObj(Panel1);
            }
        }

        /// <summary>
        /// 显示或隐藏界面2
        /// </summary>
        /// <param name="isShow"></param>
        public void ShowPanel2(bool isShow)
        {
            if (isShow)
            {
                HidAllPanel();
                ShowObj(Panel2);
            }
            else
            {
                HidObj(Panel2);
            }
        }

        /// <summary>
        /// 显示或隐藏界面3
        /// </summary>
        /// <param name="isShow"></param>
        public void ShowPanel3(bool isShow)
        {
            if (isShow)
            {
                HidAllPanel();
                ShowObj(Panel3);
            }
            else
            {
                HidObj(Panel3);
            }
        }

        /// <summary>
        /// 显示或隐藏界面4
        /// </summary>
        /// <param name="isShow"></param>
        public void ShowPanel4(bool isShow)
        {
            if (isShow)
            {
                HidAllPanel();
                ShowObj(Panel4);
            }
            else
            {
                HidObj(Panel4);
            }
        }

        /// <summary>
        /// 显示或隐藏界面5
        /// </summary>
        /// <param name="isShow"></param>
        public void ShowPanel5(bool isShow)
        {
            if (isShow)
            {
                HidAllPanel();
                ShowObj(Panel5);
            }
            else
            {
                HidObj(Panel5);
            }
        }

        /// <summary>
        /// 显示或隐藏界面6
        /// </summary>
        /// <param name="isShow"></param>
        public void ShowPanel6(bool isShow)
        {
            if (isShow)
            {
                HidAllPanel();
                ShowObj(Panel6);
            }
            else
            {
                HidObj(Panel6);
            }
        }

        /// <summary>
        /// 显示或隐藏界面7
        /// </summary>
        /// <param name="isShow"></param>
        public void ShowPanel7(bool isShow)
        {
            // TimeJud.PDTime calls this once a second while play is blocked. The activeSelf guard
            // stops each tick from hiding the other panels and re-recording Panel7.
            if (isShow)
            {
                //如果是激活状态--不应该再次执行
                if (Panel7.activeSelf)
                {
                    return;
                }
                HidAllPanel();
                ShowObj(Panel7);
            }
            else
            {
                HidObj(Panel7);
            }
        }

        /// <summary>
        /// 显示或隐藏界面8
        /// </summary>
        /// <param name="isShow"></param>
        public void ShowPanel8(bool isShow)
        {
            if (isShow)
            {
                // Panel8 and PanelNSNBtn are kept opposite: the hint button appears whenever
                // Panel8 closes, including the timed close in Panel8Script.
                HidAllPanel();
                ShowObj(Panel8);
                PanelNSNBtn.SetActive(false);
            }
            else
            {
                HidObj(Panel8);
                PanelNSNBtn.SetActive(true);
            }
        }


        /// <summary>
        /// 显示提示界面
        /// </summary>
        /// <param name="nBody">提示文本</param>
        public void ShowPanelTS(string nBody)
        {
            // PanelTS must carry PanelTSScript. Unlike ShowPanelN, this neither hides the other
            // panels nor records anything in openObj.
            PanelTS.GetComponent<PanelTSScript>().ShowPanel(nBody);
        }

        /// <summary>
        /// 关闭防沉迷
        /// </summary>
        public void CloseFCM()
        {
            // Deactivating this object also stops Update on the TimeJud that shares it, so
            // counting and limit checks end.
            HidObj(this.gameObject);
        }

        /// <summary>
        /// 界面显示
        /// </summary>
        /// <param name="obj"></param>
        private void ShowObj(GameObject obj)
        {
            // Removing before adding keeps each panel listed once, as the most recent entry.
            // Example: [P1, P8] followed by ShowObj(P1) gives [P8, P1].
            obj.SetActive(true);
            if (openObj.Contains(obj))
            {
                openObj.Remove(obj);
            }
            openObj.Add(obj);
        }

        /// <summary>
        /// 界面隐藏
        /// </summary>
        /// <param name="obj"></param>
        private void HidObj(GameObject obj)
        {
            obj.SetActive(false);
        }
    }
}
