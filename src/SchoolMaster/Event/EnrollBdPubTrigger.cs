/*
 * Queues EnrollBdPub whenever the type 1 enrollment flag is non-zero, and leaves the flag
 * untouched so that EnrollBdAdmTrigger can still consume it.
 */
using SchoolMaster.Base;
using SchoolMaster.Conf;
using SchoolMaster.Data;

namespace SchoolMaster.Event
{
    public class EnrollBdPubTrigger : BasicTrigger
    {
        public EnrollBdPubTrigger(StageManager stage) : base(stage)
        {
        }

        protected override void OnWork()
        {
            int type = 1;
            if (_main_info.Enroll.Value(type) == 0)
            {
                return;
            }

            EventInfo info = _event_mgr.AllocEvent();
            info.name = "EnrollBdPub";
            _event_mgr.AppendEvent(info);
        }
    }
}
