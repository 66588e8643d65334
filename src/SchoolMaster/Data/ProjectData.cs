/*
 * Tracks one research project of a college. It stores who leads it, the points earned, the money
 * reserved for it, and whether it is running, paused or over. Start sets up a project, and each
 * day DayHandle asks the lead teacher for points, adds bonuses from skill and college buildings,
 * and calls AddPoint. AddPoint takes cost out of the reserve, finishes the project when the points
 * reach the target, or pauses it when the reserve runs out. Conti resumes a paused project after
 * it tops up the reserve with NeedMoney from school money.
 */
using System.Collections;
using UnityEngine;
using SchoolMaster.Base;
using SchoolMaster.Conf;

namespace SchoolMaster.Data
{
	public class ProjectData : StorageData
	{
        private CollegeData colg;
        private int ident;
        /// <summary>
        /// A value above zero marks the project as applied; Pause refunds the reserve only when
        /// this is zero.
        /// </summary>
        private long apply;
        /// <summary>
        /// The lead teacher's id, with -1 meaning none; DayHandle does nothing when no teacher
        /// matches.
        /// </summary>
        private int master;
        private float point;
        /// <summary>
        /// Money reserved for the project, spent as points accrue; any leftover is returned to
        /// school money at completion or on a refunding pause.
        /// </summary>
        private long rest;
        private int otime;
        private ProjectState state;

        public CollegeData Colg { get { return colg; } }
        public int Ident { get { return ident; } }
        public long Apply { get { return apply; } }
        public int Master { get { return master; } }
        public float Point { get { return point; } }
        public long Rest { get { return rest; } }
        public int Otime { get { return otime; } }
        public ProjectState State { get { return state; } }
        /// <summary>
        /// Percentage of the configured target; for example, 30 of 120 points reads as 25.
        /// </summary>
        public float Progress { get { return point * 100.0f / ConfManager.Instance.ProjectItem1s[ident].point; } }
        public TeacherNpc MasterNpc { get { return colg.TeacherMgr.Npcs.GetData(master); } }

        public ProjectData(SchoolData school, string root, CollegeData colg, int ident) : base(school, root)
        {
            this.colg = colg;
            this.ident = ident;
            
            apply = 0;
            master = -1;
            point = 0.0f;
            rest = 0L;
            otime = 0;
            state = ProjectState.Going;
        }

        /// <summary>
        /// The reserve is set here without touching school money.
        /// </summary>
        public void Start(int master, long apply, long money)
        {
            this.apply = apply;
            this.master = master;
            rest = money;

            state = ProjectState.Going;
            Save();
        }

        public ConfigType.ErrorCode Conti(int master)
        {
            ConfigType.ErrorCode result = CanConti();
            if (result != ConfigType.ErrorCode.正确)
                return result;

            // The shortfall is charged to school money and added to the reserve, so after resuming
            // the reserve covers the remaining points.
            long sub = NeedMoney();

            this.master = master;
            rest += sub;
            state = ProjectState.Going;
            
            root.Attr.Money.Change(-sub);
            Save();
            return result;
        }

        public void Pause(ProjectPause reason)
        {
            // Applied projects keep their reserve while paused.
            if (apply == 0)
            {
                root.Attr.Money.Change(rest);
                rest = 0;
            }

            master = -1;
            state = ProjectState.Pause;

            Save();

            // An Active pause skips the notification.
            if(reason != ProjectPause.Active)
                root.DoProjectPause(ident, reason);
        }

        public bool IsApply()
        {
            return apply > 0L;
        }

        /*
         * 资金需求
         */
        public long NeedMoney()
        {
            ProjectItem conf = ConfManager.Instance.ProjectItem1s[ident];
            // Money still needed is rate times remaining points, rounded up, less what is
            // reserved; never negative. Rate 2 with 10 points left and 15 reserved gives 5.
            long result = Mathf.CeilToInt(conf.rate * (conf.point - point)) - rest;

            return result < 0 ? 0 : result;
        }

