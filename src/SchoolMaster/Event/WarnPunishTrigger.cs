/*
 * Raises a WarnPunish event for every warning kind whose WarningData exists and whose CorrectDay
 * is exactly 0, and does nothing while Attr.Teach is 0.
 */
using SchoolMaster.Conf;
using SchoolMaster.Data;

namespace SchoolMaster.Event
{
    /// <summary>
    /// 警告惩罚触发器
    /// </summary>
    public class WarnPunishTrigger : BasicTrigger
    {
        public WarnPunishTrigger(StageManager stage) : base (stage)
        {
        }

        protected override void OnWork()
        {
            if (_main_info.Attr.Teach == 0) return;
            
            WarningData data;
            foreach (var conf in ConfManager.Instance.WarningKinds.Values)
            {
                //不为空且整改到期
                data = _main_info.WarningMgr.GetData(conf.kind);
                // 0 marks the end of the correction period; negative values (no correction) and
                // positive ones are skipped, and the event is raised on each OnWork call while it
                // stays 0.
                if (data != null && data.CorrectDay == 0)
                {
                    //分配事件
                    var evt = _event_mgr.AllocEvent();
                    evt.name = "WarnPunish";
                    evt.args["kind"] = conf.kind;
                    //触发事件
                    _event_mgr.AppendEvent(evt);
                }
            }
        }
    }
}
