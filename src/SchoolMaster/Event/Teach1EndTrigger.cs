/*
 * Clears Attr.Teach and queues a Teach1End event, but only when Teach is nonzero.
 */
namespace SchoolMaster.Event
{

public class Teach1EndTrigger : BasicTrigger
{
    public Teach1EndTrigger(StageManager stage) : base(stage)
    {
    }

    protected override void OnWork()
    {
        if (_main_info.Attr.Teach == 0)
        {
            return;
        }
        // Any nonzero value is cleared here, including 2. Because Teach is reset before the event
        // is queued, a repeat run emits nothing.
        _main_info.Attr.Teach = 0;
        var evt = _event_mgr.AllocEvent();
        evt.name = "Teach1End";
        _event_mgr.AppendEvent(evt);
    }
}
}
