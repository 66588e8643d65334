/*
 * Extends EffectObject with id, hold and desc read from the same row. The base constructor
 * receives the table first, and then these three keys are parsed.
 */
using System.Collections;

namespace SchoolMaster.Conf
{
    public class ActivityEffc : EffectObject
    {
        public int id;           // 建筑ID
        public int hold;         // 持有次数
        public string desc;      // 效果描述

        public ActivityEffc(Hashtable table)
            :base(table)
        {
            DataParseTool.Parse(table, "id", out id, 0);
            DataParseTool.Parse(table, "hold", out hold, 0);
            DataParseTool.Parse(table, "desc", out desc, "");
        }
    }	
}
