/*
 * Keeps one college's teacher NPCs in the storage manager's datas dictionary, keyed by identifiers
 * handed out from the running counter index. Every mutating call writes the whole set back through
 * Save. Pack and Init store and restore the counter together with each NPC's own packed table.
 * CreateNpcs builds teachers from the config for their level. Name and skill come from the
 * college's recruit manager, and point and age are drawn from the level's min/max bounds. The wage
 * is copied from the level.
 */
using System.Collections;
using System.Collections.Generic;

namespace SchoolMaster.Data
{
    // 教师Npcs管理
    public class TeacherNpcs : StorageMgr<TeacherNpc>
    {
        /// <summary>
        /// Next identifier to hand out. It starts at 1, rises with each NPC added, and is set back
        /// to 1 only by Reset.
        /// </summary>
        private int index;
        private CollegeData colg;       // 学院数据
        public CollegeData Colg
        {
            get { return colg; }
        }
        public TeacherNpcs(SchoolData school, string root, CollegeData colg)
            :base(school, root)
        {
            this.index = 1;
            this.colg = colg;
        }
        // 总数
        public int TotalCount()
        {
            return datas.Count;
        }
        // 工资总额
        public int TotalWage()
        {
            int total = 0;
            foreach (var t in datas.Values)
            {
                total += t.Wage;
            }
            return total;
        }
        // 增加npc
        public void AppendNpc(TeacherNpc npc)
        {
            // The npc's Ident is overwritten with the counter, so any id it carried is ignored.
            npc.Ident = index;
            datas[index] = npc;
            ++index;
            Save();
            
        }
        // 删除npc
        public void RemoveNpc(int id)
        {
            // Dictionary.Remove does nothing for an absent id, but Save still runs.
            datas.Remove(id);
            Save();
        }
        // 删除npcs
        public void RemoveNpcs(List<TeacherNpc> list)
        {
            foreach (var d in list)
            {
                datas.Remove(d.Ident);
            }
            Save();
        }
        // 创建npc
        public void CreateNpcs(int level, int count)
        {
            var schoolConf = SchoolMaster.Conf.ConfManager.Instance;           
            var year = root.TimeMgr.CurrentYear;
            var recruit = colg.RecruitMgr;
            for (int i = 0; i < count; ++i)
            {
                var npc = new TeacherNpc(root);
                npc.Ident = index;
                npc.Level = level;
                npc.Name = recruit.RandomName();
                npc.Skill = recruit.RandomSkill();
                var level_conf = schoolConf.TeacherLevels[npc.Level];
                // The upper argument is max_point + 1, one past the configured maximum, and the
                // lower one is min_point.
                npc.Point = Base.CommonTool.Random(level_conf.min_point, level_conf.max_point + 1);
                // Birth is stored as a year: the current year minus an age drawn with min_age and
                // max_age + 1 as bounds.
                npc.Birth = year - Base.CommonTool.Random(level_conf.min_age, level_conf.max_age + 1);
                npc.Wage = level_conf.wage;
                datas[index] = npc;
                ++index;
            }
            // Save runs once after the whole batch rather than once per NPC.
            Save();
        }
        /// <summary>
        /// Sets the id counter back to 1, then defers to the base Reset.
        /// </summary>
        public override void Reset()
        {
            index = 1;
            base.Reset();
        }
        protected override void Init(Hashtable table)
        {
            ArrayList ctable = null;
            // index is read first and then raised past any loaded Ident below. For example, a
            // stored index of 3 with NPCs 1, 2 and 5 ends as 6, so no id is reused.
            DataParseTool.Parse(table, "index", ref index);
            DataParseTool.Parse(table, "npcs", out ctable);
            if (ctable != null)
            {
                foreach (var chash in ctable)
                {
                    // List entries that are not Hashtables are skipped.
                    var value = chash as Hashtable;
                    if (value != null)
                    {
                        var npc = new TeacherNpc(root);
                        npc.Init(value);
                        datas[npc.Ident] = npc;
                        if (npc.Ident >= index) index = npc.Ident + 1;
                    }                   
                }
            }
        }
        protected override Hashtable Pack()
        {
            var table = new Hashtable();
            ArrayList ctable = new ArrayList();
            table["index"] = index;
            // NPCs are written as a list without keys. Init rebuilds the keys from each NPC's
            // Ident.
            foreach (var pair in datas.Values)
            {
                ctable.Add(pair.Pack());
            }
            table["npcs"] = ctable;
            return table;
        }
    }
}
