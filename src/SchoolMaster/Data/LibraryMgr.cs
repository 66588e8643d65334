/*
 * Keeps the school's libraries in datas, keyed by config id, along with an auto-purchase setting
 * and a separate StorageBuild. Only once that StorageBuild's state is Normal does the manager seed
 * the starting libraries. Score, KeepCost, GetEffect and AssociaAdd each total the current level
 * row of every library and skip libraries whose level has no row. DoBuild adds a library after
 * CanBuild's checks, and Load restores only the libraries found in storage. DayHandle acts on two
 * configured days of the calendar: on one it buys books when auto-purchase is on, and on the other
 * it raises popularity.
 */
using SchoolMaster.Base;
using SchoolMaster.Conf;

namespace SchoolMaster.Data
{
    public class LibraryMgr : StorageMgrEx<LibraryData>
    {
        /// <summary>
        /// A value above zero turns on automatic book buying in DayHandle; InitData resets it to 0.
        /// </summary>
        private StorageInt auto;
        private StorageBuild build;

        /*
         * 建筑评分
         */
        public int Score
        {
            get
            {
                int result = 0;
                ConfManager mgr = ConfManager.Instance;
                foreach (LibraryData it in datas.Values)
                {
                    // A library whose current level has no row adds nothing to the score; the same
                    // guard appears in every aggregate below.
                    if (mgr.LibraryLevels[it.Ident].ContainsKey(it.Level))
                        result += mgr.LibraryLevels[it.Ident][it.Level].score;
                }
                return result;
            }
        }

        /*
         * 自动采购
         */
        public StorageInt Auto { get { return auto; } }

        public StorageBuild Build { get { return build; } }

        public LibraryMgr(SchoolData school, string root) : base(school, root)
        {
            auto = new StorageInt(school, key + "_auto");
            build = new StorageBuild(school, key + "_bud", 203);
            // Starting libraries are seeded whenever this StorageBuild reports a change into the
            // Normal state.
            build.OnStateChange += OnStateChange;
        }

        /*
         * 维护花销
         */
        public int KeepCost()
        {
            int result = 0;
            ConfManager mgr = ConfManager.Instance;
            foreach (LibraryData it in datas.Values)
            {
                if (mgr.LibraryLevels[it.Ident].ContainsKey(it.Level))
                    result += mgr.LibraryLevels[it.Ident][it.Level].keep_cost;
            }
            return result;
        }

        /*
         * 学院加成
         */
        public float GetEffect(int colg, EffectType type)
        {
            float result = 0.0f;
            ConfManager mgr = ConfManager.Instance;
            foreach (LibraryData it in datas.Values)
            {
                if (mgr.LibraryLevels[it.Ident].ContainsKey(it.Level))
                {
                    LibraryLevel info = mgr.LibraryLevels[it.Ident][it.Level];
                    // A negative colg_lmt applies the row to every college; otherwise only the
                    // matching college counts. The effect is scaled by popularity, so an effect of
                    // 5 with a 1.2 multiplier adds 6.
                    if(info.colg_lmt < 0 || info.colg_lmt == colg)
                        result += info.GetEffect((int)type) * it.PopularEffect();
                }
            }
            return result;
        }

        /*
         * 关联加成
         */
        public int AssociaAdd(int id)
        {
            int result = 0;
            ConfManager mgr = ConfManager.Instance;
            foreach (LibraryData it in datas.Values)
            {
                if (mgr.LibraryLevels[it.Ident].ContainsKey(it.Level))
                {
                    LibraryLevel info = mgr.LibraryLevels[it.Ident][it.Level];
                    if (id == info.associa_key)
                        result += info.associa_add;
                }
            }
            return result;
        }

        /*
         * 建造处理
         */
        public ConfigType.ErrorCode DoBuild(int id)
        {
            var result = CanBuild(id);
            // Any nonzero code counts as a refusal, so this check depends on 正确 having the value
            // 0.
            if (result != 0) return result;

            LibraryItem conf = ConfManager.Instance.LibraryItems[id];
            // The storage key is the manager key plus the id, which is the same key Load looks
            // for, so a built library is found again on reload.
            LibraryData data = new LibraryData(root, key + id, id);
            // The new record stays at level 0 in Build state until its countdown ends and
            // DayHandle raises it to level 1. Change saves the record before the cost is deducted.
            data.Change(BuildState.Build, conf.build_days);
            root.Attr.Money.Change(-conf.build_cost);
            datas[id] = data;
            return result;
        }

