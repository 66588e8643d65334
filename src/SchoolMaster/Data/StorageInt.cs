/*
 * Persists one integer under a key. Setting Value saves at once without the create flag, Init(int)
 * writes the first value with it, Init() loads the stored value, and Reset clears only memory.
 */
namespace SchoolMaster.Data
{
    public class StorageInt : Base.ElementData<SchoolData>
    {
        protected string key;
        protected int value;

        public int Value
        {
            get { return value; }
            set
            {
                this.value = value;
                root.StorageMgr.SaveInt(key, this.value, false);
            }
        }

        public StorageInt(SchoolData school, string key) : base(school)
        {
            this.key = key;
            value = 0;
        }

        public void Init(int value)
        {
            this.value = value;
            root.StorageMgr.SaveInt(key, this.value, true);
        }

        public override void Init()
        {
            value = root.StorageMgr.LoadInt(key);
        }

        public override void Reset()
        {
            // Not saved; the stored value stays until Value is next set.
            value = 0;
        }
    }
}
