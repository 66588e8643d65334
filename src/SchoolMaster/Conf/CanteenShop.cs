/*
 * Extends ItemObject with a rent range from rent_dw to rent_up and a level limit, level_lmt. All
 * three are parsed as integers with a default of 0.
 */
using System.Collections;

namespace SchoolMaster.Conf
{
    public class CanteenShop : ItemObject
    {
        public int rent_dw;
        public int rent_up;
        public int level_lmt;
        public CanteenShop(Hashtable table)
            :base(table)
        {
            DataParseTool.Parse(table, "rent_dw", out rent_dw, 0);
            DataParseTool.Parse(table, "rent_up", out rent_up, 0);
            DataParseTool.Parse(table, "level_lmt", out level_lmt, 0);
        }
    }
}
