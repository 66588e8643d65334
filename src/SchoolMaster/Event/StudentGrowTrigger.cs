/*
 * Queues a StudentGrow event that holds the CollegeMgr.StudentGrow() result under "datas", the key
 * StudentGrowHandler reads.
 */
namespace SchoolMaster.Event
{
public class StudentGrowTrigger : BasicTrigger
{
    public StudentGrowTrigger(StageManager stage) : base(stage)
    {
    }

    protected override void OnWork()
    {
        var datas = _main_info.CollegeMgr.StudentGrow();

        // When the result is empty, no event is allocated or queued.
        if (datas.Count == 0)
        {
            return;
        }

        var evt = _event_mgr.AllocEvent();
        evt.args["datas"] = datas;
        evt.name = "StudentGrow";
        _event_mgr.AppendEvent(evt);
    }
}
}
