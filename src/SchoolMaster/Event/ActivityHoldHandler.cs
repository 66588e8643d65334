/*
 * Shows the outcome popup when a planned activity reaches its date. OnHandle asks
 * GovernMgr.ActivityHold whether the activity configured under args["id"] can be held, then builds
 * a popup whose text depends on that result and on the activity kind. For ActivityType.校庆 it also
 * computes a donation with GenerateDonate from the counted students' Feel and Qualt, adds it to
 * school money, and reports it with the year and cost. Every popup it shows puts Finish on its
 * single button, so the event ends when the player confirms.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using SchoolMaster.Base;
using SchoolMaster.Conf;
using SchoolMaster.Data;

namespace SchoolMaster.Event
{
    public class ActivityHoldHandler : BasicHandler
    {
        public ActivityHoldHandler(StageManager stage) : base(stage)
        {
        }

        protected override void OnInit()
        {
            //加载表单数据
            _form_info = ConfManager.Instance.FormInfos["ActivityHold"];
        }

        protected override bool OnHandle()
        {
            ConfManager conf_mgr = ConfManager.Instance;
            // args["id"] is stored by ActivityHoldTrigger as an int; parsing its ToString accepts
            // a boxed int or a numeric string.
            int identify = int.Parse(_event_info.args["id"].ToString());
            ActivityItem item_conf = conf_mgr.ActivityItems[identify];
            bool result = _main_info.GovernMgr.ActivityHold(item_conf);
            base.OnHandle();
            if (result)
            {
                // The cost table is indexed first by the current school level, then by activity
                // id; GenerateDonate reads the same entry again.
                ActivityCost cost_conf = conf_mgr.ActivityCosts[_main_info.Attr.Level.Value][identify];
                ActivityType type = (ActivityType)item_conf.kind;
                switch (type)
                {
                    case ActivityType.校庆:
                        // The donation is added to money before the popup is built, so the text
                        // reports an amount already applied.
                        long donate = GenerateDonate(item_conf);
                        _main_info.Attr.Money.Change(donate);
                        int year = _main_info.TimeMgr.CurrentYear;
                        _popup_ctrl.StartShow().SetTitle(_form_info.title).SetContent(string.Format(
                            LanguageTool.Get(item_conf.hold_desc), year, DescribeTool.ValueAddUnit(cost_conf.cost), DescribeTool.ValueAddUnit(donate)))
                        .AddButton(_form_info.first, Finish).FinishShow();
                        break;
                    case ActivityType.普通:
                        // Syear and Syear+1 fill the first two placeholders of hold_desc, while 校庆
                        // descriptions take the calendar year, cost and donation, so the two
                        // kinds' texts need different placeholder layouts.
                        int syear = _main_info.Syear;
                        _popup_ctrl.StartShow().SetTitle(_form_info.title).SetContent(string.Format(
                            LanguageTool.Get(item_conf.hold_desc), syear, syear + 1, DescribeTool.ValueAddUnit(cost_conf.cost)))
                        .AddButton(_form_info.first, Finish).FinishShow();
                        break;
                }
            }
            else
            {
                // nhold_desc is passed through LanguageTool.Get, like hold_desc.
                _popup_ctrl.StartShow().SetTitle(_form_info.title).SetContent(
                    LanguageTool.Get(item_conf.nhold_desc))
                .AddButton(_form_info.first, Finish).FinishShow();
            }
            return true;
        }

        private long GenerateDonate(ActivityItem item_conf)
        {
            // Sums Qualt × band ratio over students, maps the truncated total to a donation ratio,
            // and multiplies the activity cost by it. Example: students with Qualt 50 (band ratio
            // 1.0) and 30 (ratio 0.5) give 65; if the band covering 65 has donate_ratio 2 and the
            // cost is 10000, the donation is 20000.
            float total_qualt = 0;
            float qualt_ratio;
            ConfManager conf_mgr = ConfManager.Instance;
            foreach (CollegeData data in _main_info.CollegeMgr.Datas.Values)
            {
                foreach (int level in conf_mgr.StudentKinds.Keys)
                {
                    // Only student levels listed in StudentKinds are visited, and a college with
                    // no students at a level is skipped.
                    if(data.StudentMgr.Datas.ContainsKey(level))
                    {
                        foreach (StudentData stu in data.StudentMgr.Datas[level].Values)
                        {
                            // Students with Depart of zero or less add nothing to the total.
                            if (stu.Depart <= 0)
                            {
                                continue;
                            }
                            qualt_ratio = 0;
                            // The first band whose inclusive [feel_dw, feel_up] range contains
                            // Feel wins; with no match the ratio stays 0.
                            foreach (ActivityCalc1 calc_conf in conf_mgr.ActivityCalc1s)
                            {
                                if (stu.Attr.Feel >= calc_conf.feel_dw && stu.Attr.Feel <= calc_conf.feel_up)
                                {
                                    qualt_ratio = calc_conf.qualt_ratio;
                                    break;
                                }
                            }
                            total_qualt += (float)stu.Attr.Qualt * qualt_ratio;
                        }
                    }
                }
            }
            // The reset means a total outside every ActivityCalc2 band yields a donation of 0.
            qualt_ratio = 0;
            // The cast truncates, e.g. 65.9 becomes 65, before the band lookup.
            int qualt = (int)total_qualt;
            foreach (ActivityCalc2 calc_conf in conf_mgr.ActivityCalc2s)
            {
                if (qualt >= calc_conf.qualt_dw && qualt <= calc_conf.qualt_up)
                {
                    qualt_ratio = calc_conf.donate_ratio;
                    break;
                }
            }
            int year = _main_info.TimeMgr.CurrentYear;
            long donate = (long)(conf_mgr.ActivityCosts[_main_info.Attr.Level.Value][item_conf.id].cost * qualt_ratio);
            // A year divisible by 100 doubles the donation; one divisible by 1000 passes both
            // checks and ends at four times the base.
            if (year % 100 == 0)
            {
                donate *= 2;
            }
            if (year % 1000 == 0)
            {
                donate *= 2;
            }
            return donate;
        }
    }
}
