/*
 * Shows the popup for a newly raised warning and, when its single button is clicked, starts that
 * warning kind's correction and finishes the event.
 */
using SchoolMaster.Conf;

namespace SchoolMaster.Event
{
    /// <summary>
    /// 警告引发事件
    /// </summary>
    public class WarnAppearHandler : BasicHandler
    {
        public WarnAppearHandler(StageManager stage) : base (stage)
        {
        }

        protected override void OnInit()
        {
            //初始化显示框配置
            _form_info = ConfManager.Instance.FormInfos["WarnAppear"];
        }

        protected override bool OnHandle()
        {
            var mgr = ConfManager.Instance;
            //获取警告配置
            int kind = int.Parse(_event_info.args["kind"].ToString());
            // kind comes from the "kind" argument that WarnAppearTrigger sets, and it must exist
            // in WarningKinds.
            var conf = mgr.WarningKinds[kind];
            base.OnHandle();
            _popup_ctrl.StartShow()
                .SetTitle(_form_info.title)
                .SetContent(conf.warning_desc)
                .AddButton(_form_info.first, OnOKClick)
                .FinishShow();
            return true;
        }

        private void OnOKClick()
        {
            // kind is parsed from the event arguments again because the click arrives separately
            // from OnHandle.
            int kind = int.Parse(_event_info.args["kind"].ToString());
            //开始整改
            _main_info.WarningMgr.GetData(kind).StartCorrect();
            //完成封装
            Finish();
        }
    }
}
