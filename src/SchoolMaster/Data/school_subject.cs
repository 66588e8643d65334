/*
 * Models a college's majors. Each SubjectData moves from Notopen through a paid, timed Opening
 * phase to Opened, and SubjectMgr holds them for one college, keyed by configured id. Callers
 * check CanOpen before Open, because Open charges the cost and starts the countdown without
 * checking anything. Each day a SubjectData counts down and, on reaching zero while Opening,
 * becomes Opened and notifies the school, while SubjectMgr adds newly eligible majors from
 * configuration. Only Opened majors count toward the college's score and effect totals.
 */
using System.Collections;
using SchoolMaster.Conf;

namespace SchoolMaster.Data {
    public class SubjectData : StorageData {
        private int ident;
        /// <summary>
        /// Days left in the current timed phase; 0 means no countdown is running.
        /// </summary>
        private int days;
        private SubjectState state;

        public int Ident { get { return ident; } }
        public int Days { get { return days; } }
        public SubjectState State { get { return state; } }

        public SubjectData(SchoolData school, string root, int ident) : base(school, root) {
            days = 0;
            this.ident = ident;
            state = SubjectState.Notopen;
        }
        //开设
        public void Open() {
            var item = ConfManager.Instance.SubjectItem1s[ident];
            // Sets the countdown from the config and deducts the cost. Nothing here checks state
            // or money; that is CanOpen's job.
            days = item.days;
            state = SubjectState.Opening;
            root.Attr.Money.Change(-item.cost);
            Save(false);
        }
        //是否可以开
        public ConfigType.ErrorCode CanOpen() {
            if (state != SubjectState.Notopen) {
                return ConfigType.ErrorCode.不能开设;
            }
            var item = ConfManager.Instance.SubjectItem1s[ident];
            // Checks the same negative amount that Open will later pass to Money.Change.
            if (!root.Attr.Money.Check(-item.cost)) {
                return ConfigType.ErrorCode.货币不够;
            }
            return ConfigType.ErrorCode.正确;
        }
        //天处理
        protected override void DayHandle() {
            // Does nothing, and does not save, while no countdown runs. Example: days 1 while
            // Opening becomes 0, the state turns Opened and DoSubjectOpen fires once. A zero
            // reached in any other state only stops the countdown.
            if (days <= 0) {
                return ;
            }
            days--;
            if (days == 0) {
                switch (state) {
                case SubjectState.Opening:
                    state = SubjectState.Opened;
                    root.DoSubjectOpen(ident);
                    break;
                }
            }
            Save(false);
        }
        private void OnValueChange(int old, int now) {
            Save(false);
        }
        /// <summary>
        /// Returns the major to Notopen with no countdown; it does not save.
        /// </summary>
        public override void Reset() {
            days = 0;
            state = SubjectState.Notopen;
        }
        protected override void Init(Hashtable table) {
            int tmp = 0;
            DataParseTool.Parse(table, "ident", ref ident);
            DataParseTool.Parse(table, "days", ref days);
            // The state is stored as its int value, matching the cast in Pack.
            DataParseTool.Parse(table, "state", ref tmp);
            state = (SubjectState)tmp;
        }
        protected override Hashtable Pack() {
            return new Hashtable {
                {"ident", ident},
                {"days", days},
                {"state", (int)state},
            };
        }
    }
    //学院专业管理
    public class SubjectMgr : StorageMgrEx<SubjectData> {
        private CollegeData colg;
        //获得学校分数
        public int Score {
            get {
                // Adds each Opened major's configured score; majors that are still opening count
                // nothing.
                int score = 0;
                var conf = ConfManager.Instance;
                foreach (SubjectData data in datas.Values) {
                    if (data.State == SubjectState.Opened) {
                        var item = conf.SubjectItem1s[data.Ident];
                        score += item.score;
                    }
                }
                return score;
            }
        }
        public CollegeData Colg {
            get { return colg; }
        }
        public SubjectMgr(SchoolData school, string root, CollegeData colg) : base(school, root) {
            this.colg = colg; 
        }

        //获取专业的总计值
        public float GetEffect(EffectType type) {
            // Sums the effect of one type over Opened majors and returns 0 when none are open.
            float ret = 0;
            SubjectItem item;
            var conf = ConfManager.Instance;
            foreach (SubjectData data in datas.Values) {
                if (data.State == SubjectState.Opened) {
                    item = conf.SubjectItem1s[data.Ident];
                    ret += item.GetEffect((int)type);
                }
            }
            return ret;
        }

        protected override void DayHandle() {
            // Each day, this creates any configured major of the college that is not yet present,
            // whose time has arrived and whose level limit the college meets. If at least one was
            // added, the keys are saved once and a single prompt naming the college is shown. A
            // college with no configured majors is skipped.
            int ident = colg.Attr.Ident;
            int level = colg.Attr.Level.Value;
            var conf = ConfManager.Instance;
            if (!conf.SubjectItem2s.ContainsKey(ident)) {
                return ;
            }
            SubjectData data;
            bool add = false;
            int time = root.TimeMgr.CurrentTime;
            foreach (SubjectItem item in conf.SubjectItem2s[ident].Values) {
                if (!datas.ContainsKey(item.id) &&
                    item.time <= time && item.limit <= level) {
                    data = new SubjectData(root, key+item.id, item.id);
                    datas[item.id] = data;
                    data.Init();
                    add = true;
                }
            }
            if (add) {
                root.StorageMgr.SaveKeys();
                string tmp = string.Format(DescribeTool.GetShowDesc("SubjectAppearDesc"), LanguageTool.Get(conf.CollegeItems[colg.Attr.Ident].name));
                root.DoSchoolPrompt(tmp);
            }
        }
        //加载
        protected override void Load() {
            // Only majors with an existing storage entry under key plus id are restored.
            int ident = colg.Attr.Ident;
            var conf = ConfManager.Instance;
            if (!conf.SubjectItem2s.ContainsKey(ident)) {
                return ;
            }
            SubjectData data;
            string _key;
            foreach (SubjectItem item in conf.SubjectItem2s[ident].Values) {
                _key = key + item.id;
                if (root.StorageMgr.Contain(_key)) {
                    data = new SubjectData(root, _key, item.id);
                    datas[item.id] = data;
                    data.Init();
                }
            }
        }
        //创建
        protected override void Create() {
            // On first creation, every major already eligible by time and level is made, without
            // the key save or the prompt that DayHandle adds.
            int ident = colg.Attr.Ident;
            int level = colg.Attr.Level.Value;
            var conf = ConfManager.Instance;
            if (!conf.SubjectItem2s.ContainsKey(ident)) {
                return ;
            }
            SubjectData data;
            int time = root.TimeMgr.CurrentTime;
            foreach (SubjectItem item in conf.SubjectItem2s[ident].Values) {
                if (item.time <= time && item.limit <= level) {
                    data = new SubjectData(root, key+item.id, item.id);
                    datas[item.id] = data;
                    data.Init();
                }
            }
        }
    }
}
