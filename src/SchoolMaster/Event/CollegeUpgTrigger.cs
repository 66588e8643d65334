/*
 * Asks the college manager for upgrade results each time it works. An event named CollegeUpg is
 * queued only if the returned list has at least one entry.
 */
using UnityEngine;
using SchoolMaster.Base;
using SchoolMaster.Data;
using System.Collections.Generic;
namespace SchoolMaster.Event
{
    public class CollegeUpgTrigger : BasicTrigger
    {
        public CollegeUpgTrigger(StageManager stage) : base(stage)
        {
        }
        protected override void OnWork()
        {
            List<int> list = _main_info.CollegeMgr.HandleUpg();
            // An empty list means nothing changed, so no event is allocated or appended.
            if(list.Count == 0){
                return;
            }

            EventInfo info = _event_mgr.AllocEvent();
            // The list is stored as-is under "list" for whichever handler processes CollegeUpg.
            info.args["list"] = list;
            info.name = "CollegeUpg";
            _event_mgr.AppendEvent(info);
        }
    }
}
