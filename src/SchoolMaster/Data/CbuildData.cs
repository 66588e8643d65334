/*
 * Tracks one college facility: its config id, current level, and a countdown of days for a build
 * or upgrade in progress. CanUpgrade checks the request, then Upgrade charges the cost and starts
 * the countdown. DayHandle ticks the countdown each day; at zero it raises the level and notifies
 * the school. Each state change is written back through Save.
 */
using SchoolMaster.Conf;
using System.Collections;

namespace SchoolMaster.Data
{
    public class CbuildData : StorageData
    {
        private int ident;                  //标识
        private int days;                   //升级天数，建造也算升级
        private int level;                  //当前级别
        private BuildState state;           //建筑状态

        public int Ident { get { return ident; } }
        public int Days { get { return days; } }
        public int Level { get { return level; } }
        public BuildState State { get { return state; } }

        /// <summary>
        /// The inherited root that the other methods use is the SchoolData, which exposes
        /// Attr.Money and the Do* events; the string root here only names the storage entry.
        /// </summary>
        public CbuildData(SchoolData school, string root, int ident) : base(school, root)
        {
            this.ident = ident;

            days = 0;
            level = 0;
            state = BuildState.Normal;
        }

        public void Change(BuildState state, int days)
        {
            this.days = days; this.state = state;
            Save(false);
        }

        /// <summary>
        /// Checks nothing itself, so callers are expected to get ErrorCode.正确 from CanUpgrade
        /// first. The current level's row gives both duration and price: for example, next_days 5
        /// and next_cost 200 set days to 5 and take 200 from school money.
        /// </summary>
        public void Upgrade()
        {
            CbuildLevel info = ConfManager.Instance.CbuildLevels[ident][level];
            days = info.next_days;
            state = BuildState.Upgrade;
            root.Attr.Money.Change(-info.next_cost);
            Save(false);
        }

        public ConfigType.ErrorCode CanUpgrade()
        {
            if (state != BuildState.Normal)
            {
                return ConfigType.ErrorCode.不能升级;
            }
            CbuildLevel info = ConfManager.Instance.CbuildLevels[ident][level];
            if (info.next_level <= 0)
            {
                return ConfigType.ErrorCode.已最高等级;
            }
            if (!root.Attr.Money.Check(-info.next_cost))
            {
                return ConfigType.ErrorCode.货币不够;
            }
            return ConfigType.ErrorCode.正确;
        }

        protected override void Create()
        {
            CbuildItem info = ConfManager.Instance.CbuildItem1s[ident];
            level = info.init_level;
            Save(true);
        }

        /// <summary>
        /// Runs once per game day. Example: Upgrade sets days to 2. The first call leaves 1; the
        /// second reaches 0, returns state to Normal, adds one level, fires DoCbuildUpgrade and
        /// then DoMoneyWarning.
        /// </summary>
        protected override void DayHandle()
        {
            if (days <= 0)
            {
                return;
            }
            days--;
            if (days == 0)
            {
                switch (state)
                {
                    case BuildState.Build:
                        state = BuildState.Normal;
                        level++;
                        root.DoCbuildBuild(ident);
                        break;
                    case BuildState.Upgrade:
                        state = BuildState.Normal;
                        level++;
                        root.DoCbuildUpgrade(ident);
                        break;
                }
                root.DoMoneyWarning();
            }
            Save(false);
        }

        private void OnValueChange(int old, int now)
        {
            Save(false);
        }

        public override void Reset()
        {
            days = 0;
            level = 0;
            state = BuildState.Normal;
        }

        protected override void Init(Hashtable table)
        {
            int tmp = 0;
            DataParseTool.Parse(table, "ident", ref ident);
            DataParseTool.Parse(table, "days", ref days);
            DataParseTool.Parse(table, "level", ref level);
            DataParseTool.Parse(table, "state", ref tmp); state = (BuildState)tmp;
        }

        protected override Hashtable Pack()
        {
            Hashtable table = new Hashtable {
                { "ident", ident }, { "days", days }, { "level", level }, { "state", (int)state }
            };
            return table;
        }
    }
}
