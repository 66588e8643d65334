/*
 * Manages every stadium record, keyed by config id, plus a StorageBuild (id 204) that gates the
 * stadium area. It also keeps three stored integers: an open flag, profit for the current month
 * and the previous month's profit. Stadiums appear once the area build is Normal, either on Create
 * or through OnStateChange. Each day the stadiums are open, their income adds to profit, and on
 * one configured day each stadium's popularity rises, less an opening cost when open. MonthHandle
 * moves the month's profit into lastfit and restarts the count from zero.
 */
namespace SchoolMaster.Data
{
    public class StadiumMgr : StorageMgrEx<StadiumData>
    {
        private StorageInt open;
        private StorageInt profit;
        private StorageInt lastfit;
        private StorageBuild build;

        public int Score
        {
            get
            {
                var result = 0;
                var conf = Conf.ConfManager.Instance;
                foreach (var data in datas.Values)
                {
                    if (conf.StadiumLevels[data.Ident].ContainsKey(data.Level))
                        result += conf.StadiumLevels[data.Ident][data.Level].score;
                }
                return result;
            }
        }

        public StorageInt Open { get { return open; } }
        public StorageBuild Build { get { return build; } }

        public StadiumMgr(SchoolData school, string root) : base(school, root)
        {
            // The three integers and the build state each use their own suffix on the manager's
            // key.
            open = new StorageInt(school, key + "_open");
            profit = new StorageInt(school, key + "_pro");
            lastfit = new StorageInt(school, key + "_lst");
            build = new StorageBuild(school, key + "_bud", 204);
            build.OnStateChange += OnStateChange;
        }

        public int KeepCost()
        {
            var result = 0;
            var conf = Conf.ConfManager.Instance;
            foreach (var data in datas.Values)
            {
                if (conf.StadiumLevels[data.Ident].ContainsKey(data.Level))
                    result += conf.StadiumLevels[data.Ident][data.Level].keep_cost;
            }
            return result;
        }

        public int GetProfit()
        {
            return profit.Value;
        }

        public int GetLastfit()
        {
            return lastfit.Value;
        }

        /// <summary>
        /// Sums associa_add over the stadiums whose current level row names this id as associa_key.
        /// Stadiums without a row for their level are skipped.
        /// </summary>
        public int AssociaAdd(int id)
        {
            var result = 0;
            var conf = Conf.ConfManager.Instance;
            foreach (var data in datas.Values)
            {
                if (conf.StadiumLevels[data.Ident].ContainsKey(data.Level))
                {
                    var item = conf.StadiumLevels[data.Ident][data.Level];
                    if (id == item.associa_key) result += item.associa_add;
                }
            }
            return result;
        }

        public float GetEffect(int colg, Conf.EffectType type)
        {
            var result = 0.0f;
            var conf = Conf.ConfManager.Instance;
            foreach (var data in datas.Values)
            {
                if (conf.StadiumLevels[data.Ident].ContainsKey(data.Level))
                {
                    var item = conf.StadiumLevels[data.Ident][data.Level];
                    // A row with a negative colg_lmt applies to any colg. Each effect is scaled by
                    // PopularEffect, so an effect of 10 at ratio 1.5 adds 15.
                    if (item.colg_lmt < 0 || item.colg_lmt == colg)
                        result += item.GetEffect((int)type) * data.PopularEffect();
                }
            }
            return result;
        }

        public ConfigType.ErrorCode DoBuild(int id)
        {
            var code = CanBuild(id);
            if (code != ConfigType.ErrorCode.正确) return code;
            var item = Conf.ConfManager.Instance.StadiumItems[id];
            // The record is not run through Init, so it keeps level 0; Change saves it in the
            // Build state.
            var data = new StadiumData(root, key + id, id);
            data.Change(BuildState.Build, item.build_days);
            root.Attr.Money.Change(-item.build_cost);
            datas[id] = data;
            // Returns the success code directly, because CanBuild has already ruled out failure.
            return ConfigType.ErrorCode.正确;
        }

