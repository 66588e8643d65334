/*
 * Adds no fields; it is a KindObject parsed entirely by the base constructor.
 */
using System.Collections;

namespace SchoolMaster.Conf
{
    public class BuildKind : KindObject
    {
        public BuildKind(Hashtable table)
            :base(table)
        {
        }
    }
}
