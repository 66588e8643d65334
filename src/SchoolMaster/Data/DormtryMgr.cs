/*
 * Tracks a school's dormitory entries alongside a shared building state, and totals configured
 * values across the entries. Each DormtryData sits in datas under its config id, with a storage
 * key of key plus that id. Load restores only entries already saved in root.StorageMgr, while
 * Create and the state change handler build entries whose config has a positive have value. Score,
 * KeepCost and GetEffect all walk datas, look up DormtryLevels by each entry's Ident, and skip
 * entries whose current Level has no row in that table.
 */
using SchoolMaster.Base;
using SchoolMaster.Conf;


namespace SchoolMaster.Data
{
    /// <summary>
    /// 宿舍状态管理
    /// </summary>
    public class DormtryMgr : StorageMgrEx<DormtryData>
    {
        // 总积分值
        public int Score
        {
            get
            {
                int score = 0;
                var confMgr = ConfManager.Instance;

                foreach (var data in datas.Values)
                {
                    // DormtryLevels is indexed by Ident directly, so only the Level inside that
                    // table is checked; e.g. two entries at levels scored 5 and 8 plus one at an
                    // unconfigured level give a Score of 13.
                    var cfg = confMgr.DormtryLevels[data.Ident];
                    if (cfg.ContainsKey(data.Level))
                    {
                        score += cfg[data.Level].score;
                    }
                }

                return score;
            }
        }

        
        /// <summary>
        /// 宿舍楼状态
        /// </summary>
        StorageBuild build;
        public StorageBuild Build { get { return build; } }


        public DormtryMgr(SchoolData school, string root) :
            base(school, root)
        {
            // The building state is kept under key plus "_bud", separate from the dormitory
            // entries.
            build = new StorageBuild(school, key + "_bud", 202);
            // Subscribing here lets any later state change rebuild the dormitories through
            // InitData.
            build.OnStateChange += OnStateChange;
        }

        
        /// <summary>
        /// 拆建/新建 改造
        /// </summary>
        void OnStateChange(BuildState info)
        {
            // Only a change that lands in Normal rebuilds; InitData overwrites the slots of
            // configured ids rather than clearing datas, so entries with other ids stay.
            if (build.State == BuildState.Normal)
            {
                InitData();
            }
        }

        
        /// <summary>
        /// 计算宿舍维护费
        /// </summary>
        public int KeepCost()
        {
            int cost = 0;
            var confMgr = ConfManager.Instance;

            foreach (var data in datas.Values)
            {
                var cfg = confMgr.DormtryLevels[data.Ident];
                if (cfg.ContainsKey(data.Level))
                {
                    // Upkeep scales with capacity: keep_cost 3 on an entry with Capacity 40 adds
                    // 120.
                    cost += cfg[data.Level].keep_cost * data.Capacity;
                }
            }

            return cost;
        }


        /// <summary>
        /// 计算学院宿舍影响
        /// </summary>
        public float GetEffect(int colg, EffectType type)
        {
            float effect = 0;

            var confMgr = ConfManager.Instance;

            foreach (var data in datas.Values)
            {
                var cfg = confMgr.DormtryLevels[data.Ident];
                if (cfg.ContainsKey(data.Level))
                {
                    var level = cfg[data.Level];
                    // A negative colg_lmt applies the level to every college; otherwise it counts
                    // only for the matching college id.
                    if (level.colg_lmt < 0 || level.colg_lmt == colg)
                    {
                        // The level's configured effect and the entry's own CountEffect are added
                        // together for each qualifying dormitory.
                        effect += level.GetEffect((int)type) + data.CountEffect(type);
                    }
                }
            }

            return effect;
        }


        /// <summary>
        /// 加载数据
        /// </summary>
        protected override void Load()
        {
            // The building state is restored first, whether or not any dormitory entries were
            // saved.
            build.Init();

            var confs = ConfManager.Instance.DormtryItems;
            foreach (var conf in confs.Values)
            {
                string keyItem = key + conf.id;
                // Only ids with saved data are recreated, so a dormitory that was never saved
                // stays absent from datas after a load.
                if (root.StorageMgr.Contain(keyItem))
                {
                    var data = new DormtryData(root, keyItem, conf.id);
                    datas[conf.id] = data;
                    data.Init();
                }
            }
        }


        /// <summary>
        /// 创建数据
        /// </summary>
        protected override void Create()
        {
            build.Init();

            // If the building is not Normal at creation, no dormitories are made yet;
            // OnStateChange creates them once the state reaches Normal.
            if (build.State == BuildState.Normal)
            {
                InitData();
            }
        }

        
        /// <summary>
        /// 初始化宿舍
        /// </summary>
        void InitData()
        {
            var confs = ConfManager.Instance.DormtryItems;
            foreach (var conf in confs.Values)
            {
                // Only configs with a have value above zero produce a starting dormitory.
                if (conf.have > 0)
                {
                    var data = new DormtryData(root, key + conf.id, conf.id);
                    datas[conf.id] = data;
                    data.Init();
                }
            }
        }

    }
}
