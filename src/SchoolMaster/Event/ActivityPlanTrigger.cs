/*
 * Queues an "ActivityPlan" event every time OnWork runs; it checks no date or game state itself.
 */
using UnityEngine;
using SchoolMaster.Base;
using SchoolMaster.Data;
using SchoolMaster.Conf;

namespace SchoolMaster.Event
{
    public class ActivityPlanTrigger : BasicTrigger
    {
        public ActivityPlanTrigger(StageManager stage) : base(stage)
        {
        }

        protected override void OnWork()
        {
            EventInfo evt = _event_mgr.AllocEvent();
            evt.name = "ActivityPlan";
            _event_mgr.AppendEvent(evt);
        }
    }
}
