/*
 * When CollegeMgr allows departure for type 2, runs Graduate for it and then queues an event named
 * DepartMdStu, the key DepartMdStuHandler uses for its form; otherwise it does nothing.
 */
using SchoolMaster.Base;
using SchoolMaster.Data;

namespace SchoolMaster.Event
{
    public class DepartMdStuTrigger : BasicTrigger
    {
        public DepartMdStuTrigger(StageManager stage) : base(stage)
        {
        }

        protected override void OnWork()
        {
            int type = 2;
            if (!_main_info.CollegeMgr.CanDepart(type))
            {
                return;
            }
            _main_info.CollegeMgr.Graduate(type);
            EventInfo info = _event_mgr.AllocEvent();
            info.name = "DepartMdStu";
            _event_mgr.AppendEvent(info);
        }
    }
}
