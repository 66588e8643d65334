/*
 * Base class for records stored as a Hashtable under one key. Init loads the table into fields
 * when the key exists and calls Create otherwise. Subclasses supply Init(Hashtable) and Pack to
 * convert between fields and the table.
 */
using UnityEngine;
using System.Collections;

namespace SchoolMaster.Data
{
    public abstract class StorageData : Base.ElementData<SchoolData>
    {
        protected string key;

        public StorageData(SchoolData school, string key) : base(school)
        {
            this.key = key;
        }
        
        public override void Init()
        {
            // Reset runs first, so the fields start from defaults before loading or creating.
            Reset();
            if (root.StorageMgr.Contain(key)) Load();
            else Create();
        }

        public virtual void Delete()
        {
            root.StorageMgr.Delete(key);
        }

        protected virtual void Load()
        {
            var table = root.StorageMgr.LoadTable(key);
            // A missing table leaves the Reset defaults in place.
            if (table == null) return;
            Init(table);
        }

        protected virtual void Save(bool create = false)
        {
            var table = Pack();
            // A null result from Pack skips the write.
            if (table == null) return;
            root.StorageMgr.SaveTable(key, table, create);
        }

        protected virtual void Create()
        {
            Save(true);
        }

        protected abstract void Init(Hashtable table);
        protected abstract Hashtable Pack();
    }
}
