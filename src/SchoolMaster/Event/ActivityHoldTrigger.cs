/*
 * On each run, scans the activity table for items GovernMgr allows whose hold_month and hold_day
 * match today. A matching item missing from GovernMgr.Activity.Datas gets ActivityEffc with -1.
 * The first matching item that is present is queued as an "ActivityHold" event carrying its id.
 */
using UnityEngine;
using SchoolMaster.Base;
using SchoolMaster.Data;
using SchoolMaster.Conf;

namespace SchoolMaster.Event
{
    public class ActivityHoldTrigger : BasicTrigger
    {
        public ActivityHoldTrigger(StageManager stage) : base(stage)
        {
        }

        protected override void OnWork()
        {
            ActivityItem hold_item = null;
            ConfManager conf_mgr = ConfManager.Instance;
            int month = _main_info.TimeMgr.CurrentMonth;
            int day = _main_info.TimeMgr.CurrentDay;
            GovernMgr gover_mgr = _main_info.GovernMgr;
            foreach (ActivityItem item in conf_mgr.ActivityItems.Values)
            {
                if (gover_mgr.CanHold(item) && month == item.hold_month && day == item.hold_day)
                {
                    // The loop stops at the first present item, so later items matching the same
                    // date are neither queued nor passed to ActivityEffc.
                    if (!gover_mgr.Activity.Datas.Contains(item.id))
                    {
                        _main_info.GovernMgr.ActivityEffc(item, -1);
                    }
                    else
                    {
                        hold_item = item;
                        break;
                    }
                }
            }
            if (hold_item == null)
            {
                return;
            }
            EventInfo evt = _event_mgr.AllocEvent();
            evt.args["id"] = hold_item.id;
            evt.name = "ActivityHold";
            _event_mgr.AppendEvent(evt);
        }
    }
}
