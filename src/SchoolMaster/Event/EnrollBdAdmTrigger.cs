/*
 * Consumes the type 1 enrollment flag set by EnrollBdPlanTrigger. When the flag is non-zero, this
 * resets it to 0, runs StudentAdm for type 1 and queues EnrollBdAdm. Because the flag is reset
 * first, admission runs once per flag.
 */
using SchoolMaster.Base;
using SchoolMaster.Conf;
using SchoolMaster.Data;

namespace SchoolMaster.Event
{
    public class EnrollBdAdmTrigger : BasicTrigger
    {
        public EnrollBdAdmTrigger(StageManager stage) : base(stage)
        {
        }

        protected override void OnWork()
        {
            int type = 1;
            if (_main_info.Enroll.Value(type) == 0)
            {
                return;
            }

            _main_info.Enroll.Update(type , 0);
            _main_info.CollegeMgr.StudentAdm(type);
            EventInfo info = _event_mgr.AllocEvent();
            info.name = "EnrollBdAdm";
            _event_mgr.AppendEvent(info);
        }
    }
}
