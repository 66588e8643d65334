/// <summary>
/// 服务标识: the service_item ids ServicePanel shows partner counts (or, for 2, its own count) for;
/// the same ids as SchoolMaster.Conf.ServiceIdent.
/// </summary>
public enum ServiceID
{
    debt = 1,       //企业基金
    Cafeteria = 2,  //食堂开关
    sales = 3,      //销售渠道
    invest = 4,     //拉投资
}
