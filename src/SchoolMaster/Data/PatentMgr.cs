/*
 * Keeps one patent record per PatentLevel config row for a college, keyed by level. Score
 * multiplies each level's score by the number of patents held.
 */
using SchoolMaster.Conf;

namespace SchoolMaster.Data
{
	public class PatentMgr : StorageMgrEx<PatentData>
	{
        private CollegeData colg;

        public int Score
        {
            get
            {
                int result = 0;
                ConfManager mgr = ConfManager.Instance;
                foreach (PatentData it in datas.Values)
                {
                    // For example, 3 patents at a level whose score is 20 contribute 60.
                    result += mgr.PatentLevels[it.Level].score * it.Count;
                }
                return result;
            }
        }

        public CollegeData Colg { get { return colg; } }

        public PatentMgr(SchoolData school, string root, CollegeData colg) : base(school, root)
        {
            this.colg = colg;
        }

        protected override void Load()
        {
            // Load and Create both build a record for every configured level, whether or not one
            // was stored, so GetData works for any configured level.
            PatentData data;
            foreach (PatentLevel it in ConfManager.Instance.PatentLevels.Values)
            {
                data = new PatentData(root, key + it.level, it.level);
                datas[it.level] = data;
                data.Init();
            }
        }

        protected override void Create()
        {
            PatentData data;
            foreach (PatentLevel it in ConfManager.Instance.PatentLevels.Values)
            {
                data = new PatentData(root, key + it.level, it.level);
                datas[it.level] = data;
                data.Init();
            }
        }
	}
}
