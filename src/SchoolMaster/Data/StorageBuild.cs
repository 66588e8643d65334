/*
 * Stores a single build's progress as one integer under its key: -1 means not built, a positive
 * number is the days left, and 0 means finished. Build charges money and starts the countdown, and
 * either DayHandle or Complete ends it. Build, Complete and DayHandle announce each state change
 * through OnStateChange before saving it.
 */
using UnityEngine;

namespace SchoolMaster.Data
{
    public class StorageBuild : Base.ElementData<SchoolData>
    {
        public event Base.NotifyEvent<BuildState> OnStateChange;

        protected string key;
        protected int id;
        protected int days;

        public int Days { get { return days; } }
        public BuildState State
        {
            get
            {
                var day = days;
                if (day > 0) return BuildState.Build;
                if (day == 0) return BuildState.Normal;
                return BuildState.None;
            }
        }

        public StorageBuild(SchoolData school, string key, int id) : base(school)
        {
            this.id = id;
            this.key = key;
            // The build starts as unbuilt until Init reads storage.
            days = -1;
        }
        
        public ConfigType.ErrorCode Build()
        {
            var code = CanBuild();
            if (code != ConfigType.ErrorCode.正确) return code;
            var item = Conf.ConfManager.Instance.BuildItem1s[id];
            root.Attr.Money.Change(-item.build_cost);
            days = item.build_days;
            // If build_days is 0, the state is already Normal here, so listeners see the finished
            // state at once.
            DoNotifyEvent(OnStateChange, State);
            Save();
            return code;
        }

        public ConfigType.ErrorCode CanBuild()
        {
            // Any non-negative day count, including a build still under way, counts as already
            // built.
            if (days >= 0) return ConfigType.ErrorCode.已经创建了;
            var conf = Conf.ConfManager.Instance;
            if (!conf.BuildItem1s.ContainsKey(id)) return ConfigType.ErrorCode.没有该配置;
            var item = conf.BuildItem1s[id];
            if (item.level_limit > root.Attr.Level.Value) return ConfigType.ErrorCode.等级不够;
            if (item.year_limit > root.TimeMgr.CurrentYear) return ConfigType.ErrorCode.没有到时间;
            if (!root.Attr.Money.Check(-item.build_cost)) return ConfigType.ErrorCode.货币不够;
            return ConfigType.ErrorCode.正确;
        }

        public override void Init()
        {
            // Init does not raise OnStateChange, so owners check State themselves afterwards.
            if (root.StorageMgr.Contain(key)) days = root.StorageMgr.LoadInt(key);
            else
            {
                // A config row with have set starts finished (0) instead of unbuilt.
                if (Conf.ConfManager.Instance.BuildItem1s[id].have == 0) days = -1;
                else days = 0;
                Save(true);
            }
        }

        public override void Reset()
        {
            days = -1;
        }

        public void Complete()
        {
            if (days > 0)
            {
                days = 0;
                DoNotifyEvent(OnStateChange, State);
                Save();
            }
        }

        protected override void DayHandle()
        {
            if (days > 0)
            {
                days -= 1;
                // Notifies only on the day the countdown reaches 0, but saves on every counted
                // day.
                if (days == 0) DoNotifyEvent(OnStateChange, State);
                Save();
            }
        }

        private void Save(bool create = false)
        {
            root.StorageMgr.SaveInt(key, days, create);
        }
    }
}
