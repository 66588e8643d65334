/*
 * Adds nothing to CondObject; every field comes from the base constructor.
 */
using System.Collections;

namespace SchoolMaster.Conf
{
    /// <summary>
    /// 学院要求
    /// </summary>
    public class CollegeCond : CondObject
    {
        public CollegeCond(Hashtable table) : base(table) { }
    }	
}
