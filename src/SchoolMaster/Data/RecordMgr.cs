/*
 * Wraps a single StorageDict stored under this manager's key plus "_thi", and initializes it
 * whether the data is loaded or newly created. The manager packs no table of its own, and its
 * Reset does nothing.
 */
using System.Collections;

namespace SchoolMaster.Data
{
    public class RecordMgr : StorageData
    {
        private StorageDict thing;

        public StorageDict Thing { get { return thing; } }

        public RecordMgr(SchoolData school, string root) : base(school, root)
        {
            thing = new StorageDict(school, key + "_thi");
        }

        protected override void Load()
        {
            thing.Init();
        }
        protected override void Create()
        {
            thing.Init();
        }

        public override void Reset()
        {
        }
        protected override void Init(Hashtable table)
        {
        }
        protected override Hashtable Pack()
        {
            return null;
        }
    }
}
