/*
 * Base for a manager that keeps data objects keyed by integer id and inherits the root's time
 * hooks from ElementData. Reset empties the collection, and Init stays for subclasses to define.
 */
using System.Collections.Generic;

namespace SchoolMaster.Base {
    public abstract class ElementMgr<Root, T> : ElementData<Root>
        where Root : IRootManager where T : NotifyData {

        protected Dictionary<int, T> datas;
        public Dictionary<int, T> Datas {
            get {
                return datas; 
            }
        }
        public ElementMgr(Root root) : base(root) {
            datas = new Dictionary<int, T>();
        }
        public virtual T GetData(int id) {
            if (!datas.ContainsKey(id)) {
                // A missing id yields default(T), which is null for class types, so callers must
                // check the result.
                return default(T);
            }
            return datas[id];
        }

        public virtual void Remove(int id) {
            // Removing an id that is not present does nothing.
            datas.Remove(id);
        }

        public override void Reset() {
            datas.Clear();
        }
    }
}
