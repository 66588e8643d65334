/*
 * Common base for event triggers: keeps the stage manager and passes its event manager and school
 * data to EventTrigger; OnWork does nothing here.
 */
using SchoolMaster.Base;
using SchoolMaster.Data;

namespace SchoolMaster.Event
{
    public class BasicTrigger : EventTrigger<SchoolData>
    {
        protected StageManager _stage_mgr;

        public BasicTrigger(StageManager stage) : base(stage.EventMgr , stage.School)
        {
            _stage_mgr = stage;
        }

        protected override void OnWork()
        {
        }
    }
}
