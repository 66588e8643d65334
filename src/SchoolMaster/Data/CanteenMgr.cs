/*
 * Runs the school canteens. Each CanteenData tracks one canteen's level, a build or upgrade
 * countdown, a meal standard (profit), popularity and the shops renting space in it; popularity
 * changes drive HandleShop, which lets at most one shop enter or leave per change. CanteenMgr
 * keeps one CanteenData per canteen id and sums score, keep cost, rent and effects. On each
 * teaching day it turns canteen 1's meal standard into income in its own profit and lastfit
 * storage, scaled by canteen 1's share of popularity. Records are created from config items with
 * have > 0 once the shared build state is Normal, or restored by key on Load.
 */
using System.Collections.Generic;
using System.Collections;
using SchoolMaster.Conf;
using SchoolMaster.Base;

namespace SchoolMaster.Data
{
    //食堂数据
    public class CanteenData : StorageData
    {
        int ident;
        int days;
        int level;
        IntData profit;
        FloatData popular;
        BuildState state;
        /// <summary>
        /// Maps a shop config id to that shop's monthly rent, which is fixed when the shop enters.
        /// </summary>
        Dictionary<int, int> shops;

        //食堂标识
        public int Ident { get { return ident; } }
        //升级剩余天数
        public int Days { get { return days; } }
        //食堂等级
        public int Level { get { return level; } }
        //食堂餐标
        public IntData Profit { get { return profit; } }
        //食堂人气
        public FloatData Popular { get { return popular; } }
        //食堂状态
        public BuildState State { get { return state; } }
        //食堂商户
        public Dictionary<int, int> Shops { get { return shops; } }
        //商家数量
        public int ShopCount { get { return shops.Count; } }
        //商家总月租
        public int TotalRent
        {
            get
            {
                int value = 0;
                foreach (int o in shops.Values) value += o;
                return value;
            }
        }

