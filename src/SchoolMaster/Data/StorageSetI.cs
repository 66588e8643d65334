/*
 * Keeps a set of integers mirrored to one stored array under a key, encoding it through
 * DataCodeTool on every save. Each mutating method saves right after changing the set. Init(set)
 * writes the first array with the create flag, and Init() decodes the stored array back in.
 */
using System.Collections.Generic;

namespace SchoolMaster.Data
{
    public class StorageSetI : Base.ElementData<SchoolData>
    {
        protected string key;
        protected HashSet<int> datas;

        /// <summary>
        /// Changes made directly through this live set are not saved until another method saves.
        /// </summary>
        public HashSet<int> Datas { get { return datas; } }

        public StorageSetI(SchoolData school, string key) : base(school)
        {
            this.key = key;
            datas = new HashSet<int>();
        }

        public bool Exist(int id)
        {
            return datas.Contains(id);
        }

        public void Append(int id)
        {
            // Saves even when the id was already present.
            datas.Add(id);
            Save(false);
        }

        public void Remove(int id)
        {
            // An absent id returns without saving.
            if (!datas.Contains(id)) return;
            datas.Remove(id);
            Save(false);
        }

        public void Reset(HashSet<int> set)
        {
            datas.Clear();
            // The set argument must be non-null here; only Init(set) tolerates null.
            foreach (var key in set) datas.Add(key);
            Save(false);
        }

        public void Clear()
        {
            datas.Clear();
            Save(false);
        }

        public void Init(HashSet<int> set)
        {
            if (set == null) return;
            // Adds to the current contents without clearing them first.
            foreach (var key in set) datas.Add(key);
            Save(true);
        }

        public override void Init()
        {
            // Decodes into the existing set without clearing it first.
            DataCodeTool.Decode(root.StorageMgr.LoadArray(key), datas);
        }

        public override void Reset()
        {
            datas.Clear();
        }

        protected virtual void Save(bool create)
        {
            root.StorageMgr.SaveArray(key, DataCodeTool.Encode(datas), create);
        }
    }
}
