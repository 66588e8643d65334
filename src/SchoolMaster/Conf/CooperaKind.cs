/*
 * Extends KindObject, which reads kind and name first, with one row of text, integer and list
 * settings. Strings get an empty default and integers get 0. The three List<int> fields invite_cd,
 * invite_day and arrive_add use a Parse overload with no default argument, so DataParseTool alone
 * decides what they hold when a key is absent.
 */
using System.Collections;
using System.Collections.Generic;

namespace SchoolMaster.Conf
{
    public class CooperaKind : KindObject{
        public string desc;
        public int show;
        public int invite;
        public List<int> invite_cd;
        public List<int> invite_day;
        public List<int> arrive_add;
        public int limit_dw;
        public int limit_up;
        public string unlock_desc;
        public string invite_desc;
        public string arrive_desc;
    	public CooperaKind(Hashtable table) : base(table)
    	{
			DataParseTool.Parse(table, "desc", out desc, "");
			DataParseTool.Parse(table, "show", out show, 0);
			DataParseTool.Parse(table, "invite", out invite, 0);
			DataParseTool.Parse(table, "invite_cd", out invite_cd);
			DataParseTool.Parse(table, "invite_day", out invite_day);
			DataParseTool.Parse(table, "arrive_add", out arrive_add);
			DataParseTool.Parse(table, "limit_dw", out limit_dw, 0);
			DataParseTool.Parse(table, "limit_up", out limit_up, 0);
			DataParseTool.Parse(table, "unlock_desc", out unlock_desc, "");
			DataParseTool.Parse(table, "invite_desc", out invite_desc, "");
			DataParseTool.Parse(table, "arrive_desc", out arrive_desc, "");
        }
    }
}
