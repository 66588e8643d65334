/*
 * Sets Attr.Teach to 1 without any check and queues a Teach1Start event, so every run emits
 * exactly one event.
 */
namespace SchoolMaster.Event
{

public class Teach1StartTrigger : BasicTrigger
{
    public Teach1StartTrigger(StageManager stage) : base(stage)
    {
    }

    protected override void OnWork()
    {
        _main_info.Attr.Teach = 1;
        var evt = _event_mgr.AllocEvent();
        evt.name = "Teach1Start";
        _event_mgr.AppendEvent(evt);
    }
}
}
