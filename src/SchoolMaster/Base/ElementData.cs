/*
 * Base for game data owned by a root manager. The constructor hooks the root's day, month and year
 * change events to virtual handlers that subclasses override, while Init and Reset are left for
 * subclasses to define.
 */
namespace SchoolMaster.Base {
    public abstract class ElementData<T> : NotifyData where T : IRootManager {
        protected T root;

        public abstract void Init();
        public abstract void Reset();

        public T Root {
            get {
                return root;
            }
        }

        public ElementData(T root) {
            this.root = root;
            // root and its TimeMgr must be non-null here, because subscription happens during
            // construction.
            root.TimeMgr.OnDayChange += DayHandle;
            root.TimeMgr.OnMonthChange += MonthHandle;
            root.TimeMgr.OnYearChange += YearHandle;
        }

        protected virtual void DayHandle() {}
        protected virtual void MonthHandle() {}
        protected virtual void YearHandle() {}
    }
}
