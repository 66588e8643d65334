/*
 * Asks the main info object to handle a school upgrade. It queues an event named SchoolUpg only
 * when that call returns true, and the event carries no args.
 */
using UnityEngine;
using SchoolMaster.Base;
using SchoolMaster.Data;
namespace SchoolMaster.Event
{
    public class SchoolUpgTrigger : BasicTrigger
    {
        public SchoolUpgTrigger(StageManager stage) : base(stage)
        {
        }
        protected override void OnWork()
        {
            // A false result means no upgrade happened, so nothing is allocated or appended.
            if(!_main_info.HandleUpg()){
                return;
            }

            EventInfo info = _event_mgr.AllocEvent();
            info.name = "SchoolUpg";
            _event_mgr.AppendEvent(info);
        }
    }
}
