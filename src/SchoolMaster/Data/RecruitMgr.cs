/*
 * Runs teacher recruitment for one college, with a refresh flag and a pool of generated candidate
 * teachers, each stored under this manager's key plus a suffix. DoRecruit only charges a recruit
 * kind's cost, RecruitStat adds counted teachers, and RecruitNpc buys a candidate out of the pool
 * into the college's TeacherMgr. The flag is set to 1 on creation and every month and is cleared
 * by DoRefresh, which is how CanRefresh limits refreshes. Candidates are built from recruit kind 3
 * by the Random helpers.
 */
using System.Collections.Generic;
using System.Collections;
using SchoolMaster.Conf;
using SchoolMaster.Base;

namespace SchoolMaster.Data
{
    public class RecruitMgr : StorageData
    {
        private CollegeData colg;

        private StorageInt flag;
        private TeacherNpcs npcs;

        public CollegeData Colg { get { return colg; } }
        public StorageInt Flag { get { return flag; } }
        public TeacherNpcs Npcs { get { return npcs; } }

        public RecruitMgr(SchoolData school, string root, CollegeData colg) : base(school, root)
        {
            this.colg = colg;
            flag = new StorageInt(school, key + "_flag");
            npcs = new TeacherNpcs(school, key + "_npcs", colg);
        }

        public ConfigType.ErrorCode DoRecruit(int kind)
        {
            ConfManager cm = ConfManager.Instance;
            RecruitKind rk = cm.RecruitKinds[kind];
            // Kinds with a cost of zero or less are free. Money is checked before it is changed,
            // so a failed check leaves it untouched.
            if (rk.cost > 0)
            {
                if (!root.Attr.Money.Check(-rk.cost)) { return ConfigType.ErrorCode.货币不够; }
                root.Attr.Money.Change(-rk.cost);
            }
            return ConfigType.ErrorCode.正确;
        }
        public ConfigType.ErrorCode RecruitStat(int level, int count)
        {
            colg.TeacherMgr.Stat.Append(level, count);
            root.DoTeacherChange();
            root.DoMoneyWarning();
            return ConfigType.ErrorCode.正确;
        }
        public ConfigType.ErrorCode RecruitNpc(int id)
        {
            TeacherNpc tn = npcs.GetData(id);
            if (tn == null) { return ConfigType.ErrorCode.没有该数据; }

            ConfManager cm = ConfManager.Instance;
            RecruitKind rk = cm.RecruitKinds[3];
            // The price is the candidate's wage times the negated kind-3 cost; for example, wage
            // 50 with cost -3 gives 150, which is then checked and charged.
            int money = tn.Wage * -rk.cost;
            if (!root.Attr.Money.Check(-money)) { return ConfigType.ErrorCode.货币不够; }

            root.Attr.Money.Change(-money);
            // The candidate joins the college's teachers before leaving the pool, and then the
            // teacher and money listeners are notified.
            colg.TeacherMgr.Npcs.AppendNpc(tn);
            npcs.RemoveNpc(id);
            root.DoTeacherChange();
            root.DoMoneyWarning();
            return ConfigType.ErrorCode.正确;
        }

        /// <summary>
        /// Does not consult CanRefresh itself. The flag is cleared and the pool emptied before
        /// RandomNpcs runs, because RandomNpcs only appends.
        /// </summary>
        public void DoRefresh()
        {
            flag.Value = 0;
            npcs.Reset();
            RandomNpcs();
        }
        public bool CanRefresh()
        {
            return flag.Value != 0;
        }

        public string RandomName()
        {
            ConfManager cm = ConfManager.Instance;
            int count = cm.TeacherNames.Count;
            if (count == 0) { return string.Empty; }

            return cm.TeacherNames[CommonTool.Random(0, count)].name;
        }
        public int RandomWage(int level)
        {
            ConfManager cm = ConfManager.Instance;
            TeacherLevel tl = cm.TeacherLevels[level];
            if (!cm.TeacherWages.ContainsKey(level)) { return tl.wage; }

            TeacherWage tw = cm.TeacherWages[level][colg.Attr.Level.Value];
            // The level's base wage is scaled by a ratio drawn from the row for the college's
            // level and then truncated, so 100 * 1.15 gives 115. Without a wage table for the
            // level, the base wage is used.
            return (int)(tl.wage * CommonTool.Random(tw.min_ratio, tw.max_ratio));
        }
        public int RandomSkill()
        {
            ConfManager cm = ConfManager.Instance;
            int ident = colg.Attr.Ident;
            if (!cm.TeacherSkill2s.ContainsKey(ident)) { return -1; }

            int weight = 0;
            List<TeacherSkill> skills = cm.TeacherSkill2s[ident];
            foreach (TeacherSkill ts in skills)
            {
                weight += ts.weight;
            }
            if (weight == 0) { return -1; }

            // Weighted pick: with weights 2, 3 and 5 the total is 10. A draw of 4 passes the first
            // skill (4 - 2 = 2) and stops at the second, since 2 < 3. No skills or a zero total
            // gives -1.
            int rn = CommonTool.Random(0, weight);
            foreach (TeacherSkill ts in skills)
            {
                if (rn < ts.weight) { return ts.id; }
                rn -= ts.weight;
            }
            return -1;
        }

        private void RandomNpcs()
        {
            ConfManager cm = ConfManager.Instance;
            int year = root.TimeMgr.CurrentYear;
            RecruitKind rk = cm.RecruitKinds[3];
            for (int i = 0; i < rk.npc; i++)
            {
                TeacherNpc tn = new TeacherNpc(root);
                tn.Name = RandomName();
                tn.Level = rk.level[CommonTool.Random(0, rk.level.Count)];
                tn.Skill = RandomSkill();
                tn.Wage = RandomWage(tn.Level);

                TeacherLevel tl = cm.TeacherLevels[tn.Level];
                tn.Point = CommonTool.Random(tl.min_point, tl.max_point + 1);
                // The birth year is the current year minus an age drawn from the level's min_age
                // to max_age range.
                tn.Birth = year - CommonTool.Random(tl.min_age, tl.max_age + 1);

                npcs.AppendNpc(tn);
            }
        }

        protected override void Load()
        {
            flag.Init();
            npcs.Init();
        }
        protected override void Create()
        {
            flag.Init(1);
            npcs.Init();
            RandomNpcs();
        }
        protected override void MonthHandle()
        {
            flag.Value = 1;
        }

        public override void Reset()
        {
        }
        protected override void Init(Hashtable table)
        {
        }
        protected override Hashtable Pack()
        {
            return null;
        }
    }
}
