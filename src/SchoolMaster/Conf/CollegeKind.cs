using System.Collections;

namespace SchoolMaster.Conf
{
    /// <summary>
    /// College kind row. It adds no fields to KindObject.
    /// </summary>
    public class CollegeKind : KindObject
    {
        public CollegeKind(Hashtable table)
            :base(table)
        {
        }
    }
}
