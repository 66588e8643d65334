/*
 * Holds one logistics building's saved state: config id, level, and a build or upgrade countdown.
 * The upgrade flow matches the library record: CanUpgrade checks idle state, the next level and
 * money, Upgrade charges money and starts the countdown, and DayHandle raises the level when it
 * reaches zero. Unlike the library record, DayHandle also passes this building's daily cooperation
 * points to the school's CooperaMgr every day, before the countdown step.
 */
using System.Collections;
using SchoolMaster.Base;
using SchoolMaster.Conf;

namespace SchoolMaster.Data
{
    public class LogistcData : StorageData
    {
        private int ident;
        private int days;
        private int level;
        private BuildState state;

        public int Ident { get { return ident; } }
        public int Days { get { return days; } }
        public int Level { get { return level; } }
        public BuildState State { get { return state; } }

        public LogistcData(SchoolData school, string root, int ident)
            : base(school, root)
        {
            this.ident = ident;

            days = 0;
            level = 0;
            state = BuildState.Normal;
        }

        /*
         * 值判断
         */
        public int CondValue(Value8_IDType type)
        {
            // Level is the only condition this record answers; every other type gives 0.
            if (type == Value8_IDType.等级) return level;

            return 0;
        }

        /*
         * 效果执行
         */
        public void AddEffect(Value8_IDType type, int operate, int value)
        {
            // Only an upgrade operation on the level has an effect, and only when CanUpgrade
            // approves it; value is unused.
            if (type == Value8_IDType.等级)
            {
                OperateType op = (OperateType)operate;
                if (op == OperateType.升级 && CanUpgrade() == ConfigType.ErrorCode.正确)
                    Upgrade();
            }
        }

        public void Change(BuildState state, int days)
        {
            this.days = days;
            this.state = state;

            Save();
        }

        public void Upgrade()
        {
            // Costs are taken from the current level's row, and money is deducted now; the level
            // rises only when the countdown ends.
            LogistcLevel conf = ConfManager.Instance.LogistcLevels[ident][level];
            days = conf.next_days;
            state = BuildState.Upgrade;

            root.Attr.Money.Change(-conf.next_cost);
            Save();
        }

        public ConfigType.ErrorCode CanUpgrade()
        {
            // The order is idle state, then existence of a next level, then money, so a building
            // still under construction is refused first.
            if (state != BuildState.Normal)
                return ConfigType.ErrorCode.不能升级;

            LogistcLevel conf = ConfManager.Instance.LogistcLevels[ident][level];
            
            if (conf.next_level <= 0)
                return ConfigType.ErrorCode.已最高等级;

            if (!root.Attr.Money.Check(-conf.next_cost))
                return ConfigType.ErrorCode.货币不够;

            return ConfigType.ErrorCode.正确;
        }

        protected override void Create()
        {
            // A new record starts at the item's init_level; Save(true) then writes it.
            LogistcItem conf = ConfManager.Instance.LogistcItems[ident];
            level = conf.init_level;

            Save(true);
        }

        protected override void DayHandle()
        {
            ConfManager mgr = ConfManager.Instance;
            // Points are granted every day, including during a countdown, and use the level before
            // any increment made below. A building whose level has no row grants nothing.
            if (mgr.LogistcLevels[ident].ContainsKey(level))
            {
                root.CooperaMgr.HandlePoint(mgr.LogistcItems[ident].coopera,
                    mgr.LogistcLevels[ident][level].per_point);
            }
            // Without a running countdown the daily handler stops here and does not save.
            if (days <= 0) return;

            days--;
            // Build and Upgrade both finish as Normal with level + 1, each with its own school
            // notification; the money warning follows any finished countdown.
            if (days == 0)
            {
                switch (state)
                {
                    case BuildState.Build:
                        state = BuildState.Normal;
                        level++;
                        root.DoLogistcBuild(ident);
                        break;
                    case BuildState.Upgrade:
                        state = BuildState.Normal;
                        level++;
                        root.DoLogistcUpgrade(ident);
                        break;
                }
                root.DoMoneyWarning();
            }
            Save();
        }

        private void OnValueChange(int old, int now)
        {
            Save();
        }

        public override void Reset()
        {
            days = 0;
            level = 0;
            state = BuildState.Normal;
        }

        protected override void Init(Hashtable table)
        {
            // The temporary lets the enum field be parsed as an int.
            int a = 0;

            DataParseTool.Parse(table, "ident", ref ident);
            DataParseTool.Parse(table, "days", ref days);
            DataParseTool.Parse(table, "level", ref level);
            DataParseTool.Parse(table, "state", ref a); state = (BuildState)a;
        }

        protected override Hashtable Pack()
        {
            // Keys mirror Init; state is stored as an int.
            return new Hashtable
            {
                { "ident", ident },
                { "days", days },
                { "level", level },
                { "state", (int)state },
            };
        }
    }
}
