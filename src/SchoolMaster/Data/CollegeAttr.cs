/*
 * Holds one college's persisted identity and counters: config ident, creation time, and level,
 * repute and impact as IntData values. A change to any counter triggers Save(false) through
 * OnValueChange. Create stamps the creation time from the school clock.
 */
using SchoolMaster.Base;
using System.Collections;

namespace SchoolMaster.Data
{
    public class CollegeAttr : StorageData
    {
        private int ident;                  //标识id
        private int birth;                  //创建时间

        private IntData level;              //等级
        private IntData repute;             //名声
        private IntData impact;             //声望

        public int Ident { get { return ident; } }
        public int Birth { get { return birth; } }

        public IntData Level { get { return level; } }
        public IntData Repute { get { return repute; } }
        public IntData Impact { get { return impact; } }

        /// <summary>
        /// Level starts at 1 and repute and impact at 0, the values Reset restores; repute alone
        /// gets int.MinValue as its second argument.
        /// </summary>
        public CollegeAttr(SchoolData school, string root, int ident) : base(school, root)
        {
            birth = 0;
            this.ident = ident;

            //数据归零
            level = new IntData(1, 1, int.MaxValue);
            repute = new IntData(0, int.MinValue, int.MaxValue);
            impact = new IntData(0, 0, int.MaxValue);
            //数据监听
            level.OnValueChange += OnValueChange;
            repute.OnValueChange += OnValueChange;
            impact.OnValueChange += OnValueChange;
        }

        protected override void Create()
        {
            birth = root.TimeMgr.CurrentTime;
            Save(true);
        }

        private void OnValueChange(int old, int now)
        {
            Save(false);
        }

        public override void Reset()
        {
            birth = 0;
            level.Value = 1;
            impact.Value = 0;
            repute.Value = 0;
        }

        protected override void Init(Hashtable table)
        {
            int tmp = 0;
            DataParseTool.Parse(table, "ident", ref ident);
            DataParseTool.Parse(table, "birth", ref birth);

            // tmp is reused for all three reads, and values go through Value rather than new
            // IntData objects, so the listeners stay attached.
            DataParseTool.Parse(table, "level", ref tmp); level.Value = tmp;
            DataParseTool.Parse(table, "impact", ref tmp); impact.Value = tmp;
            DataParseTool.Parse(table, "repute", ref tmp); repute.Value = tmp;
        }

        protected override Hashtable Pack()
        {
            Hashtable table = new Hashtable {
                { "ident", ident }, { "birth", birth },
                { "level", level.Value }, { "impact", impact.Value }, { "repute", repute.Value }
            };
            return table;
        }
    }
}
