/*
 * Base for an event trigger whose Init, Work and Reset forward to subclass hooks. Also holds
 * EventInfo, a named event with a Hashtable of arguments that can be read from a Hashtable and
 * packed back into one.
 */
using ConfigData;
using System.Collections;

namespace SchoolMaster.Base {
    public abstract class EventTrigger<T> {
        protected T _main_info;
        protected IEventManager<T> _event_mgr;

        public EventTrigger(IEventManager<T> manager, T main) {
            _main_info = main;
            _event_mgr = manager;
        }

        public void Init() {
            OnInit();
        }

        public void Work() {
            OnWork();
        }

        public void Reset() {
            OnReset();
        }

        protected abstract void OnWork();
        protected virtual void OnInit() { }
        protected virtual void OnReset() { } 
    }

    public class EventInfo {
        public string name;
        public Hashtable args;

        public EventInfo() {
            name = string.Empty;
            args = new Hashtable();
        }

        /// <summary>
        /// Only the arguments are cleared; name keeps its value.
        /// </summary>
        public void Reset() {
            args.Clear();
        }

        public void Init(Hashtable table) {
            if (table == null) {
                return;
            }
            DataParseTool.Parse(table, "name", ref name);
            if (table.ContainsKey("args")) {
                // The as cast leaves args null when the entry is not a Hashtable. When the key is
                // missing, the current table is kept.
                args = table["args"] as Hashtable;
            }
        }

        public Hashtable Pack() { 
            // The packed table holds the same args object, not a copy, so later edits to args show
            // up in it.
            return new Hashtable { 
                {"name",name},
                {"args",args}
            };
        }
    }

}
