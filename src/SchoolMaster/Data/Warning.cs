/*
 * Tracks one warning for each configured warning kind. WarningMgr creates or loads one WarningData
 * per entry in ConfManager.Instance.WarningKinds, stored under the manager key plus the kind
 * number. Each month, MonthHandle draws a new warning day from the kind's discover_day range.
 * StartCorrect starts a countdown from correct_days, and DayHandle lowers it by one each day until
 * it reaches 0. EndCorrect sets the countdown back to -1. Apart from Reset, every change is saved
 * at once.
 */
using System;
using System.Collections;
using SchoolMaster.Conf;
using SchoolMaster.Base;

namespace SchoolMaster.Data
{
    public class WarningData : StorageData
    {
        private int kind;                   // 种类
        private int warning_day;            // 通知日期
        /// <summary>
        /// -1 is the idle value set by the constructor, Reset and EndCorrect. DayHandle only counts
        /// down positive values, so on its own the countdown stops at 0.
        /// </summary>
        private int correct_day;            // 整改日期

        public int Kind
        {
            get { return kind; }
        }
        public int WarningDay
        {
            get { return warning_day; }
        }
        public int CorrectDay
        {
            get { return correct_day; }
        }
        public WarningData(SchoolData school, string root, int kind)
            :base(school, root)
        {
            this.kind = kind;
            this.warning_day = 0;
            this.correct_day = -1;
        }
        // 开始整改
        public void StartCorrect()
        {
            var elct_warning = ConfManager.Instance.WarningKinds[kind];
            correct_day = elct_warning.correct_days;
            Save();
        }
        // 结束整改
        public void EndCorrect()
        {
            correct_day = -1;
            Save();
        }
        protected override void DayHandle()
        {
            // This check covers both -1 and 0, so the counter never drops below 0. For example,
            // correct_days of 3 goes 3, 2, 1, 0 over three days, and then stays at 0.
            if (correct_day <= 0) return;
            --correct_day;
            Save();
        }
        protected override void MonthHandle()
        {
            var elct_warning = ConfManager.Instance.WarningKinds[kind];
            // discover_day is read as a two-element range: element 0 is the lower argument and
            // element 1 plus one is the upper.
            warning_day = CommonTool.Random(elct_warning.discover_day[0],
                elct_warning.discover_day[1] + 1);
            Save();
        }
        /// <summary>
        /// Unlike the other methods that change state, Reset does not call Save.
        /// </summary>
        public override void Reset()
        {
            // key不会丢失，不需要处理
            warning_day = 0;
            correct_day = -1;
        }
        protected override void Init(Hashtable table)
        {
            DataParseTool.Parse(table, "kind", ref kind);
            DataParseTool.Parse(table, "warning_day", ref warning_day);
            DataParseTool.Parse(table, "correct_day", ref correct_day);
        }
        protected override Hashtable Pack()
        {
            var table = new Hashtable();
            table["kind"] = kind;
            table["warning_day"] = warning_day;
            table["correct_day"] = correct_day;
            return table;
        } 
    }

    public class WarningMgr : StorageMgrEx<WarningData>
    {
        public WarningMgr(SchoolData school, string root)
            :base(school, root)
        {
        }
        protected override void Load()
        {
            string subkey;
            WarningData data;
            foreach (var warning in ConfManager.Instance.WarningKinds.Values)
            {
                // A kind's storage key is the manager key with the kind number appended, for
                // example key + 2 for kind 2.
                subkey = key + warning.kind;
                // Only kinds that already have stored data are loaded. A configured kind without
                // storage gets no entry from Load.
                if (root.StorageMgr.Contain(subkey))
                {
                    data = new WarningData(root, subkey, warning.kind);
                    datas[warning.kind] = data;
                    data.Init();
                }
            }
        }
        protected override void Create()
        {
            WarningData data;
            foreach (var warning in ConfManager.Instance.WarningKinds.Values)
            {
                // Create makes an entry for every configured kind, unlike Load, which skips kinds
                // without storage.
                data = new WarningData(root, key + warning.kind, warning.kind);
                datas[warning.kind] = data;
                data.Init();                
            }
        }
    }
}
