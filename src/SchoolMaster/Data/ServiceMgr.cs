/*
 * Owns every service facility record, keyed by config id, plus one StorageBuild (id 241) that
 * gates the whole service area. Facilities appear only once that build reaches the Normal state.
 * That happens on Create if the build is already finished, or later through OnStateChange when its
 * countdown ends; at that point the config rows marked have are instantiated. DoBuild adds further
 * facilities on demand. Each record is stored under this manager's key followed by the facility
 * id, and Load, DoBuild and InitData must all use that same form.
 */
namespace SchoolMaster.Data
{
    public class ServiceMgr : StorageMgrEx<ServiceData>
    {
        private StorageBuild build;

        public int Score
        {
            get
            {
                var result = 0;
                var conf = Conf.ConfManager.Instance;
                // A facility whose current level has no config row, such as level 0 while first
                // under construction, adds nothing to the score.
                foreach (var data in datas.Values)
                {
                    if (conf.ServiceLevels[data.Ident].ContainsKey(data.Level))
                        result += conf.ServiceLevels[data.Ident][data.Level].score;
                }
                return result;
            }
        }

        public StorageBuild Build { get { return build; } }

        public ServiceMgr(SchoolData school, string root) : base(school, root)
        {
            build = new StorageBuild(school, key + "_bud", 241);
            build.OnStateChange += OnStateChange;
        }
        
        public int KeepCost()
        {
            var result = 0;
            var conf = Conf.ConfManager.Instance;
            foreach (var data in datas.Values)
            {
                if (conf.ServiceLevels[data.Ident].ContainsKey(data.Level))
                    result += conf.ServiceLevels[data.Ident][data.Level].keep_cost;
            }
            return result;
        }

        public float GetEffect(int colg, Conf.EffectType type)
        {
            var result = 0.0f;
            var conf = Conf.ConfManager.Instance;
            foreach (var data in datas.Values)
            {
                if (conf.ServiceLevels[data.Ident].ContainsKey(data.Level))
                {
                    var item = conf.ServiceLevels[data.Ident][data.Level];
                    // A negative colg_lmt applies the row to every colg; otherwise only the
                    // matching colg gets it. Each value is scaled by CountEffect, so an effect of
                    // 10 with a ratio of 1.2 adds 12.
                    if (item.colg_lmt < 0 || item.colg_lmt == colg)
                        result += item.GetEffect((int)type) * data.CountEffect();
                }
            }
            return result;
        }

        public ConfigType.ErrorCode DoBuild(int id)
        {
            var code = CanBuild(id);
            if (code != ConfigType.ErrorCode.正确) return code;
            var item = Conf.ConfManager.Instance.ServiceItems[id];
            // The new record is not passed through Init, so it keeps the constructor's level 0.
            // Change saves it in the Build state with the configured day count.
            var data = new ServiceData(root, key + id, id);
            data.Change(BuildState.Build, item.build_days);
            root.Attr.Money.Change(-item.build_cost);
            datas[id] = data;
            return code;
        }

        public ConfigType.ErrorCode CanBuild(int id)
        {
            // Checks run in order: an existing facility first, then missing config, then money.
            if (datas.ContainsKey(id)) return ConfigType.ErrorCode.已经创建了;
            var conf = Conf.ConfManager.Instance;
            if (!conf.ServiceItems.ContainsKey(id)) return ConfigType.ErrorCode.没有该配置;
            var item = conf.ServiceItems[id];
            if (!root.Attr.Money.Check(-item.build_cost)) return ConfigType.ErrorCode.货币不够;
            return ConfigType.ErrorCode.正确;
        }

        protected override void Load()
        {
            build.Init();
            var conf = Conf.ConfManager.Instance;
            // Only config ids that have a stored record are recreated, and each one loads its
            // table through Init.
            foreach (var item in conf.ServiceItems.Values)
            {
                var key = this.key + item.id;
                if (root.StorageMgr.Contain(key))
                {
                    var data = new ServiceData(root, key, item.id);
                    datas[item.id] = data;
                    data.Init();
                }
            }
        }

        protected override void Create()
        {
            build.Init();
            // While the area is still unbuilt or under construction, facilities are not created
            // here; they wait for OnStateChange.
            if (build.State == BuildState.Normal) InitData();
        }

        protected override void DayHandle()
        {
            var conf = Conf.ConfManager.Instance;
            // Counting happens once, on the day whose CurrentDay equals the configured
            // ServiceCountDay.
            if (root.TimeMgr.CurrentDay == conf.GetConstInt("ServiceCountDay"))
            {
                foreach (var data in datas.Values)
                {
                    if (conf.ServiceItems[data.Ident].coopera > 0) continue;
                    if (!conf.ServiceLevels[data.Ident].ContainsKey(data.Level)) continue;
                    // Cooperative facilities are skipped above. The random draw is scaled and
                    // truncated toward zero, so a draw of 7 with count_ratio 1.5 adds 10.
                    var result = (int)(RandCount(data) * conf.ServiceLevels[data.Ident][data.Level].count_ratio);
                    data.Count.Change(result);
                }
            }
        }

        private int RandCount(ServiceData data)
        {
            var conf = Conf.ConfManager.Instance;
            var ident = (Conf.ServiceIdent)data.Ident;
            switch (ident)
            {
                case Conf.ServiceIdent.社会实践:
                    var config = conf.SchoolLevels[root.Attr.Level.Value];
                    // Draws between practice_count[0] and practice_count[1] for the current school
                    // level, using the same +1 upper-bound pattern as the stadium income draw.
                    // Every other facility type gets 0.
                    return Base.CommonTool.Random(config.practice_count[0], config.practice_count[1] + 1);
                default: return 0;
            }
        }

        private void InitData()
        {
            var conf = Conf.ConfManager.Instance;
            foreach (var item in conf.ServiceItems.Values)
            {
                if (item.have > 0)
                {
                    // Init loads an existing record or creates one at the configured initial
                    // level. The assignment replaces any entry already held for that id.
                    var data = new ServiceData(root, key + item.id, item.id);
                    datas[item.id] = data;
                    data.Init();
                }
            }
        }

        private void OnStateChange(BuildState info)
        {
            // The notified state is ignored. StorageBuild also notifies when construction starts,
            // and this check lets only the finished state create facilities.
            if (build.State == BuildState.Normal) InitData();
        }
    }
}
