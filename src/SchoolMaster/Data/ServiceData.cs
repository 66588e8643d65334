/*
 * Tracks one service facility's saved state and persists it as a Hashtable through the StorageData
 * base: its level, a countdown of days, a build state and a non-negative counter. Build or upgrade
 * work starts through Change or Upgrade, which set the day count. DayHandle then counts down once
 * per day and, when the count reaches zero, raises the level and reports completion to the school.
 * Any change to the counter is saved at once through the OnValueChange handler, and every other
 * mutation calls Save itself. CountEffect turns the counter into the multiplier the manager
 * applies to this facility's configured effects.
 */
using UnityEngine;
using System.Collections;

namespace SchoolMaster.Data
{
    public class ServiceData : StorageData
    {
        private int ident;
        private int days;
        private int level;
        private Base.IntData count;
        private BuildState state;
        public int Ident { get { return ident; } }
        public int Days { get { return days; } }
        public int Level { get { return level; } }
        public Base.IntData Count { get { return count; } }
        public BuildState State { get { return state; } }

        public ServiceData(SchoolData school, string root, int ident) : base(school, root)
        {
            this.ident = ident;
            days = 0;
            level = 0;
            state = BuildState.Normal;
            // The counter is bounded from 0 to int.MaxValue, and subscribing here writes each
            // counter change to storage straight away.
            count = new Base.IntData(0, 0, int.MaxValue);
            count.OnValueChange += OnValueChange;
        }
        
        /// <summary>
        /// Returns the value a condition check compares against; any type other than level and
        /// count yields 0.
        /// </summary>
        public int CondValue(Conf.Value6_IDType type)
        {
            switch (type)
            {
                case Conf.Value6_IDType.等级: return level;
                case Conf.Value6_IDType.数量: return count.Value;
            }
            return 0;
        }

        /// <summary>
        /// operate is an integer cast to OperateType. Level only responds to the upgrade operation
        /// and does nothing when CanUpgrade refuses. The counter supports add, subtract and set.
        /// </summary>
        public void AddEffect(Conf.Value6_IDType type, int operate, int value)
        {
            switch (type)
            {
                case Conf.Value6_IDType.等级:
                    switch ((Conf.OperateType)operate)
                    {
                        case Conf.OperateType.升级:
                            if (CanUpgrade() == ConfigType.ErrorCode.正确)
                                Upgrade();
                            break;
                    }
                    break;
                case Conf.Value6_IDType.数量:
                    switch ((Conf.OperateType)operate)
                    {
                        case Conf.OperateType.加: count.Change(value); break;
                        case Conf.OperateType.减: count.Change(-value); break;
                        case Conf.OperateType.等于: count.Update(value); break;
                    }
                    break;
            }
        }

        /// <summary>
        /// Sets the countdown and the state together and then saves; the manager's DoBuild uses
        /// this to start construction.
        /// </summary>
        public void Change(BuildState state, int days)
        {
            this.days = days;
            this.state = state;
            Save();
        }

        /// <summary>
        /// Money is charged now, but the level rises only when DayHandle runs the countdown to
        /// zero; with next_days 3, the level goes up on the third daily tick. Callers are expected
        /// to check CanUpgrade first, as AddEffect does.
        /// </summary>
        public void Upgrade()
        {
            var item = Conf.ConfManager.Instance.ServiceLevels[ident][level];
            days = item.next_days;
            state = BuildState.Upgrade;
            root.Attr.Money.Change(-item.next_cost);
            Save();
        }

        /// <summary>
        /// Checks run in a fixed order. A facility already building or upgrading is refused before
        /// config or money are looked at, and a non-positive next_level marks the top level.
        /// </summary>
        public ConfigType.ErrorCode CanUpgrade()
        {
            if (state != BuildState.Normal) return ConfigType.ErrorCode.不能升级;
            var item = Conf.ConfManager.Instance.ServiceLevels[ident][level];
            if (item.next_level <= 0) return ConfigType.ErrorCode.已最高等级;
            if (!root.Attr.Money.Check(-item.next_cost)) return ConfigType.ErrorCode.货币不够;
            return ConfigType.ErrorCode.正确;
        }

        public float CountEffect()
        {
            var conf = Conf.ConfManager.Instance;
            var item = conf.ServiceItems[ident];
            // A cooperative facility ignores its counter. It takes its multiplier from the
            // cooperation manager for the two listed types and uses 1.0 for any other type.
            if (item.coopera > 0)
            {
                var type = (Conf.CooperaType)item.coopera;
                switch (type)
                {
                    case Conf.CooperaType.Univsch:
                    case Conf.CooperaType.Company:
                        return root.CooperaMgr.CountEffect(item.coopera);
                }
                return 1.0f;
            }

            var value = count.Value;
            var type2 = (Conf.ServiceIdent)item.id;
            switch (type2)
            {
                case Conf.ServiceIdent.社会实践:
                    // The first range containing the count wins, with both ends inclusive. For
                    // example, a count of 25 against a range of 21 to 50 with ratio 1.2 returns
                    // 1.2. A count that falls in no range gives 1.0.
                    foreach (var calc in conf.ServiceCalc1s)
                    {
                        if (value >= calc.count_dw && value <= calc.count_up) return calc.ratio;
                    }
                    return 1.0f;
            }
            return 1.0f;
        }

        /// <summary>
        /// Runs only when no saved record exists, and takes the starting level from config.
        /// </summary>
        protected override void Create()
        {
            var item = Conf.ConfManager.Instance.ServiceItems[ident];
            level = item.init_level;
            Save(true);
        }

        protected override void DayHandle()
        {
            var conf = Conf.ConfManager.Instance;
            // Points go to the cooperation manager on every day the current level has a config
            // row. This happens before the countdown check, so it also happens while building or
            // upgrading.
            if (conf.ServiceLevels[ident].ContainsKey(level))
            {
                root.CooperaMgr.HandlePoint(conf.ServiceItems[ident].coopera, conf.ServiceLevels[ident][level].per_point);
            }

            // A countdown at zero or below means no work is pending, so nothing is saved.
            if (days <= 0) return;
            days -= 1;
            if (days == 0)
            {
                switch (state)
                {
                    case BuildState.Build:
                        state = BuildState.Normal;
                        // A facility built through the manager starts at level 0 from the
                        // constructor, so a finished build leaves it at level 1.
                        level += 1;
                        root.DoServiceBuild(ident);
                        break;
                    case BuildState.Upgrade:
                        state = BuildState.Normal;
                        level += 1;
                        root.DoServiceUpgrade(ident);
                        break;
                }
                // Runs after either completion case, and also when the countdown ends in any other
                // state.
                root.DoMoneyWarning();
            }
            Save();
        }

        private void OnValueChange(int old, int now)
        {
            Save();
        }

        /// <summary>
        /// Changes only memory; StorageData.Init calls this before loading or creating, so the
        /// record starts from these defaults.
        /// </summary>
        public override void Reset()
        {
            days = 0;
            level = 0;
            count.Value = 0;
            state = BuildState.Normal;
        }

        protected override void Init(Hashtable table)
        {
            // intVal is reused for both the count and the state.
            var intVal = 0;
            DataParseTool.Parse(table, "ident", ref ident);
            DataParseTool.Parse(table, "days", ref days);
            DataParseTool.Parse(table, "level", ref level);
            DataParseTool.Parse(table, "count", ref intVal);
            count.Value = intVal;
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
            table["count"] = count.Value;
            table["state"] = (int)state;
            return table;
        }
    }
}
