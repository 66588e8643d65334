/*
 * Queues a "MonthSettle" event only once TimeMgr.CurrentTime has passed the "GameStartTime"
 * constant; at or before that time nothing happens.
 */
using UnityEngine;
using SchoolMaster.Base;
using SchoolMaster.Data;
using SchoolMaster.Conf;

namespace SchoolMaster.Event
{
    public class MonthSettleTrigger : BasicTrigger
    {
        public MonthSettleTrigger(StageManager stage) : base(stage)
        {
        }

        protected override void OnWork()
        {
            ConfManager conf_mgr = ConfManager.Instance;
            if (conf_mgr.GetConstInt("GameStartTime") >= _main_info.TimeMgr.CurrentTime)
            {
                return;
            }
            EventInfo evt = _event_mgr.AllocEvent();
            evt.name = "MonthSettle";
            _event_mgr.AppendEvent(evt);
        }
    }
}
