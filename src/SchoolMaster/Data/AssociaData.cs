/*
 * Holds one association's saved state (level, build or upgrade countdown, points, support flag and
 * popularity) and turns game actions into changes of it. Upgrades charge money up front and start
 * a countdown that DayHandle lowers once per call, raising the level when it reaches zero. A
 * popularity change can instead raise the level at once, through the float change handler. Most
 * mutations end in Save(false), and Pack and Init write and read the same keys, so a saved table
 * restores the object.
 */
using System.Collections;
using SchoolMaster.Conf;
using SchoolMaster.Base;

namespace SchoolMaster.Data
{
    /// <summary>
    /// 社团数据
    /// </summary>
    public class AssociaData : StorageData
    {
        /// <summary>
        /// Key into ConfManager's AssociaItems and AssociaLevels tables; every config lookup in
        /// this class uses it.
        /// </summary>
        private int ident;
        /// <summary>
        /// Days left on the current build or upgrade; DayHandle only acts while this is positive,
        /// so 0 means no countdown is running.
        /// </summary>
        private int days;
        private int level;
        private IntData point;
        private IntData support;
        private FloatData popular;
        private BuildState state;

        public int Ident { get { return ident; } }
        public int Days { get { return days; } }
        public int Level { get { return level; } }
        public IntData Point { get { return point; } }
        public IntData Support { get { return support; } }
        public FloatData Popular { get { return popular; } }
        public BuildState State { get { return state; } }

        public AssociaData(SchoolData school, string root, int ident)
            : base(school, root)
        {
            this.ident = ident;

            this.days = 0;
            this.level = 0;
            this.state = BuildState.Normal;
            this.point = new IntData(0, 0, int.MaxValue);
            this.support = new IntData(0, 0, int.MaxValue);
            this.popular = new FloatData(0, 0, 10000);

            // Each field's change event goes to the OnValueChange overload matching its signature,
            // so point and support changes are saved, and popularity changes can also raise the
            // level before saving.
            this.point.OnValueChange += OnValueChange;
            this.support.OnValueChange += OnValueChange;
            this.popular.OnValueChange += OnValueChange;
        }

