/*
 * Clears Attr.Teach and queues a Teach2End event, but only when Teach is nonzero.
 */
namespace SchoolMaster.Event
{

public class Teach2EndTrigger : BasicTrigger
{
    public Teach2EndTrigger(StageManager stage) : base(stage)
    {
    }

    protected override void OnWork()
    {
        // The check compares against zero, not 2, so a value of 1 is cleared here as well.
        if (_main_info.Attr.Teach == 0)
        {
            return;
        }
        _main_info.Attr.Teach = 0;
        var evt = _event_mgr.AllocEvent();
        evt.name = "Teach2End";
        _event_mgr.AppendEvent(evt);
    }
}
}
