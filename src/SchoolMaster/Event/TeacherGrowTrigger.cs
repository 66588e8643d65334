/*
 * Queues a TeacherGrow event that carries the CollegeMgr.TeacherGrow() result, and skips queuing
 * when that result is empty.
 */
namespace SchoolMaster.Event
{
public class TeacherGrowTrigger : BasicTrigger
{
    public TeacherGrowTrigger(StageManager stage) : base(stage)
    {
    }

    protected override void OnWork()
    {
        var datas = _main_info.CollegeMgr.TeacherGrow();

        if (datas.Count == 0)
        {
            return;
        }

        var evt = _event_mgr.AllocEvent();
        // TeacherGrowHandler.ShowDetails reads the data back from this key.
        evt.args["datas"] = datas;
        evt.name = "TeacherGrow";
        _event_mgr.AppendEvent(evt);
    }


}
}