        public ConfigType.ErrorCode CanBuild(int id)
        {
            if (datas.ContainsKey(id)) return ConfigType.ErrorCode.已经创建了;
            var conf = Conf.ConfManager.Instance;
            if (!conf.StadiumItems.ContainsKey(id)) return ConfigType.ErrorCode.没有该配置;
            var item = conf.StadiumItems[id];
            if (!root.Attr.Money.Check(-item.build_cost)) return ConfigType.ErrorCode.货币不够;
            return ConfigType.ErrorCode.正确;
        }

        protected override void Load()
        {
            build.Init();
            open.Init();
            profit.Init();
            lastfit.Init();
            var conf = Conf.ConfManager.Instance;
            foreach (var item in conf.StadiumItems.Values)
            {
                var key = this.key + item.id;
                // Only stadiums that have a saved record are recreated.
                if (root.StorageMgr.Contain(key))
                {
                    var data = new StadiumData(root, key, item.id);
                    datas[item.id] = data;
                    data.Init();
                }
            }
        }

        protected override void Create()
        {
            build.Init();
            profit.Init();
            lastfit.Init();
            // open is written with the create flag and starts closed.
            open.Init(0);
            if (build.State == BuildState.Normal) InitData();
        }

        protected override void DayHandle()
        {
            var conf = Conf.ConfManager.Instance;
            var day = root.TimeMgr.CurrentDay;
            // Daily income accrues only while open: a random draw per stadium, with the upper
            // bound inclusive.
            if (open.Value > 0)
            {
                var result = 0;
                foreach (var data in datas.Values)
                {
                    if (conf.StadiumLevels[data.Ident].ContainsKey(data.Level))
                    {
                        var config = conf.StadiumLevels[data.Ident][data.Level];
                        result += Base.CommonTool.Random(config.income_dw, config.income_up + 1);
                    }
                }
                // With draws of 40 and 60 and a stadium_add of 1.2, the sum of 100 becomes 120,
                // truncated toward zero.
                var ratio = conf.SchoolLevels[root.Attr.Level.Value].stadium_add;
                result = (int)(result * ratio);
                profit.Value += result;
            }

            // Runs only when Teach is non-zero and the current day matches StadiumPopularDay.
            if (root.Attr.Teach != 0 && day == conf.GetConstInt("StadiumPopularDay"))
            {
                // This local shadows the open field; this.open reads the stored flag.
                var open = 0;
                if (this.open.Value > 0) open = conf.GetConstInt("StadiumOpenCost");
                foreach (var data in datas.Values)
                {
                    if (!conf.StadiumLevels[data.Ident].ContainsKey(data.Level)) continue;
                    var item = conf.StadiumLevels[data.Ident][data.Level];
                    // The gain is popular_point times one plus the association bonus in
                    // ten-thousandths, times 30. For example, popular_point 2 with a bonus of 5000
                    // gives 2 × 1.5 × 30 = 90, and an opening cost of 20 brings it to 70. A result
                    // below zero lowers popularity.
                    var result = (float)item.popular_point * (1.0f + root.AssociaMgr.StadiumAdd(item.id) / 10000.0f) * 30;
                    result -= open;
                    data.Popular.Change(result);
                }
            }
        }

        protected override void MonthHandle()
        {
            // The order matters: lastfit must copy profit before profit is cleared.
            lastfit.Value = profit.Value;
            profit.Value = 0;
        }

        private void InitData()
        {
            // Writes the open flag as closed, with the create flag, every time stadiums are
            // created.
            open.Init(0);
            var conf = Conf.ConfManager.Instance;
            foreach (var item in conf.StadiumItems.Values)
            {
                if (item.have > 0)
                {
                    var data = new StadiumData(root, key + item.id, item.id);
                    datas[item.id] = data;
                    data.Init();
                }
            }
        }

        private void OnStateChange(BuildState info)
        {
            // The notified value is ignored. Only the finished build state creates stadiums, so
            // the notification sent when construction starts does nothing.
            if (build.State == BuildState.Normal) InitData();
        }
    }
}
