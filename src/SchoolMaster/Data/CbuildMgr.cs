/*
 * Owns the facilities of one college, keyed by facility config id, and sums their per-level config
 * values into the college's score, upkeep and effect totals. New facilities go through CanBuild
 * and DoBuild, which charge school money and start a build countdown. On load, only facilities
 * listed for this college in CbuildItem2s that already have a storage entry are restored. On first
 * creation, only those whose have field is positive are made. Each facility's storage key is this
 * manager's key followed by its id.
 */
using SchoolMaster.Conf;

namespace SchoolMaster.Data
{
    public class CbuildMgr : StorageMgrEx<CbuildData>
    {
        private CollegeData colg;           //学院数据

        /// <summary>
        /// Levels with no row in CbuildLevels add nothing, and KeepCost and GetEffect skip them the
        /// same way; the facility's ident itself must have an entry.
        /// </summary>
        public int Score
        {
            get {
                int score = 0;
                ConfManager conf = ConfManager.Instance;
                foreach (CbuildData data in datas.Values)
                {
                    if (conf.CbuildLevels[data.Ident].ContainsKey(data.Level))
                    {
                        score += conf.CbuildLevels[data.Ident][data.Level].score;
                    }
                }
                return score;
            }
        }
        public CollegeData Colg { get { return colg; } }

        public CbuildMgr(SchoolData school, string root, CollegeData colg) : base(school, root)
        {
            this.colg = colg;
        }

        public int KeepCost()
        {
            int keep = 0;
            ConfManager conf = ConfManager.Instance;
            foreach (CbuildData data in datas.Values)
            {
                if (conf.CbuildLevels[data.Ident].ContainsKey(data.Level))
                {
                    keep += conf.CbuildLevels[data.Ident][data.Level].keep_cost;
                }
            }
            return keep;
        }

        public float GetEffect(EffectType type)
        {
            float value = 0f;
            CbuildLevel level;
            ConfManager conf = ConfManager.Instance;
            foreach (CbuildData data in datas.Values)
            {
                if (conf.CbuildLevels[data.Ident].ContainsKey(data.Level))
                {
                    level = conf.CbuildLevels[data.Ident][data.Level];
                    value += level.GetEffect((int)type);
                }
            }
            return value;
        }

        /// <summary>
        /// On success the facility is created already in BuildState.Build with build_days on its
        /// countdown, and build_cost is taken from school money. It is stored under id, so CanBuild
        /// refuses a second build.
        /// </summary>
        public ConfigType.ErrorCode DoBuild(int id)
        {
            ConfigType.ErrorCode code = CanBuild(id);
            if (code != ConfigType.ErrorCode.正确)
            {
                return code;
            }
            CbuildItem info = ConfManager.Instance.CbuildItem1s[id];
            //创建后直接是建造状态
            CbuildData build = new CbuildData(root, key + id, id);
            build.Change(BuildState.Build, info.build_days);
            root.Attr.Money.Change(-info.build_cost);
            //保存
            datas[id] = build;
            return code;
        }

        /// <summary>
        /// Refuses, in this order: a facility already present, an id with no CbuildItem1s row, and
        /// a cost the school cannot pay.
        /// </summary>
        public ConfigType.ErrorCode CanBuild(int id)
        {
            if (datas.ContainsKey(id))
            {
                return ConfigType.ErrorCode.已经创建了;
            }
            ConfManager conf = ConfManager.Instance;
            if (!conf.CbuildItem1s.ContainsKey(id))
            {
                return ConfigType.ErrorCode.没有该配置;
            }
            CbuildItem info = conf.CbuildItem1s[id];
            if (!root.Attr.Money.Check(-info.build_cost))
            {
                return ConfigType.ErrorCode.货币不够;
            }
            return ConfigType.ErrorCode.正确;
        }

        /// <summary>
        /// A college with no CbuildItem2s entry loads no facilities.
        /// </summary>
        protected override void Load()
        {
            int ident = colg.Attr.Ident;
            ConfManager conf = ConfManager.Instance;
            if (!conf.CbuildItem2s.ContainsKey(ident))
            {
                return;
            }
            string sub; CbuildData build;
            foreach (CbuildItem info in conf.CbuildItem2s[ident].Values)
            {
                sub = key + info.id;
                if (root.StorageMgr.Contain(sub))
                {
                    build = new CbuildData(root, sub, info.id);
                    datas[info.id] = build;  //提前赋值，支持跨数据访问
                    build.Init();
                }   
            }
        }

        /// <summary>
        /// First-time setup: makes each configured facility of this college whose have field is
        /// positive.
        /// </summary>
        protected override void Create()
        {
            int ident = colg.Attr.Ident;
            ConfManager conf = ConfManager.Instance;
            if (!conf.CbuildItem2s.ContainsKey(ident))
            {
                return;
            }
            CbuildData build;
            foreach (CbuildItem info in conf.CbuildItem2s[ident].Values)
            {
                if (info.have > 0)
                {
                    build = new CbuildData(root, key + info.id, info.id);
                    datas[info.id] = build;  //提前赋值，支持跨数据访问
                    build.Init();
                }
            }
        }
    }
}
