/*
 * Base for an event handler that holds at most one EventInfo at a time. Handle stores the event
 * and asks the subclass to start it, and the event stays held until Finish runs OnFinish and gives
 * it back through the manager's DelocEvent. If OnHandle refuses, the event is given back at once.
 */
namespace SchoolMaster.Base {
    public abstract class EventHandler<T> {
        protected T _main_info;
        protected EventInfo _event_info;
        protected IEventManager<T> _event_mgr;

        public EventHandler(IEventManager<T> manager, T main) {
            _main_info = main;
            _event_info = null;
            _event_mgr = manager;
        }

        public void Init() {
            OnInit();
        }

        public void Reset() {
            OnReset();
        }

        public bool Handle(EventInfo info) {
            // A null event changes no state and reports failure.
            if (info == null) {
                return false;
            }
            _event_info = info;
            if (!OnHandle()) {
                _event_mgr.DelocEvent(_event_info);
                _event_info = null;
                return false;
            }
            return true;
        }

        public virtual void Finish() {
            // Calling Finish with no held event, or a second time after the first, does nothing.
            if (_event_info == null) {
                return;
            }
            OnFinish();
            _event_mgr.DelocEvent(_event_info);
            _event_info = null;
        }

        protected abstract bool OnHandle();
        protected abstract void OnFinish();
        protected virtual void OnInit() { }
        protected virtual void OnReset() { } 
    }
}
