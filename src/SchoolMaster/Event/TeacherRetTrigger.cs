/*
 * Asks the college manager to handle teacher retirements. When the returned dictionary has any
 * entries, it queues an event named TeacherRet with that dictionary attached.
 */
using UnityEngine;
using SchoolMaster.Base;
using SchoolMaster.Data;
using System.Collections.Generic;
namespace SchoolMaster.Event
{
    public class TeacherRetTrigger : BasicTrigger
    {
        public TeacherRetTrigger(StageManager stage) : base(stage)
        {
        }
        protected override void OnWork()
        {
            Dictionary<int, List<TeacherNpc>> dict = _main_info.CollegeMgr.HandleRet();
            // An empty dictionary means nothing to report, so no event is allocated.
            if(dict.Count == 0){
                return;
            }

            EventInfo info = _event_mgr.AllocEvent();
            // The dictionary maps an int key to a list of TeacherNpc, and it is stored under
            // "dict" for the TeacherRet handler.
            info.args["dict"] = dict;
            info.name = "TeacherRet";
            _event_mgr.AppendEvent(info);
        }
    }
}
