/*
 * Accumulates elective progress points for one college day by day, and when the points reach a
 * randomly drawn limit it unlocks one random elective the college qualifies for. The points, the
 * current limit and the dictionary of unlocked elective ids with their unlock time are three
 * storage members under key plus "_point", "_limit" and "_info". DayHandle works out the daily
 * gain, scaled by a ratio chosen from the college's teacher count, and passes it to HandlePoint,
 * which either stores the new total or performs an unlock and carries the surplus over. Reset,
 * Init and Pack do nothing, so all persistence goes through those three members.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SchoolMaster.Base;
using SchoolMaster.Conf;


namespace SchoolMaster.Data
{
    /// <summary>
    /// 选科学生状态管理
    /// </summary>
    public class ElectivMgr : StorageData
    {
        // 总积分值
        public int Score
        {
            get
            {
                int score = 0;

                // Score sums each unlocked id as found in ElectivItem1s, while unlocks are drawn
                // from ElectivItem2s of this college.
                foreach (int id in info.Datas.Keys)
                {
                    var cfg = ConfManager.Instance.ElectivItem1s[id];
                    score += cfg.score;
                }

                return score;
            }
        }


        CollegeData colg;
        public CollegeData Colg { get { return colg; } }


        /// <summary>
        /// 选课数据
        /// ID->time
        /// </summary>
        StorageDict info;
        public StorageDict Info { get { return info; } }


        /// <summary>
        /// 进度
        /// </summary>
        StorageFloat point;
        StorageInt limit;
        public int Progress
        {
            // Percent toward the next unlock, truncated: 45.5 points against a limit of 70 give
            // 65.
            get { return (int)(point.Value * 100 / limit.Value); }
        }


        public ElectivMgr(SchoolData school, string root, CollegeData colg) :
            base(school, root)
        {
            this.colg = colg;
            info = new StorageDict(school, key + "_info");
            point = new StorageFloat(school, key + "_point");
            limit = new StorageInt(school, key + "_limit");
        }


        protected override void Load()
        {
            info.Init();
            point.Init();
            limit.Init();
        }


        protected override void Create()
        {
            var cfg = ConfManager.Instance.CollegeItems[colg.Attr.Ident];
            info.Init();
            point.Init(0f);
            // The first limit is drawn from the college config between elct_limit1 and elct_limit2
            // + 1, and points start at zero.
            limit.Init(CommonTool.Random(cfg.elct_limit1, cfg.elct_limit2 + 1));
        }


        protected override void DayHandle()
        {
            var cfg = ConfManager.Instance.CollegeItems[colg.Attr.Ident];

            // No points accrue on a day when the school's Teach attribute is zero or the college
            // building is not Normal.
            if (root.Attr.Teach != 0 && colg.Build.State == BuildState.Normal)
            {
                // The ratio is in ten-thousandths: elct_point 10 with a ratio of 2500 gives 12.5
                // points.
                float point = cfg.elct_point * (1 + CalcRatio() / 10000f);
                HandlePoint(point);
            }
        }


        void HandlePoint(float point)
        {
            float current = this.point.Value + point;

            // 未达到上限
            if (current < limit.Value)
            {
                this.point.Value = current;
            }
            // 达到上限
            else
            {
                // At or over the limit, candidates are this college's electives whose level_lmt
                // does not exceed the college level and that are not unlocked yet.
                int level = colg.Attr.Level.Value;
                var confMgr = ConfManager.Instance;
                var valids = new List<ElectivItem>();

                foreach (var conf in confMgr.ElectivItem2s[colg.Attr.Ident].Values)
                {
                    if (conf.level_lmt <= level &&
                        !info.Datas.ContainsKey(conf.id))
                    {
                        valids.Add(conf);
                    }
                }

                // With no candidates, nothing is written, so point keeps its old value and that
                // day's gain is dropped.
                if (valids.Count > 0)
                {
                    ElectivItem result = valids[CommonTool.Random(0, valids.Count)];
                    CollegeItem collegeCfg = confMgr.CollegeItems[colg.Attr.Ident];

                    info.Update(result.id, root.TimeMgr.CurrentTime);
                    root.DoElectivUnlock(result.id);

                    // The surplus carries over, and it must be taken before limit is redrawn
                    // because it uses the old limit: 72 points against 70 leave 2.
                    this.point.Value = current - limit.Value;
                    limit.Value = CommonTool.Random(collegeCfg.elct_limit1, collegeCfg.elct_limit2 + 1);
                }
            }
        }


        int CalcRatio()
        {
            var count = colg.TeacherMgr.GetCount();

            // The first ElectivCalc1s band whose inclusive count_dw to count_up range holds the
            // teacher count gives the ratio; with no match the ratio is 0.
            foreach (var itm in ConfManager.Instance.ElectivCalc1s)
            {
                if (itm.count_dw <= count &&
                    itm.count_up >= count)
                {
                    return itm.elct_ratio;
                }
            }

            return 0;
        }


        public override void Reset()
        {
            // do nothing
        }


        protected override void Init(Hashtable table)
        {
            // do nothing
        }


        protected override Hashtable Pack()
        {
            return null;
        }

    }
}
