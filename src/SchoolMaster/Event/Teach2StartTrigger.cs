/*
 * Sets Attr.Teach to 2 without any check, overwriting any earlier value, and queues a Teach2Start
 * event.
 */
namespace SchoolMaster.Event
{

public class Teach2StartTrigger : BasicTrigger
{
    public Teach2StartTrigger(StageManager stage) : base(stage)
    {
    }

    protected override void OnWork()
    {
        _main_info.Attr.Teach = 2;
        var evt = _event_mgr.AllocEvent();
        evt.name = "Teach2Start";
        _event_mgr.AppendEvent(evt);
    }
}
}
