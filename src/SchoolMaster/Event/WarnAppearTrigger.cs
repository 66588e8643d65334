/*
 * Raises a WarnAppear event for each warning kind that is due today and whose problem currently
 * exists, and raises nothing while Attr.Teach is 0. A kind is due when its WarningData exists and
 * no correction is running (CorrectDay below 0). Today must also equal its WarningDay, and its
 * discover_month must be 0 or below or equal the current month.
 */
using SchoolMaster.Base;
using SchoolMaster.Conf;
using SchoolMaster.Data;

namespace SchoolMaster.Event
{
    /// <summary>
    /// 警告引发触发器
    /// </summary>
    public class WarnAppearTrigger : BasicTrigger
    {
        public WarnAppearTrigger(StageManager stage) : base (stage)
        {
        }

        protected override void OnWork()
        {
            if (_main_info.Attr.Teach == 0) return;
            
            int day = _stage_mgr.TimeMgr.CurrentDay;
            int month = _stage_mgr.TimeMgr.CurrentMonth;
            WarningData data;
            //过滤警告
            foreach (var conf in ConfManager.Instance.WarningKinds.Values)
            {
                //不为空且未整改
                data = _main_info.WarningMgr.GetData(conf.kind);
                // A negative CorrectDay means no correction is running; a kind already being
                // corrected is not warned again.
                if (data != null && data.CorrectDay < 0)
                {
                    //命中当天且月份匹配
                    if (day == data.WarningDay && (conf.discover_month <= 0 || conf.discover_month == month))
                    {
                        //不满足警告的条件则引发警告
                        if (CheckWarn(conf))
                        {
                            //分配事件
                            var evt = _event_mgr.AllocEvent();
                            evt.name = "WarnAppear";
                            evt.args["kind"] = conf.kind;
                            //触发事件
                            _event_mgr.AppendEvent(evt);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 检查警告
        /// </summary>
        private bool CheckWarn(WarningKind conf)
        {
            // Only the first dormitory's shortage and the teacher shortage are checked; every
            // other kind returns false and never raises a warning.
            switch ((WarningType)conf.kind)
            {
                case WarningType.Dormtry1NotEnough:
                    return !_main_info.DormtryMgr.GetData(1).Enough();
                case WarningType.TeacherNotEnough:
                    return !_main_info.CollegeMgr.TeacherEnough();
            }
            return false;
        }
    }
}