        /// <summary>
        /// 获取属性值
        /// </summary>
        public int CondValue(Value7_IDType type)
        {
            // Level comes straight from the field and popularity in its integer form via Intv; any
            // other property reads as 0, which condition checks then compare against.
            switch (type)
            {
                case Value7_IDType.等级:
                    return level;
                case Value7_IDType.人气:
                    return popular.Intv;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// 增加属性值
        /// </summary>
        public void AddEffect(Value7_IDType type, int operate, int value)
        {
            switch (type)
            {
                case Value7_IDType.等级:
                    // operate is cast to OperateType; for level only 升级 is handled, and it goes
                    // through CanUpgrade, so it charges money and starts a timed upgrade rather
                    // than raising the level at once; other operations are ignored.
                    switch ((OperateType)operate)
                    {
                        case OperateType.升级:
                            if (CanUpgrade() == ConfigType.ErrorCode.正确)
                            {
                                Upgrade();
                            }
                            break;
                    }
                    break;
                case Value7_IDType.人气:
                    // Popularity can be added to, subtracted from (value is negated for 减) or set
                    // outright; any other operation code leaves it unchanged.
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
            }
        }

        /// <summary>
        /// Sets a countdown directly; for example Change(BuildState.Build, 5) leaves five DayHandle
        /// calls before the level rises and DoAssociaBuild runs.
        /// </summary>
        public void Change(BuildState state, int days)
        {
            this.days = days;
            this.state = state;
            Save(false);
        }

        /// <summary>
        /// 升级
        /// </summary>
        public void Upgrade()
        {
            // Config is indexed by the current level, which stays unchanged until DayHandle ends
            // the countdown; this method checks nothing itself, and AddEffect calls it only after
            // CanUpgrade returns 正确.
            var level_conf = ConfManager.Instance.AssociaLevels[ident][level];
            this.days = level_conf.next_days;
            this.state = BuildState.Upgrade;
            // The cost is paid when the upgrade starts, not when it finishes.
            root.Attr.Money.Change(-level_conf.next_cost);  //减少资金
            Save(false);
        }

        /// <summary>
        /// 检查是否可以升级
        /// </summary>
        public ConfigType.ErrorCode CanUpgrade()
        {
            // Checks run in order: a build or upgrade already in progress, then the level's
            // next_level (0 or below marks the top level), then whether money can cover next_cost.
            if (state != BuildState.Normal) return ConfigType.ErrorCode.不能升级;
            var level_conf = ConfManager.Instance.AssociaLevels[ident][level];
            if (level_conf.next_level <= 0) return ConfigType.ErrorCode.已最高等级;
            if (!root.Attr.Money.Check(-level_conf.next_cost)) return ConfigType.ErrorCode.货币不够;
            return ConfigType.ErrorCode.正确;
        }
                
        /// <summary>
        /// 不支持
        /// </summary>
        public void NotSupport()
        {
            // support acts as a 0/1 flag; clearing it is followed by a refresh of the money
            // warning.
            support.Update(0);
            root.DoMoneyWarning();
        }

        /// <summary>
        /// 执行支持
        /// </summary>
        public void DoSupport()
        {
            // Each call pays the current level's keep_cost once and sets the flag to 1.
            var level_conf = ConfManager.Instance.AssociaLevels[ident][level];
            support.Update(1);
            root.Attr.Money.Change(-level_conf.keep_cost);            
        }

        /// <summary>
        /// 检查是否可以支持
        /// </summary>
        public ConfigType.ErrorCode CanSupport()
        {
            // Same state and money checks as CanUpgrade, against keep_cost instead of next_cost
            // and without a top-level check.
            if (state != BuildState.Normal) return ConfigType.ErrorCode.不能升级;
            var level_conf = ConfManager.Instance.AssociaLevels[ident][level];
            if(!root.Attr.Money.Check(- level_conf.keep_cost)) return ConfigType.ErrorCode.货币不够;
            return ConfigType.ErrorCode.正确;
        }

        protected override void Create()
        {
            // A new association starts at the configured init_level; this is the one save here
            // that passes true.
            var item_conf = ConfManager.Instance.AssociaItems[ident];
            level = item_conf.init_level;
            Save(true);
        }

        protected override void DayHandle()
        {
            // Example: Upgrade set days to 3; the third call brings it to 0, sets state back to
            // Normal, adds one to level and notifies root. If the countdown ends in any other
            // state, only the money warning runs.
            if (days <= 0) return;
            days--;
            if (days == 0)
            {
                switch (state)
                {
                    case BuildState.Build:
                        state = BuildState.Normal;
                        // Level rises by one here, not to the config's next_level as in the
                        // popularity path.
                        level++;
                        root.DoAssociaBuild(ident);
                        break;
                    case BuildState.Upgrade:
                        state = BuildState.Normal;
                        level++;
                        root.DoAssociaUpgrade(ident);
                        break;
                }
                //刷新资金警告
                root.DoMoneyWarning();
            }
            Save(false);
        }
        
        /// <summary>
        /// Reached by point and support changes; it only persists the new value.
        /// </summary>
        private void OnValueChange(int old, int now)
        {
            Save(false);
        }

        private void OnValueChange(float old, float now)
        {
            // Only items with active == 0 and a config row for the current level can level up from
            // popularity. Example: level 1 with next_level 2 and next_popular 500; popularity
            // going from 480 to 520 sets level to 2 with no cost or countdown. One change lifts at
            // most one level, even past later thresholds.
            var mgr = ConfManager.Instance;
            //是否可以升级，开启则无法升级
            if (mgr.AssociaItems[ident].active == 0 && mgr.AssociaLevels[ident].ContainsKey(level))
            {
                var conf = mgr.AssociaLevels[ident][level];
                if (conf.next_level > 0 && popular.Value >= conf.next_popular)
                {
                    //直接升级
                    this.level = conf.next_level;
                    root.DoAssociaUpgrade(ident);
                }
            }
            Save(false);
        }

        /// <summary>
        /// Returns every field except ident to zero or Normal without calling Save.
        /// </summary>
        public override void Reset()
        {
            days = 0;
            level = 0;
            point.Value = 0;
            support.Value = 0;
            popular.Value = 0f;
            state = BuildState.Normal;
        }

        protected override void Init(Hashtable table)
        {
            // num is reused for point, support and state, so each field is assigned right after
            // its own Parse call.
            int num = 0;
            float fnum = 0f;
            DataParseTool.Parse(table, "ident", ref this.ident);
            DataParseTool.Parse(table, "days", ref this.days);
            DataParseTool.Parse(table, "level", ref this.level);
            DataParseTool.Parse(table, "point", ref num);            
            this.point.Value = num;
            DataParseTool.Parse(table, "support", ref num);            
            this.support.Value = num;
            DataParseTool.Parse(table, "popular", ref fnum);            
            this.popular.Value = fnum;
            DataParseTool.Parse(table, "state", ref num);
            this.state = (BuildState)num;
        }

        /// <summary>
        /// Keys match those read by Init; state is stored as its int value and cast back there.
        /// </summary>
        protected override Hashtable Pack()
        {
            return new Hashtable()
            {
                ["ident"] = this.ident,
                ["days"] = this.days,
                ["level"] = this.level,
                ["point"] = this.point.Value,
                ["support"] = this.support.Value,
                ["popular"] = this.popular.Value,
                ["state"] = (int)this.state
            };
        }
    }
}
