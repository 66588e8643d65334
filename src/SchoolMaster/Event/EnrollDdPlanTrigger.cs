/*
 * Three triggers share the Enroll flag for roll_id 3. The plan trigger sets the flag to 1 and
 * queues "EnrollDdPlan" only when CollegeMgr allows enrolling, and clears it otherwise. The test
 * trigger queues "EnrollDdTest" while the flag is set. The admission trigger clears it, runs
 * StudentAdm and queues "EnrollDdAdm". The plan trigger must run first in each cycle.
 */
using UnityEngine;
using SchoolMaster.Base;
using SchoolMaster.Data;
using SchoolMaster.Conf;

namespace SchoolMaster.Event
{
    public class EnrollDdPlanTrigger : BasicTrigger
    {
        public EnrollDdPlanTrigger(StageManager stage) : base(stage)
        {
        }

        protected override void OnWork()
        {
            int roll_id = 3;
            if (!_main_info.CollegeMgr.CanEnroll(roll_id))
            {
                // Clearing here keeps the later test and admission triggers silent for this cycle.
                _main_info.Enroll.Update(roll_id, 0);
                return;
            }
            _main_info.Enroll.Update(roll_id, 1);
            EventInfo evt = _event_mgr.AllocEvent();
            evt.name = "EnrollDdPlan";
            _event_mgr.AppendEvent(evt);
        }
    }

    public class EnrollDdTestTrigger : BasicTrigger
    {
        public EnrollDdTestTrigger(StageManager stage) : base(stage)
        {
        }

        protected override void OnWork()
        {
            int roll_id = 3;
            if (_main_info.Enroll.Value(roll_id) == 0)
            {
                return;
            }
            EventInfo evt = _event_mgr.AllocEvent();
            evt.name = "EnrollDdTest";
            _event_mgr.AppendEvent(evt);
        }
    }

    public class EnrollDdAdmTrigger : BasicTrigger
    {
        public EnrollDdAdmTrigger(StageManager stage) : base(stage)
        {
        }

        protected override void OnWork()
        {
            int roll_id = 3;
            if (_main_info.Enroll.Value(roll_id) == 0)
            {
                return;
            }
            // The flag is cleared before admitting, so a repeated run does nothing until the plan
            // trigger sets it again.
            _main_info.Enroll.Update(roll_id, 0);
            _main_info.CollegeMgr.StudentAdm(roll_id);
            EventInfo evt = _event_mgr.AllocEvent();
            evt.name = "EnrollDdAdm";
            _event_mgr.AppendEvent(evt);
        }
    }
}
