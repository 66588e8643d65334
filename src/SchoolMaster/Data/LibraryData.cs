/*
 * Holds one library building's saved state: config id, level, build or upgrade countdown, book
 * count and popularity. The record saves itself whenever any of these change. Books and popularity
 * are value wrappers whose change events call Save, while the level moves only through Create,
 * Init, Reset or the end of a countdown. An upgrade is approved by CanUpgrade and started by
 * Upgrade, which charges money and sets a countdown. DayHandle counts it down and raises the level
 * at zero. BookEffect and PopularEffect map the current stock and popularity onto config bands for
 * the manager's daily and effect calculations.
 */
using System.Collections;
using SchoolMaster.Base;
using SchoolMaster.Conf;

namespace SchoolMaster.Data
{
    public class LibraryData : StorageData
    {
        /// <summary>
        /// Config id; it indexes LibraryItems and each LibraryLevels table.
        /// </summary>
        private int ident;
        /// <summary>
        /// Days left in a build or upgrade; zero means no countdown is running.
        /// </summary>
        private int days;
        private int level;
        private IntData books;
        private FloatData popular;
        private BuildState state;

        public int Ident { get { return ident; } }
        public int Days { get { return days; } }
        public int Level { get { return level; } }
        public IntData Books { get { return books; } }
        public FloatData Popular { get { return popular; } }
        public BuildState State { get { return state; } }

        public LibraryData(SchoolData school, string root, int ident)
            : base(school, root)
        {
            this.ident = ident;

            days = 0;
            level = 0;
            state = BuildState.Normal;

            // Books start at 0, with 0 and int.MaxValue as the other constructor arguments.
            books = new IntData(0, 0, int.MaxValue);

            // Popularity starts at 0.0, with 0.0 and 10000.0 as the other constructor arguments.
            popular = new FloatData(0.0f, 0.0f, 10000.0f);

            // Both wrappers feed the overloaded OnValueChange handlers, so a change raised by
            // either one persists the record without the caller calling Save.
            books.OnValueChange += OnValueChange;
            popular.OnValueChange += OnValueChange;
        }

        /*
         * 值判断
         */
        public int CondValue(Value4_IDType type)
        {
            // Popularity is read through its integer view Intv; any type not listed gives 0.
            switch (type)
            {
                case Value4_IDType.等级:
                    return level;
                case Value4_IDType.人气:
                    return popular.Intv;
                case Value4_IDType.藏书:
                    return books.Value;
            }
            return 0;
        }

