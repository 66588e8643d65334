/*
 * Persists one float under a key. Each assignment to Value writes straight to storage, Init(float)
 * does the first write with the create flag, Init() reads the stored value, and Reset changes only
 * the in-memory copy.
 */
namespace SchoolMaster.Data
{
    public class StorageFloat : Base.ElementData<SchoolData>
    {
        protected string key;
        protected float value;

        public float Value
        {
            get { return value; }
            set
            {
                this.value = value;
                root.StorageMgr.SaveFloat(key, this.value, false);
            }
        }

        public StorageFloat(SchoolData school, string key) : base(school)
        {
            this.key = key;
            value = 0.0f;
        }

        public void Init(float value)
        {
            this.value = value;
            root.StorageMgr.SaveFloat(key, this.value, true);
        }

        public override void Init()
        {
            // Reads storage only; nothing is written here.
            value = root.StorageMgr.LoadFloat(key);
        }

        public override void Reset()
        {
            value = 0.0f;
        }
    }
}