        public CanteenData(SchoolData school,string root, int ident) : base(school,root)
        {
            this.ident = ident;
            days = 0;
            level = 0;
            state = BuildState.Normal;
            // The meal standard is at least 1. Each change resets popularity from CanteenRates,
            // when the value has a rate row.
            profit = new IntData(1, 0, int.MaxValue);
            popular = new FloatData(0, 0, 10000);
            shops = new Dictionary<int, int>();
            profit.OnValueChange += OnValueChange;
            popular.OnValueChange += OnValueChange;
        }
        //获取对应的条件值
        public int CondValue(Value2_IDType type)
        {
            switch (type)
            {
                case Value2_IDType.等级:
                    return level;
                case Value2_IDType.人气:
                    return popular.Intv;
                case Value2_IDType.餐标:
                    return profit.Value;
                case Value2_IDType.商家数量:
                    return ShopCount;
            }
            return 0;
        }
        //增加对应效果
        public void AddEffect(Value2_IDType type, int operate, int value)
        {
            switch (type)
            {
                case Value2_IDType.等级:
                    {
                        // A level effect can only trigger an upgrade, and only when CanUpgrade
                        // passes, so it pays the normal cost; any other operation is ignored.
                        OperateType v = (OperateType)operate;
                        if (v == OperateType.升级 && CanUpgrade() == ConfigType.ErrorCode.正确)
                            Upgrade();
                        break;
                    }
                // Popularity changes made here go through the float change handler, so they can
                // add or remove a shop.
                case Value2_IDType.人气:
                    switch ((OperateType)operate)
                    {
                        case OperateType.加:
                            popular.Change(value);
                            break;
                        case OperateType.减:
                            popular.Change(-value);
                            break;
                        case OperateType.等于:
                            popular.Update(value);
                            break;
                    }
                    break;
                case Value2_IDType.餐标:
                    switch ((OperateType)operate)
                    {
                        case OperateType.加:
                            profit.Change(value);
                            break;
                        case OperateType.减:
                            profit.Change(-value);
                            break;
                        case OperateType.等于:
                            profit.Update(value);
                            break;
                    }
                    break;
            }
        }
        //改变建造状态
        public void Change(BuildState state, int days)
        {
            this.days = days;
            this.state = state;
            Save(false);
        }
        //食堂升级
        public void Upgrade()
        {
            // Upgrade does no checks of its own; AddEffect calls CanUpgrade before it. It charges
            // next_cost and starts the countdown, and the level rises only when DayHandle finishes
            // that countdown.
            CanteenLevel level = ConfManager.Instance.CanteenLevels[ident][this.level];
            days = level.next_days;
            state = BuildState.Upgrade;
            root.Attr.Money.Change(-level.next_cost);
            Save(false);
        }
        //去掉对应商家
        public void DelShop(int id)
        {
            if (!shops.ContainsKey(id))
                return;
            // Removing a shop also lowers popularity by the per-shop amount, and that change runs
            // HandleShop again through the change handler.
            int value = ConfManager.Instance.GetConstInt("CanteenShopPopular");
            shops.Remove(id);
            popular.Change(-value);
        }
        //是否能升级
        public ConfigType.ErrorCode CanUpgrade()
        {
            if (state != BuildState.Normal)
                return ConfigType.ErrorCode.不能升级;
            CanteenLevel level = ConfManager.Instance.CanteenLevels[ident][this.level];
            if (level.next_level <= 0)
                return ConfigType.ErrorCode.已最高等级;
            if (!root.Attr.Money.Check(-level.next_cost))
                return ConfigType.ErrorCode.货币不够;
            return ConfigType.ErrorCode.正确;
        }
        //更新商家信息
        public void HandleShop()
        {
            ConfManager conf = ConfManager.Instance;
            int count = ShopCount;
            int pop = popular.Intv;
            int value = conf.GetConstInt("CanteenShopPopular");
            // With v as CanteenShopPopular and n shops, a shop enters when popularity is at least
            // (n+1)·v and one leaves when it is below (n−1)·v; between those bounds nothing
            // changes. Example: with v 1000 and 2 shops, a third enters at 3000 or more and one
            // leaves below 1000.
            if (pop >= (count + 1) * value)
            {
                List<CanteenShop> shops = new List<CanteenShop>();
                foreach (CanteenShop o in conf.CanteenShops.Values)
                {
                    // Candidates must be allowed at the current level and not already present; the
                    // local list shadows the shops field, so the field is written as this.shops.
                    if (o.level_lmt <= level && !this.shops.ContainsKey(o.id))
                        shops.Add(o);
                }
                if(shops.Count > 0)
                {
                    CanteenShop o = shops[CommonTool.Random(0, shops.Count)];
                    float ratio = conf.SchoolLevels[root.Attr.Level.Value].canteen_add;
                    // Rent is drawn with rent_dw and rent_up + 1 as the bounds, scaled by the
                    // school level's canteen_add and truncated: a draw of 150 with a ratio of 1.2
                    // gives 180.
                    this.shops[o.id] = (int)(CommonTool.Random(o.rent_dw, o.rent_up + 1) * ratio);
                    root.DoCanteenEnter(o.id);
                }
            }
            else if(pop < (count - 1) * value)
            {
                List<int> ids = new List<int>(this.shops.Keys);
                if(ids.Count > 0)
                {
                    // A random existing shop leaves; unlike DelShop, this does not lower
                    // popularity.
                    int id = ids[CommonTool.Random(0, ids.Count)];
                    this.shops.Remove(id);
                    root.DoCanteenLeave(id);
                }                
            }
        }
        //人气效果
        public float PopularEffect()
        {
            ConfManager conf = ConfManager.Instance;
            // For 自营食堂, effects scale by the effect_ratio of its meal standard's rate row; 招商食堂
            // uses the first CanteenCalcs range containing its popularity, with both bounds
            // inclusive. Anything unmatched gives 1.
            switch ((CanteenIdent)ident)
            {
                case CanteenIdent.自营食堂:
                    if (!conf.CanteenRates.ContainsKey(profit.Value))
                        return 1;
                    return conf.CanteenRates[profit.Value].effect_ratio;
                case CanteenIdent.招商食堂:
                    int pop = popular.Intv;
                    foreach (CanteenCalc o in conf.CanteenCalcs)
                        if (o.popular_dw <= pop && o.popular_up >= pop)
                            return o.ratio;
                    return 1;
            }
            return 1;
        }
        //创建数据
        protected override void Create()
        {
            ConfManager conf = ConfManager.Instance;
            CanteenItem item = conf.CanteenItems[ident];
            // Canteen 1 starts at the CanteenInitProfit meal standard with that rate's base
            // popularity; other canteens keep the constructor defaults.
            if (ident == 1)
            {
                profit.Value = conf.GetConstInt("CanteenInitProfit");
                popular.Value = conf.CanteenRates[profit.Value].popular;
            }
            level = item.init_level;
            Save(true);
        }
        //日度处理
        protected override void DayHandle()
        {
            // Only a running countdown does anything; a days value of 0 is the idle state.
            if (days <= 0) return;
            days--;
            if(days == 0)
            {
                // A finished build and a finished upgrade both raise the level by one; only an
                // upgrade notifies root.
                switch (state)
                {
                    case BuildState.Build:
                        state = BuildState.Normal;
                        level++;
                        break;
                    case BuildState.Upgrade:
                        state = BuildState.Normal;
                        level++;
                        root.DoCanteenUpgrade(ident);
                        break;
                }
                // The money warning is raised after any countdown finishes.
                root.DoMoneyWarning();
            }
            // Saves on every day the countdown runs, not only when it ends.
            Save(false);
        }

