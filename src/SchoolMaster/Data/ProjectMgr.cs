/*
 * Keeps one college's projects in datas, keyed by project config id, and saves each one under this
 * manager's key plus that id. CanStart must pass before Start changes money, creates the
 * ProjectData and stores it. GetApply draws a random apply amount. GetNStart lists the projects
 * whose subject and project prerequisites are met. Load rebuilds entries only for configured ids
 * that have stored data, and Score and GetTchDatas read whatever datas holds.
 */
using System.Collections.Generic;
using SchoolMaster.Conf;
using SchoolMaster.Base;

namespace SchoolMaster.Data
{
    public class ProjectMgr : StorageMgrEx<ProjectData>
    {
        private CollegeData colg;

        /// <summary>
        /// Recomputed on every read: each project in the Over state adds the score of its
        /// configured level, and projects in any other state add nothing.
        /// </summary>
        public int Score
        {
            get
            {
                int score = 0;
                ConfManager cm = ConfManager.Instance;

                foreach (ProjectData data in datas.Values)
                {
                    if (data.State == ProjectState.Over)
                    {
                        score += cm.ProjectLevels[cm.ProjectItem1s[data.Ident].level].score;
                    }
                }
                return score;
            }
        }

        public CollegeData Colg { get { return colg; } }


        public ProjectMgr(SchoolData school, string root, CollegeData 
            colg) : base(school, root)
        {
            this.colg = colg;
        }

        public ConfigType.ErrorCode Start(int id, int master, long apply)
        {
            ConfigType.ErrorCode err = CanStart(id);
            if (err != ConfigType.ErrorCode.正确) { return err; }

            ConfManager cm = ConfManager.Instance;
            ProjectItem pi = cm.ProjectItem1s[id];
            // The storage key key + id is the same one Load probes, so a started project is found
            // again on the next load.
            ProjectData data = new ProjectData(root, key + id, colg, id);
            // The net money change is apply minus fund. For example, fund 1000 with apply 1200
            // adds 200, while apply 0 takes the full 1000. CanStart only checked that the fund
            // alone could be paid.
            root.Attr.Money.Change(apply - pi.fund);
            data.Start(master, apply, pi.fund);
            datas[id] = data;
            return err;
        }
        public ConfigType.ErrorCode CanStart(int id)
        {
            if (datas.ContainsKey(id)) { return ConfigType.ErrorCode.已经开始了; }

            ConfManager cm = ConfManager.Instance;
            if (!cm.ProjectItem1s.ContainsKey(id)) { return ConfigType.ErrorCode.没有该配置; }

            ProjectItem pi = cm.ProjectItem1s[id];
            if (!root.Attr.Money.Check(-pi.fund)) { return ConfigType.ErrorCode.货币不够; }
            return ConfigType.ErrorCode.正确;
        }
        public long GetApply(int id)
        {
            ConfManager cm = ConfManager.Instance;
            int level = root.Attr.Level.Value;
            if (!cm.ProjectApplys.ContainsKey(level)) { return 0; }

            ProjectItem pi = cm.ProjectItem1s[id];
            int cid = pi.level;
            if (!cm.ProjectApplys[level].ContainsKey(cid)) { return 0; }
            ProjectApply pa = cm.ProjectApplys[level][cid];
            // The fund is divided by 100 before the multiply, so a fund of 250 with a drawn rate
            // of 110 gives 2 * 110 = 220, and any fund below 100 gives 0. A school level or
            // project level missing from ProjectApplys also gives 0.
            return pi.fund / 100 * CommonTool.Random(pa.min_rate, pa.max_rate + 1);
        }
        public List<ProjectItem> GetNStart()
        {
            int id = colg.Attr.Ident;
            ConfManager cm = ConfManager.Instance;
            List<ProjectItem> list = new List<ProjectItem>();
            if (!cm.ProjectItem2s.ContainsKey(id)) { return list; }

            SubjectData sd;
            ProjectData sp;
            foreach (ProjectItem pi in cm.ProjectItem2s[id].Values)
            {
                // Any entry in datas, finished or not, hides the project, so a project is offered
                // only while it has never been started.
                if (datas.ContainsKey(pi.id)) { continue; }
                if (pi.need_subject > 0)
                {
                    sd = colg.SubjectMgr.GetData(pi.need_subject);
                    if (sd == null || sd.State != SubjectState.Opened) { continue; }
                }
                if (pi.need_project > 0)
                {
                    sp = GetData(pi.need_project);
                    if (sp == null || sp.State != ProjectState.Over) { continue; }
                }
                list.Add(pi);
            }
            return list;
        }

        /// <summary>
        /// Maps each master id to the unfinished project that master leads. Masters of 0 or less
        /// are skipped, and if two unfinished projects share a master, the one enumerated later
        /// wins.
        /// </summary>
        public Dictionary<int, ProjectData> GetTchDatas()
        {
            Dictionary<int, ProjectData> result = new Dictionary<int, ProjectData>();
            foreach (ProjectData data in datas.Values)
            {
                if (data.State != ProjectState.Over && data.Master > 0)
                {
                    result[data.Master] = data;
                }
            }
            return result;
        }

        protected override void Load()
        {
            int id = colg.Attr.Ident;
            ConfManager cm = ConfManager.Instance;
            if (!cm.ProjectItem2s.ContainsKey(id)) { return; }

            string skey;
            ProjectData sd;
            foreach (ProjectItem pi in cm.ProjectItem2s[id].Values)
            {
                skey = key + pi.id;
                if (!root.StorageMgr.Contain(skey)) { continue; }

                sd = new ProjectData(root, skey, colg, pi.id);
                datas[pi.id] = sd;
                sd.Init();
            }
        }
        /// <summary>
        /// Nothing is created up front: entries appear only through Start or Load.
        /// </summary>
        protected override void Create()
        {
        }
    }
}
