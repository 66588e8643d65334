/*
 * When CollegeMgr allows departure for type 1, runs Graduate for it and then queues an event named
 * DepartBdStu, the key DepartBdStuHandler uses for its form; otherwise it does nothing.
 */
using SchoolMaster.Base;
using SchoolMaster.Data;

namespace SchoolMaster.Event
{
    public class DepartBdStuTrigger : BasicTrigger
    {
        public DepartBdStuTrigger(StageManager stage) : base(stage)
        {
        }

        protected override void OnWork()
        {
            int type = 1;
            if (!_main_info.CollegeMgr.CanDepart(type))
            {
                return;
            }
            _main_info.CollegeMgr.Graduate(type);
            EventInfo info = _event_mgr.AllocEvent();
            info.name = "DepartBdStu";
            _event_mgr.AppendEvent(info);
        }
    }
}