        void OnValueChange(int old, int now)
        {
            ConfManager conf = ConfManager.Instance;
            // A meal standard change overwrites popularity with that standard's base value, losing
            // any popularity already gained; one with no rate row leaves it.
            if (conf.CanteenRates.ContainsKey(now))
                popular.Value = conf.CanteenRates[now].popular;
            Save(false);
        }

        void OnValueChange(float old, float now)
        {
            // Shop entry and exit are evaluated on every popularity change, before saving.
            HandleShop();
            Save(false);
        }

        public override void Reset()
        {
            // Restores the constructor defaults, including a meal standard of 1, without saving.
            days = 0;
            level = 0;
            profit.Value = 1;
            popular.Value = 0;
            state = BuildState.Normal;
            shops.Clear();
        }

        protected override void Init(Hashtable table)
        {
            // val1 is assigned to profit before it is reused for the state value.
            int val1 = 0;
            float val2 = 0;
            DataParseTool.Parse(table, "ident", ref ident);
            DataParseTool.Parse(table, "days", ref days);
            DataParseTool.Parse(table, "level", ref level);
            DataParseTool.Parse(table, "profit", ref val1);
            profit.Value = val1;
            DataParseTool.Parse(table, "popular", ref val2);
            popular.Value = val2;
            DataParseTool.Parse(table, "state", ref val1);
            state = (BuildState)val1;
            // Shops are read with the dictionary overload of Parse, matching the
            // DataCodeTool.Encode form that Pack writes.
            DataParseTool.Parse(table, "shops", shops);
        }

        protected override Hashtable Pack()
        {
            return new Hashtable()
            {
                { "ident", ident },
                { "days", days },
                { "level", level },
                { "profit", profit.Value },
                { "popular", popular.Value },
                { "state", (int)state },
                { "shops", DataCodeTool.Encode(shops) }
            };
        }
    }

    //食堂管理器
    public class CanteenMgr : StorageMgrEx<CanteenData>
    {
        //月度收入
        StorageInt profit;
        //去月收入
        StorageInt lastfit;
        //创建状态
        StorageBuild build;

        //获取评分
        public int Score
        {
            get 
            {
                int value = 0;
                ConfManager conf = ConfManager.Instance;
                foreach (CanteenData data in datas.Values)
                {
                    if (conf.CanteenLevels[data.Ident].ContainsKey(data.Level))
                        value += conf.CanteenLevels[data.Ident][data.Level].score;
                }
                return value;
            }
        }
        public StorageBuild Build { get { return build; } }
        /// <summary>
        /// The manager's profit and lastfit hold school income from the canteens, separate from
        /// each canteen's meal standard, which CanteenData also calls Profit.
        /// </summary>
        public CanteenMgr(SchoolData school, string root) : base(school,root)
        {
            profit = new StorageInt(school, key+"_pro");
            lastfit = new StorageInt(school, key+"_lst");
            build = new StorageBuild(school, key+"_bud", 201);
            // This handler adds the have > 0 canteens once the build state becomes Normal, since
            // Create skips them before then.
            build.OnStateChange += OnStateChange;
        }
        //月度花费
        public int KeepCost()
        {
            int value = 0;
            ConfManager conf = ConfManager.Instance;
            foreach(CanteenData data in datas.Values)
            {
                if (conf.CanteenLevels[data.Ident].ContainsKey(data.Level))
                    value += conf.CanteenLevels[data.Ident][data.Level].keep_cost;
            }
            return value;
        }
        //月度租金
        public int MonthRent()
        {
            int value = 0;
            ConfManager conf = ConfManager.Instance;
            foreach (CanteenData data in datas.Values)
                value += data.TotalRent;
            return value;
        }
        //获取本月盈余
        public int GetProfit()
        {
            return profit.Value;
        }
        //获取上月盈余
        public int GetLastfit()
        {
            return lastfit.Value;
        }
        //根据效果类型，获取效果值
        public float GetEffect(int colg, EffectType type)
        {
            float value = 0;
            CanteenLevel level;
            ConfManager conf = ConfManager.Instance;
            foreach (CanteenData data in datas.Values)
            {
                if (conf.CanteenLevels[data.Ident].ContainsKey(data.Level))
                {
                    level = conf.CanteenLevels[data.Ident][data.Level];
                    if (level.colg_lmt < 0 || level.colg_lmt == colg)
                        value += level.GetEffect((int)type) * data.PopularEffect();
                }
            }
            return value;
        }