        /*
         * 效果执行
         */
        public void AddEffect(Value4_IDType type, int operate, int value)
        {
            switch (type)
            {
                // For this type only the 升级 operation does anything, and only when CanUpgrade
                // approves it, so an effect-driven upgrade is charged exactly like a manual one;
                // value is ignored.
                case Value4_IDType.等级:
                    {
                        OperateType op = (OperateType)operate;
                        if (op == OperateType.升级 && CanUpgrade() == ConfigType.ErrorCode.正确)
                            Upgrade();
                        break;
                    }
                case Value4_IDType.人气:
                    {
                        switch ((OperateType)operate)
                        {
                            case OperateType.加: popular.Change(value); break;
                            case OperateType.减: popular.Change(-value); break;
                            case OperateType.等于: popular.Update(value); break;
                        }
                        break;
                    }
                case Value4_IDType.藏书:
                    {
                        // The 减 operation passes value negated, and 等于 replaces the value; any
                        // other operate code does nothing.
                        switch ((OperateType)operate)
                        {
                            case OperateType.加: books.Change(value); break;
                            case OperateType.减: books.Change(-value); break;
                            case OperateType.等于: books.Update(value); break;
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// Overwrites both state and countdown, then saves; the manager uses this to put a new
        /// library into its build phase.
        /// </summary>
        public void Change(BuildState state, int days)
        {
            this.days = days;
            this.state = state;

            Save();
        }

        public void Upgrade()
        {
            // The costs come from the row for the current level; the level itself rises only when
            // DayHandle finishes the countdown.
            LibraryLevel conf = ConfManager.Instance.LibraryLevels[ident][level];
            days = conf.next_days;
            state = BuildState.Upgrade;

            // Money is taken at the start, not at completion.
            root.Attr.Money.Change(-conf.next_cost);
            Save();
        }

        /// <summary>
        /// Checks run in a fixed order: the library must be idle, then its level row must have a
        /// next level, then money must suffice. A library that is building or upgrading is refused
        /// before config is read.
        /// </summary>
        public ConfigType.ErrorCode CanUpgrade()
        {
            if (state != BuildState.Normal)
                return ConfigType.ErrorCode.不能升级;

            LibraryLevel conf = ConfManager.Instance.LibraryLevels[ident][level];
            
            if (conf.next_level <= 0)
                return ConfigType.ErrorCode.已最高等级;

            if (!root.Attr.Money.Check(-conf.next_cost))
                return ConfigType.ErrorCode.货币不够;

            return ConfigType.ErrorCode.正确;
        }

        /// <summary>
        /// Returns popular_ratio from the first LibraryCalc1s band whose inclusive range [book_dw,
        /// book_up] holds the book count, or 0 if no band matches. For example, 150 books inside a
        /// 100..199 band yields that band's ratio.
        /// </summary>
        public int BookEffect()
        {
            int value = books.Value;
            foreach (var item in ConfManager.Instance.LibraryCalc1s)
                if (item.book_dw <= value && item.book_up >= value)
                    return item.popular_ratio;

            return 0;
        }

        /// <summary>
        /// Works like BookEffect over LibraryCalc2s and popularity, but falls back to 1.0 because
        /// the manager multiplies by this value.
        /// </summary>
        public float PopularEffect()
        {
            int value = popular.Intv;
            foreach (var item in ConfManager.Instance.LibraryCalc2s)
                if (item.popular_dw <= value && item.popular_up >= value)
                    return item.ratio;

            return 1.0f;
        }

        protected override void Create()
        {
            // A new record takes its starting level and stock from the item config; Save(true)
            // then writes it.
            LibraryItem conf = ConfManager.Instance.LibraryItems[ident];
            level = conf.init_level;
            books.Value = conf.init_books;

            Save(true);
        }

        protected override void DayHandle()
        {
            // Returns at once when no countdown is running, so idle libraries are not saved daily.
            if (days <= 0) return;

            days--;
            // With days at 3 the record saves on three days and levels up on the third. Build and
            // Upgrade both end in Normal with level + 1 but raise different school notifications;
            // the money warning fires whenever a countdown ends.
            if (days == 0)
            {
                switch (state)
                {
                    case BuildState.Build:
                        state = BuildState.Normal;
                        level++;
                        root.DoLibraryBuild(ident);
                        break;
                    case BuildState.Upgrade:
                        state = BuildState.Normal;
                        level++;
                        root.DoLibraryUpgrade(ident);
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

        private void OnValueChange(float old, float now)
        {
            Save();
        }

        public override void Reset()
        {
            days = 0;
            level = 0;
            books.Value = 0;
            popular.Value = 0.0f;
            state = BuildState.Normal;
        }

        protected override void Init(Hashtable table)
        {
            // The temporaries receive values for the wrapped and enum fields, which cannot be
            // passed by ref directly; a is reused for books and then for state.
            int a = 0;
            float b = 0.0f;

            DataParseTool.Parse(table, "ident", ref ident);
            DataParseTool.Parse(table, "days", ref days);
            DataParseTool.Parse(table, "level", ref level);
            DataParseTool.Parse(table, "books", ref a); books.Value = a;
            DataParseTool.Parse(table, "popular", ref b); popular.Value = b;
            DataParseTool.Parse(table, "state", ref a); state = (BuildState)a;
        }

        protected override Hashtable Pack()
        {
            // Keys match those read in Init; state is stored as its int value.
            return new Hashtable
            {
                { "ident", ident },
                { "days", days },
                { "level", level },
                { "books", books.Value },
                { "popular", popular.Value },
                { "state", (int)state },
            };
        }
    }
}
