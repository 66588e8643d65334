/*
 * Holds one stadium's saved state and persists it as a Hashtable through StorageData: its level, a
 * countdown of days, a build state and a popularity value. Build and upgrade follow the same
 * countdown as a service facility. Change or Upgrade sets the days, and DayHandle counts them
 * down, raises the level at zero and reports to the school. Popularity saves itself on each
 * change, and PopularEffect maps it to the multiplier the stadium manager applies to this
 * stadium's effects.
 */
using UnityEngine;
using System.Collections;

namespace SchoolMaster.Data
{
    public class StadiumData : StorageData
    {
        private int ident;
        private int days;
        private int level;
        private Base.FloatData popular;
        private BuildState state;
        public int Ident { get { return ident; } }
        public int Days { get { return days; } }
        public int Level { get { return level; } }
        public Base.FloatData Popular { get { return popular; } }
        public BuildState State { get { return state; } }

        public StadiumData(SchoolData school, string root, int ident) : base(school, root)
        {
            this.ident = ident;
            days = 0;
            level = 0;
            state = BuildState.Normal;
            // Popularity is bounded from 0 to 10000, and the handler below saves the record
            // whenever it changes.
            popular = new Base.FloatData(0.0f, 0.0f, 10000.0f);
            popular.OnValueChange += OnValueChange;
        }
        
        /// <summary>
        /// Popularity is compared through its integer view Intv; any other type yields 0.
        /// </summary>
        public int CondValue(Conf.Value5_IDType type)
        {
            switch (type)
            {
                case Conf.Value5_IDType.等级: return level;
                case Conf.Value5_IDType.人气: return popular.Intv;
            }
            return 0;
        }

        /// <summary>
        /// As with services, level only takes the upgrade operation and silently skips it when
        /// CanUpgrade refuses. Popularity supports add, subtract and set.
        /// </summary>
        public void AddEffect(Conf.Value5_IDType type, int operate, int value)
        {
            switch (type)
            {
                case Conf.Value5_IDType.等级:
                    switch ((Conf.OperateType)operate)
                    {
                        case Conf.OperateType.升级:
                            if (CanUpgrade() == ConfigType.ErrorCode.正确)
                                Upgrade();
                            break;
                    }
                    break;
                case Conf.Value5_IDType.人气:
                    switch ((Conf.OperateType)operate)
                    {
                        case Conf.OperateType.加: popular.Change(value); break;
                        case Conf.OperateType.减: popular.Change(-value); break;
                        case Conf.OperateType.等于: popular.Update(value); break;
                    }
                    break;
            }
        }

        public void Change(BuildState state, int days)
        {
            this.days = days;
            this.state = state;
            Save();
        }

        /// <summary>
        /// next_cost is charged now, but the level rises only when the next_days countdown ends in
        /// DayHandle.
        /// </summary>
        public void Upgrade()
        {
            var item = Conf.ConfManager.Instance.StadiumLevels[ident][level];
            days = item.next_days;
            state = BuildState.Upgrade;
            root.Attr.Money.Change(-item.next_cost);
            Save();
        }

        /// <summary>
        /// Refuses during any pending work first, then at the top level (next_level not positive),
        /// then when money is short.
        /// </summary>
        public ConfigType.ErrorCode CanUpgrade()
        {
            if (state != BuildState.Normal) return ConfigType.ErrorCode.不能升级;
            var item = Conf.ConfManager.Instance.StadiumLevels[ident][level];
            if (item.next_level <= 0) return ConfigType.ErrorCode.已最高等级;
            if (!root.Attr.Money.Check(-item.next_cost)) return ConfigType.ErrorCode.货币不够;
            return ConfigType.ErrorCode.正确;
        }

        public float PopularEffect()
        {
            var value = popular.Intv;
            foreach (var item in Conf.ConfManager.Instance.StadiumCalcs)
            {
                // The first matching range wins, with both ends inclusive. A popularity of 300 in
                // a 200 to 500 range with ratio 1.5 returns 1.5, and no match returns 1.0.
                if (item.popular_dw <= value && item.popular_up >= value) return item.ratio;
            }
            return 1.0f;
        }

        /// <summary>
        /// Runs only for a stadium with no saved record, and takes the configured initial level.
        /// </summary>
        protected override void Create()
        {
            var item = Conf.ConfManager.Instance.StadiumItems[ident];
            level = item.init_level;
            Save(true);
        }

        protected override void DayHandle()
        {
            // Unlike services, stadiums award no daily points here; only the countdown runs.
            if (days <= 0) return;
            days -= 1;
            if (days == 0)
            {
                switch (state)
                {
                    case BuildState.Build:
                        state = BuildState.Normal;
                        // A stadium built through the manager starts at level 0, so a completed
                        // build sets level 1.
                        level += 1;
                        root.DoStadiumBuild(ident);
                        break;
                    case BuildState.Upgrade:
                        state = BuildState.Normal;
                        level += 1;
                        root.DoStadiumUpgrade(ident);
                        break;
                }
                root.DoMoneyWarning();
            }
            Save();
        }

        private void OnValueChange(float old, float now)
        {
            Save();
        }

        /// <summary>
        /// Changes only memory; StorageData.Init calls this before loading or creating.
        /// </summary>
        public override void Reset()
        {
            days = 0;
            level = 0;
            popular.Value = 0.0f;
            state = BuildState.Normal;
        }

        protected override void Init(Hashtable table)
        {
            var intVal = 0;
            // fltVal carries the popularity and intVal carries the state.
            var fltVal = 0.0f;
            DataParseTool.Parse(table, "ident", ref ident);
            DataParseTool.Parse(table, "days", ref days);
            DataParseTool.Parse(table, "level", ref level);
            DataParseTool.Parse(table, "popular", ref fltVal);
            popular.Value = fltVal;
            DataParseTool.Parse(table, "state", ref intVal);
            state = (BuildState)intVal;
        }

        /// <summary>
        /// These keys must match the ones read in Init.
        /// </summary>
        protected override Hashtable Pack()
        {
            var table = new Hashtable();
            table["ident"] = ident;
            table["days"] = days;
            table["level"] = level;
            table["popular"] = popular.Value;
            table["state"] = (int)state;
            return table;
        }
    }
}
