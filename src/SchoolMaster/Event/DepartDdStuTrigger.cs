/*
 * When CollegeMgr allows departure for type 3, runs Graduate for it and then queues an event named
 * DepartDdStu, the key DepartDdStuHandler uses for its form; otherwise it does nothing.
 */
using SchoolMaster.Base;
using SchoolMaster.Data;

namespace SchoolMaster.Event
{
    public class DepartDdStuTrigger : BasicTrigger
    {
        public DepartDdStuTrigger(StageManager stage) : base(stage)
        {
        }

        protected override void OnWork()
        {
            int type = 3;
            if (!_main_info.CollegeMgr.CanDepart(type))
            {
                return;
            }
            _main_info.CollegeMgr.Graduate(type);
            EventInfo info = _event_mgr.AllocEvent();
            info.name = "DepartDdStu";
            _event_mgr.AppendEvent(info);
        }
    }
}
