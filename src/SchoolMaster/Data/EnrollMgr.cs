/*
 * Keeps one EnrollData per student kind for a college, held in datas by kind with a storage key of
 * key plus the kind. The lookups return zero for a kind without data. MaxFee adds the college's
 * fee for a kind, the college level's fee when that level is configured, and the fee_add of each
 * configured dormitory level in the school. RegWork turns each kind's admitted students into a new
 * grade in the college's StudentMgr with random starting attributes, then ends that kind's round.
 */
using System;
using SchoolMaster.Base;
using SchoolMaster.Conf;


namespace SchoolMaster.Data
{
    /// <summary>
    /// 招生状态管理
    /// </summary>
    public class EnrollMgr : StorageMgrEx<EnrollData>
    {
        CollegeData colg;
        public CollegeData Colg { get { return colg; } }


        public EnrollMgr(SchoolData school, string root, CollegeData colg)
            : base(school, root)
        {
            this.colg = colg;
        }


        /// <summary>
        /// 最大花销
        /// </summary>
        public int MaxFee(int kind)
        {
            int result = 0;
            int level = colg.Attr.Level.Value;
            var confMgr = ConfManager.Instance;

            // Example: a college fee of 3000, a level fee of 500 and two dormitories adding 100
            // each give 3700.
            result += confMgr.CollegeItems[colg.Attr.Ident].GetFee(kind);
            // An unconfigured college level adds nothing, while the college item above is looked
            // up without a check.
            if (confMgr.CollegeLevels.ContainsKey(level))
            {
                result += confMgr.CollegeLevels[level].GetFee(kind);
            }

            // Dormitories are summed school-wide through root.DormtryMgr, with no college filter.
            foreach (var itm in root.DormtryMgr.Datas.Values)
            {
                var cfg = confMgr.DormtryLevels[itm.Ident];
                if (cfg.ContainsKey(itm.Level))
                {
                    result += cfg[itm.Level].fee_add;
                }
            }

            return result;
        }


        /// <summary>
        /// 获取计划招生数
        /// </summary>
        public int GetPlan(int kind)
        {
            var data = GetData(kind);
            if (data == null)
                return 0;
            else
                return data.PlanCount;
        }


        /// <summary>
        /// 获取报名数
        /// </summary>
        public int GetSign(int kind)
        {
            var data = GetData(kind);
            if (data == null)
                return 0;
            else
                return data.SignCount;
        }


        /// <summary>
        /// 获取真正招生数
        /// </summary>
        public int GetReal(int kind)
        {
            var data = GetData(kind);
            if (data == null)
                return 0;
            else
                return data.RealCount;
        }


        /// <summary>
        /// 新生登记处理
        /// </summary>
        public void RegWork()
        {
            var kinds = ConfManager.Instance.StudentKinds;
            foreach (var itm in kinds.Values)
            {
                var enroll = GetData(itm.kind);
                if (enroll == null)
                    continue;
                // Only kinds with admitted students create a grade; EndWork still runs for every
                // kind with data, so the round is cleared either way.
                if (enroll.RealCount > 0)
                {
                    var student = colg.StudentMgr.NewGrade(itm.kind);
                    // The new grade gets the per-level counts and the planned fee before its
                    // attributes are set.
                    student.SetInfos(enroll.Students, enroll.PlanFee);
                    float study = CommonTool.Random(itm.init_study[0], itm.init_study[1]);
                    float qualt = CommonTool.Random(itm.init_qualt[0], itm.init_qualt[1]);
                    // Press and power are averages over the admitted students, while study and
                    // quality are single draws from the kind's config.
                    float press = enroll.RandPress();
                    float power = enroll.RandPower();
                    student.Attr.Init(press, power, study, qualt);
                }

                enroll.EndWork();
            }
        }


        protected override void Load()
        {
            var confs = ConfManager.Instance.StudentKinds;
            foreach (var itm in confs.Values)
            {
                var keyItem = key + itm.kind;
                // Only kinds with saved data are restored, whereas Create makes an entry for every
                // configured kind.
                if (root.StorageMgr.Contain(keyItem))
                {
                    var data = new EnrollData(root, keyItem, colg, itm.kind);
                    datas[itm.kind] = data;
                    data.Init();
                }
            }
        }


        protected override void Create()
        {
            var confs = ConfManager.Instance.StudentKinds;
            foreach (var itm in confs.Values)
            {
                var data = new EnrollData(root, key + itm.kind, colg, itm.kind);
                datas[itm.kind] = data;
                data.Init();
            }
        }
    }
}