        /*
         * 加点
         */
        public void AddPoint(int point, float rate = 0.0f)
        {
            ProjectItem conf = ConfManager.Instance.ProjectItem1s[ident];
            // Base points are charged at rate, and points past the target are not charged. With 10
            // points left, 20 earned and rate 1.5, the charge is ceil(15) = 15. Bonus points from
            // the rate argument cost nothing.
            if (conf.point - this.point < point)
                rest -= Mathf.CeilToInt((conf.point - this.point) * conf.rate);
            else
                rest -= point * conf.rate;

            // The rate argument is a percentage bonus: 10 base points at rate 20 add 12.
            this.point += point + point * rate / 100.0f;
            // On completion the awards are granted and the leftover reserve is refunded. Points
            // are capped at the target, the finish time is stamped, and the school is notified, in
            // that order.
            if (this.point >= conf.point)
            {
                AwardHandle(conf);

                root.Attr.Money.Change(rest);
                rest = 0L;

                this.point = conf.point;
                state = ProjectState.Over;
                otime = root.TimeMgr.CurrentTime;
                root.DoProjectOver(ident);

                Save();
            }
            else
            {
                // An empty reserve pauses the project with NoMoney; Pause saves the record, so
                // only the other branch saves here.
                if(rest <= 0)
                {
                    rest = 0L;
                    Pause(ProjectPause.NoMoney);
                }
                else
                    Save();
            }
        }
        /*
         * 执行继续
         */
        public ConfigType.ErrorCode CanConti()
        {
            // Only a paused project can resume, and the school must be able to cover NeedMoney.
            if (state != ProjectState.Pause)
                return ConfigType.ErrorCode.不能继续;

            long sub = NeedMoney();
            if (!root.Attr.Money.Check(-sub))
                return ConfigType.ErrorCode.货币不够;

            return ConfigType.ErrorCode.正确;
        }

        protected override void DayHandle()
        {
            // Paused or finished projects and projects without a resolvable teacher gain nothing.
            if (state != ProjectState.Going)
                return;

            TeacherNpc npc = colg.TeacherMgr.Npcs.GetData(master);
            if (npc == null)
                return;

            int rate = 0;
            ConfManager mgr = ConfManager.Instance;
            ProjectItem item = mgr.ProjectItem1s[ident];
            // The percentage bonus adds the teacher skill's project_rate and the project_rate of
            // each college building whose project_kind matches this project's kind.
            if (mgr.TeacherSkill1s.ContainsKey(npc.Skill))
            {
                TeacherSkill skill = mgr.TeacherSkill1s[npc.Skill];
                if (skill.project_kind == item.kind)
                    rate += skill.project_rate;
            }


            foreach(var it in colg.CbuildMgr.Datas.Values)
            {
                if(mgr.CbuildLevels[it.Ident].ContainsKey(it.Level))
                {
                    CbuildLevel level = mgr.CbuildLevels[it.Ident][it.Level];
                    if(level.project_kind == item.kind)
                        rate += level.project_rate;
                }
            }

            AddPoint(npc.Point, rate);
        }

        private void AwardHandle(ProjectItem conf)
        {
            foreach (var it in conf.award)
            {
                // Each award key packs a category in its hundreds and an id below 100, so key 203
                // means category 2 with id 3; the value is the amount to append.
                switch ((ProjectAward)(it.Key / 100))
                {
                    case ProjectAward.文章:
                        colg.Article.Append(it.Key % 100, it.Value);
                        break;
                    case ProjectAward.专利:
                        // The patent id is passed to GetData, which relies on PatentMgr having a
                        // record for every configured level.
                        colg.PatentMgr.GetData(it.Key % 100).Append(it.Value);
                        break;
                }
            }
        }

        public override void Reset()
        {
            apply = 0L;
            master = -1;
            point = 0.0f;
            rest = 0L;
            otime = 0;
            state = ProjectState.Going;
        }

        protected override void Init(Hashtable table)
        {
            // The temporary carries the enum state, which is stored as an int.
            int a = 0;
            DataParseTool.Parse(table, "ident", ref ident);
            DataParseTool.Parse(table, "apply", ref apply);
            DataParseTool.Parse(table, "master", ref master);
            DataParseTool.Parse(table, "point", ref point);
            DataParseTool.Parse(table, "rest", ref rest);
            DataParseTool.Parse(table, "otime", ref otime);
            DataParseTool.Parse(table, "state", ref a); state = (ProjectState)a;
        }

        protected override Hashtable Pack()
        {
            return new Hashtable
            {
                { "ident", ident },
                { "apply", apply },
                { "master", master },
                { "point", point },
                { "rest", rest },
                { "otime", otime },
                { "state", (int)state },
            };
        }
    }
}