        //加载存储器数据
        protected override void Load()
        {
            build.Init();
            profit.Init();
            lastfit.Init();
            foreach (CanteenItem item in ConfManager.Instance.CanteenItems.Values)
            {
                string k = key + item.id;
                if(root.StorageMgr.Contain(k))
                {
                    CanteenData data = new CanteenData(root, k, item.id);
                    datas[item.id] = data;
                    data.Init();
                }
            }
        }
        //创建存储器数据
        protected override void Create()
        {
            build.Init();
            profit.Init();
            lastfit.Init();
            if (build.State == BuildState.Normal)
                InitData();
        }
        //日度计算处理
        protected override void DayHandle()
        {
            if (root.Attr.Teach != 0)
            {
                ConfManager conf = ConfManager.Instance;
                CanteenData data1 = GetData(1);
                CanteenData data2 = GetData(2);
                // Both canteen 1 and canteen 2 must exist; a meal standard with no rate is skipped.
                if(conf.CanteenRates.ContainsKey(data1.Profit.Value))
                {
                    CanteenRate rate1 = conf.CanteenRates[data1.Profit.Value];
                    CanteenLevel level2 = conf.CanteenLevels[data2.Ident][data2.Level];
                    // Canteen 2 gains popularity from canteen 1's rate, raised by its own level's
                    // popular_ratio in ten-thousandths: popular_point 10 with a ratio of 2000 adds
                    // 12.
                    data2.Popular.Change(rate1.popular_point * (1 + level2.popular_ratio / 10000f));
                    int person = root.CollegeMgr.GetStuCount() + root.CollegeMgr.GetTchCount();
                    // The sum is taken after canteen 2's gain, so that gain already shrinks
                    // canteen 1's share today.
                    float sum = data1.Popular.Intv + data2.Popular.Intv;
                    int add = person * rate1.profit;
                    // Canteen 1 earns person × rate profit times its popularity share, measured
                    // against 10000 while the two popularities total less than that. Example: 1000
                    // people × 5 = 5000; popularities of 3000 and 2000 sum to 5000, under 10000,
                    // giving 3000/10000 × 5000 = 1500; popularities of 8000 and 4000 give
                    // 8000/12000 × 5000 = 3333.
                    if (sum < 10000)
                        add = (int)((data1.Popular.Intv / 10000f) * add);
                    else
                        add = (int)((data1.Popular.Intv / sum) * add);
                    profit.Value += add;
                }
            }
        }

        protected override void MonthHandle()
        {
            // Month end moves this month's income into lastfit and restarts it at 0.
            lastfit.Value = profit.Value;
            profit.Value = 0;
        }
        //初始化数据
        void InitData()
        {
            foreach (CanteenItem o in ConfManager.Instance.CanteenItems.Values)
            {
                // Only config items with have > 0 start as canteens.
                if (o.have > 0)
                {
                    CanteenData data = new CanteenData(root, key + o.id, o.id);
                    datas[o.id] = data;
                    data.Init();
                }
            }
        }
        //状态改变通知
        void OnStateChange(BuildState info)
        {
            if (build.State == BuildState.Normal)
                InitData();
        }
    }
}
