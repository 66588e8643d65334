/*
 * Keeps the school's logistics buildings in datas, keyed by config id, and totals score, upkeep
 * and college effects from each building's current level row. Buildings whose level has no row are
 * skipped. New buildings come from DoBuild after CanBuild's checks. Load restores only the stored
 * ones, and Create seeds every item marked have.
 */
using SchoolMaster.Base;
using SchoolMaster.Conf;

namespace SchoolMaster.Data
{
    public class LogistcMgr : StorageMgrEx<LogistcData>
    {
        /*
         * 建筑评分
         */
        public int Score
        {
            get
            {
                int result = 0;
                ConfManager mgr = ConfManager.Instance;
                foreach (LogistcData it in datas.Values)
                {
                    // A building with no row for its level, such as one waiting in its first
                    // build, adds nothing.
                    if (mgr.LogistcLevels[it.Ident].ContainsKey(it.Level))
                        result += mgr.LogistcLevels[it.Ident][it.Level].score;
                }
                return result;
            }
        }

        public LogistcMgr(SchoolData school, string root) : base(school, root)
        {
        }

        /*
         * 维护花销
         */
        public int KeepCost()
        {
            int result = 0;
            ConfManager mgr = ConfManager.Instance;
            foreach (LogistcData it in datas.Values)
            {
                if (mgr.LogistcLevels[it.Ident].ContainsKey(it.Level))
                    result += mgr.LogistcLevels[it.Ident][it.Level].keep_cost;
            }
            return result;
        }

        /*
         * 学院加成
         */
        public float GetEffect(int colg, EffectType type)
        {
            float result = 0.0f;
            ConfManager mgr = ConfManager.Instance;
            foreach (LogistcData it in datas.Values)
            {
                if (mgr.LogistcLevels[it.Ident].ContainsKey(it.Level))
                {
                    LogistcLevel info = mgr.LogistcLevels[it.Ident][it.Level];
                    // A negative colg_lmt applies to all colleges; unlike libraries, there is no
                    // popularity scaling.
                    if(info.colg_lmt < 0 || info.colg_lmt == colg)
                        result += info.GetEffect((int)type);
                }
            }
            return result;
        }

        /*
         * 建造处理
         */
        public ConfigType.ErrorCode DoBuild(int id)
        {
            var result = CanBuild(id);
            // This check treats 正确 as 0; any other code is passed back unchanged.
            if (result != 0) return result;

            LogistcItem conf = ConfManager.Instance.LogistcItems[id];
            LogistcData data = new LogistcData(root, key + id, id);
            // The building starts its build countdown at level 0 and is saved before the cost is
            // deducted.
            data.Change(BuildState.Build, conf.build_days);
            root.Attr.Money.Change(-conf.build_cost);
            datas[id] = data;
            return result;
        }

        public ConfigType.ErrorCode CanBuild(int id)
        {
            // Checks run in order: the id must not already exist, it must have config, and the
            // money must suffice.
            if (datas.ContainsKey(id))
                return ConfigType.ErrorCode.已经创建了;

            ConfManager mgr = ConfManager.Instance;
            if (!mgr.LogistcItems.ContainsKey(id))
                return ConfigType.ErrorCode.没有该配置;

            LogistcItem conf = mgr.LogistcItems[id];
            if (!root.Attr.Money.Check(-conf.build_cost))
                return ConfigType.ErrorCode.货币不够;

            return ConfigType.ErrorCode.正确;
        }

        protected override void Load()
        {
            string cell;
            LogistcData data;
            foreach (LogistcItem it in ConfManager.Instance.LogistcItems.Values)
            {
                cell = key + it.id;
                // Only configured ids with an existing storage record are restored.
                if (root.StorageMgr.Contain(cell))
                {
                    data = new LogistcData(root, cell, it.id);
                    datas[it.id] = data;
                    data.Init();
                }
            }
        }

        protected override void Create()
        {
            LogistcData data;
            foreach (LogistcItem it in ConfManager.Instance.LogistcItems.Values)
            {
                // Fresh saves get a building for each item whose have is above zero.
                if (it.have > 0)
                {
                    data = new LogistcData(root, key + it.id, it.id);
                    datas[it.id] = data;
                    data.Init();
                }
            }
        }
    }
}
