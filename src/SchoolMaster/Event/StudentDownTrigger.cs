/*
 * Queues a StudentDown event that carries the CollegeMgr.StudentDown() result, or queues nothing
 * when that result is empty.
 */
namespace SchoolMaster.Event
{
public class StudentDownTrigger : BasicTrigger
{
    public StudentDownTrigger(StageManager stage) : base(stage)
    {
    }

    protected override void OnWork()
    {
        var datas = _main_info.CollegeMgr.StudentDown();

        if (datas.Count == 0)
        {
            return;
        }

        var evt = _event_mgr.AllocEvent();
        // StudentDownHandler.ShowDetails reads the data back from this key.
        evt.args["datas"] = datas;
        evt.name = "StudentDown";
        _event_mgr.AppendEvent(evt);
    }


}
}
