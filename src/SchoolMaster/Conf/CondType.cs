/*
 * The hundreds digit gives the area and matches ValueType: 100–114 are college conditions, while
 * 200 to 900 are one code per area, e.g. 400 for library level beside ValueType 4 for library.
 */
namespace SchoolMaster.Conf
{
    /// <summary>
    /// 条件类型
    /// </summary>
    public enum CondType
    {
        学院等级 = 100,

        学院教师 = 101,

        学院文章 = 102,

        学院专利 = 103,

        学院奖项 = 104,

        学院设施 = 105,

        学院选修 = 106,

        累计毕业 = 107,

        累计升学 = 108,

        累计留学 = 109,

        学院科研 = 110,

        学院专业 = 111,

        连续就业率 = 112,

        连续升学率 = 113,

        连续平均工资 = 114,

        食堂等级 = 200,

        宿舍等级 = 300,

        图书馆等级 = 400,

        体育馆等级 = 500,

        服务等级 = 600,

        社团等级 = 700,

        后勤等级 = 800,

        合作数据 = 900
    }
}
