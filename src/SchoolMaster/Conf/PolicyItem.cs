/*
 * Builds effects and limits through EffectObject, then reads kind, id, name, desc and colg_lmt. id
 * and name are declared here because EffectObject has neither.
 */
using System.Collections;

namespace SchoolMaster.Conf
{
    public class PolicyItem : EffectObject{
        public int kind;
        public int id;
        public string name;
        public string desc;
        public int colg_lmt;
    	public PolicyItem(Hashtable table) : base(table)
    	{
			DataParseTool.Parse(table, "kind", out kind, 0);
			DataParseTool.Parse(table, "id", out id, 0);
			DataParseTool.Parse(table, "name", out name, "");
			DataParseTool.Parse(table, "desc", out desc, "");
			DataParseTool.Parse(table, "colg_lmt", out colg_lmt, 0);
        }
    }
}
