namespace SchoolMaster.Conf
{
    /// <summary>
    /// 后勤数据类型
    /// </summary>
    public enum Value8_IDType
    {
        /// <summary>
        /// Only a level is defined for this building.
        /// </summary>
        等级 = 1
    }
}