        public ConfigType.ErrorCode CanBuild(int id)
        {
            // An id that already exists is refused before config or money is looked at.
            if (datas.ContainsKey(id))
                return ConfigType.ErrorCode.已经创建了;

            ConfManager mgr = ConfManager.Instance;
            if (!mgr.LibraryItems.ContainsKey(id))
                return ConfigType.ErrorCode.没有该配置;

            LibraryItem conf = mgr.LibraryItems[id];
            if (!root.Attr.Money.Check(-conf.build_cost))
                return ConfigType.ErrorCode.货币不够;

            return ConfigType.ErrorCode.正确;
        }

        protected override void Load()
        {
            // Both auxiliary storages are loaded before the libraries. Only configured ids that
            // have a stored record become libraries.
            auto.Init();
            build.Init();
            string cell;
            LibraryData data;
            foreach (LibraryItem it in ConfManager.Instance.LibraryItems.Values)
            {
                cell = key + it.id;
                if (root.StorageMgr.Contain(cell))
                {
                    data = new LibraryData(root, cell, it.id);
                    datas[it.id] = data;
                    data.Init();
                }
            }
        }

        protected override void Create()
        {
            build.Init();
            // While the StorageBuild is not Normal, no libraries are seeded here; OnStateChange
            // seeds them later.
            if (build.State == BuildState.Normal)
                InitData();
        }

        protected override void DayHandle()
        {
            ConfManager mgr = ConfManager.Instance;
            int day = root.TimeMgr.CurrentDay;

            // The two daily actions exclude each other: if auto-purchase is on and today is the
            // book day, the popularity branch is skipped even when both configured days fall on
            // the same date.
            if (auto.Value > 0 && day == mgr.GetConstInt("LibraryBookDay"))
            {
                int sCounts = 0;
                int sResult = 0;
                foreach (LibraryData it in datas.Values)
                {
                    if (mgr.LibraryLevels[it.Ident].ContainsKey(it.Level))
                    {
                        LibraryLevel info = mgr.LibraryLevels[it.Ident][it.Level];
                        // The purchase count for each library lies between min_buy and max_buy,
                        // with max_buy + 1 passed as the upper argument.
                        int counts = CommonTool.Random(info.min_buy, info.max_buy + 1);
                        int result = counts * mgr.LibraryItems[it.Ident].book_price;
                        // Affordability is checked against the running total plus this library's
                        // cost. The first library that cannot be afforded ends the loop, so
                        // libraries after it buy nothing.
                        if (!root.Attr.Money.Check(-sResult - result))
                            break;

                        sCounts += counts;
                        sResult += result;
                        // Books are added at once, but money is charged only once, after the loop.
                        it.Books.Change(counts);
                    }
                }
                // For example, purchases of 3 and 4 books at price 10 give sCounts 7 and sResult
                // 70: one deduction of 70 and one prompt.
                if (sCounts > 0)
                {
                    root.Attr.Money.Change(-sResult);
                    string noty = string.Format(DescribeTool.GetShowDesc("LibraryBookNotify"), sCounts, sResult);
                    root.DoSchoolPrompt(noty);
                }
            }
            else if (root.Attr.Teach != BaseType.Teach.五弊 && day == mgr.GetConstInt("LibraryPopularDay"))
            {
                foreach (LibraryData it in datas.Values)
                {
                    if (mgr.LibraryLevels[it.Ident].ContainsKey(it.Level))
                    {
                        LibraryLevel info = mgr.LibraryLevels[it.Ident][it.Level];
                        // The association bonus plus the book effect act as a per-ten-thousand
                        // boost, scaled by 30. For example, popular_point 2, an association bonus
                        // of 500 and a book effect of 1500 give 2 × 1.2 × 30 = 72.
                        float result = info.popular_point * (1.0f + ((root.AssociaMgr.LibraryAdd(info.id) +
                            it.BookEffect()) / 10000.0f)) * 30.0f;
                        it.Popular.Change(result);
                    }
                }
            }
        }

        private void InitData()
        {
            // Seeding resets auto-purchase to 0 and creates a library for every item with have
            // above zero.
            auto.Init(0);
            LibraryData data;
            foreach (LibraryItem it in ConfManager.Instance.LibraryItems.Values)
            {
                if (it.have > 0)
                {
                    data = new LibraryData(root, key + it.id, it.id);
                    datas[it.id] = data;
                    data.Init();
                }
            }
        }

        private void OnStateChange(BuildState info)
        {
            // Seeding runs on any state change that leaves the StorageBuild Normal.
            if (build.State == BuildState.Normal) InitData();
        }
    }
}
