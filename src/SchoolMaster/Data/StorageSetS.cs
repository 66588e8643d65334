/*
 * Keeps a set of strings mirrored to one stored array under a key, saving through DataCodeTool
 * after each change. It follows the same create-flag and loading rules as the integer set.
 */
using System.Collections.Generic;

namespace SchoolMaster.Data
{
    public class StorageSetS : Base.ElementData<SchoolData>
    {
        protected string key;
        protected HashSet<string> datas;

        public HashSet<string> Datas { get { return datas; } }

        public StorageSetS(SchoolData school, string key) : base(school)
        {
            this.key = key;
            datas = new HashSet<string>();
        }

        /// <summary>
        /// Here key is the string being looked up, and it shadows the storage key field that Save
        /// still reads.
        /// </summary>
        public bool Exist(string key)
        {
            return datas.Contains(key);
        }

        public void Append(string key)
        {
            // Saves even when the string was already held.
            datas.Add(key);
            Save(false);
        }

        public void Remove(string key)
        {
            // An absent string returns without saving.
            if (!datas.Contains(key)) return;
            datas.Remove(key);
            Save(false);
        }

        public void Reset(HashSet<string> set)
        {
            datas.Clear();
            // The loop variable key also shadows the field, and set must be non-null.
            foreach (var key in set) datas.Add(key);
            Save(false);
        }

        public void Clear()
        {
            datas.Clear();
            Save(false);
        }

        public void Init(HashSet<string> set)
        {
            if (set == null) return;
            // Merges with the current contents and writes with the create flag; a null set writes
            // nothing.
            foreach (var key in set) datas.Add(key);
            Save(true);
        }

        public override void Init()
        {
            // Decoding adds to the current contents without clearing them.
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
