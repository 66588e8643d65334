/*
 * Tracks patents of one level for a college: how many are held, how many have been applied, and
 * the total income they earned. ProjectData's awards add to count through Append. Profit records
 * applied patents and income, and pays that income into the school's money. Each change saves the
 * record immediately.
 */
using System.Collections;
using SchoolMaster.Base;
using SchoolMaster.Conf;

namespace SchoolMaster.Data
{
	public class PatentData : StorageData
	{
        private int level;
        private int count;
        /// <summary>
        /// Running total of patents applied through Profit; nothing here caps it by count.
        /// </summary>
        private int apply;
        private long money;

        public int Level { get { return level; } }
        public int Count { get { return count; } }
        public int Apply { get { return apply; } }
        public long Money { get { return money; } }

        public PatentData(SchoolData school, string root, int level) : base(school, root)
        {
            count = 0;
            apply = 0;
            money = 0L;

            this.level = level;
        }

        public void Append(int count)
        {
            this.count += count;

            Save();
        }

        /// <summary>
        /// The income goes straight into the school's money as well as into the running total.
        /// </summary>
        public void Profit(int count, long money)
        {
            apply += count;
            this.money += money;

            root.Attr.Money.Change(money);

            Save();
        }

        public override void Reset()
        {
            count = 0;
            apply = 0;
            money = 0L;
        }

        /// <summary>
        /// Level is read back as well, replacing the value given to the constructor.
        /// </summary>
        protected override void Init(Hashtable table)
        {
            DataParseTool.Parse(table, "level", ref level);
            DataParseTool.Parse(table, "count", ref count);
            DataParseTool.Parse(table, "apply", ref apply);
            DataParseTool.Parse(table, "money", ref money);
        }

        protected override Hashtable Pack()
        {
            return new Hashtable
            {
                { "level", level },
                { "count", count },
                { "apply", apply },
                { "money", money },
            };
        }
    }
}
