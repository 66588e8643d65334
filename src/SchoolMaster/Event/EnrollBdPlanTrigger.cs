/*
 * Sets the type 1 enrollment flag on every run: 0 when CollegeMgr refuses enrollment, 1 otherwise.
 * Only in the second case does it queue EnrollBdPlan. EnrollBdPubTrigger and EnrollBdAdmTrigger
 * act only while the flag is non-zero.
 */
using SchoolMaster.Base;
using SchoolMaster.Conf;
using SchoolMaster.Data;

namespace SchoolMaster.Event
{
    public class EnrollBdPlanTrigger : BasicTrigger
    {
        public EnrollBdPlanTrigger(StageManager stage) : base(stage)
        {
        }

        protected override void OnWork()
        {
            int type = 1;
            if (!_main_info.CollegeMgr.CanEnroll(type))
            {
                _main_info.Enroll.Update(type , 0);
                return;
            }

            _main_info.Enroll.Update(type , 1);
            EventInfo info = _event_mgr.AllocEvent();
            info.name = "EnrollBdPlan";
            _event_mgr.AppendEvent(info);
        }
    }
}
