/*
 * Runs the same three-step sequence as for roll_id 3, here for roll_id 2 with events
 * "EnrollMdPlan", "EnrollMdTest" and "EnrollMdAdm". The plan trigger records in Enroll whether
 * CollegeMgr.CanEnroll passes. The test and admission triggers act only while that flag is
 * nonzero, and the admission trigger also resets it and calls StudentAdm.
 */
using UnityEngine;
using SchoolMaster.Base;
using SchoolMaster.Data;
using SchoolMaster.Conf;

namespace SchoolMaster.Event
{
    public class EnrollMdPlanTrigger : BasicTrigger
    {
        public EnrollMdPlanTrigger(StageManager stage) : base(stage)
        {
        }

        protected override void OnWork()
        {
            int roll_id = 2;
            if (!_main_info.CollegeMgr.CanEnroll(roll_id))
            {
                _main_info.Enroll.Update(roll_id, 0);
                return;
            }
            _main_info.Enroll.Update(roll_id, 1);
            EventInfo evt = _event_mgr.AllocEvent();
            evt.name = "EnrollMdPlan";
            _event_mgr.AppendEvent(evt);
        }
    }

    public class EnrollMdTestTrigger : BasicTrigger
    {
        public EnrollMdTestTrigger(StageManager stage) : base(stage)
        {
        }

        protected override void OnWork()
        {
            // The test event can fire on several runs, since only the admission trigger resets the
            // flag.
            int roll_id = 2;
            if (_main_info.Enroll.Value(roll_id) == 0)
            {
                return;
            }
            EventInfo evt = _event_mgr.AllocEvent();
            evt.name = "EnrollMdTest";
            _event_mgr.AppendEvent(evt);
        }
    }

    public class EnrollMdAdmTrigger : BasicTrigger
    {
        public EnrollMdAdmTrigger(StageManager stage) : base(stage)
        {
        }

        protected override void OnWork()
        {
            int roll_id = 2;
            if (_main_info.Enroll.Value(roll_id) == 0)
            {
                return;
            }
            // Resetting before StudentAdm limits admission to once per successful plan.
            _main_info.Enroll.Update(roll_id, 0);
            _main_info.CollegeMgr.StudentAdm(roll_id);
            EventInfo evt = _event_mgr.AllocEvent();
            evt.name = "EnrollMdAdm";
            _event_mgr.AppendEvent(evt);
        }
    }
}
