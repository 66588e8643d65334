/*
 * Each run registers students through CollegeMgr.StudentReg and then queues an "EnrollReport"
 * event, so the report follows the registration; no condition is checked.
 */
using UnityEngine;
using SchoolMaster.Base;
using SchoolMaster.Data;
using SchoolMaster.Conf;

namespace SchoolMaster.Event
{
    public class EnrollReportTrigger : BasicTrigger
    {
        public EnrollReportTrigger(StageManager stage) : base(stage)
        {
        }

        protected override void OnWork()
        {
            _main_info.CollegeMgr.StudentReg();
            EventInfo evt = _event_mgr.AllocEvent();
            evt.name = "EnrollReport";
            _event_mgr.AppendEvent(evt);
        }
    }
}
