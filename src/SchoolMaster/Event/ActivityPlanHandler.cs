/*
 * Shows the activity-planning popup with the school year span Syear to Syear+1 and the student and
 * teacher counts; its only button opens the activity panel.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using SchoolMaster.Base;
using SchoolMaster.Conf;
using SchoolMaster.Data;

namespace SchoolMaster.Event
{
    public class ActivityPlanHandler : BasicHandler
    {
        public ActivityPlanHandler(StageManager stage) : base(stage)
        {
        }

        protected override void OnInit()
        {
            //加载表单数据
            _form_info = ConfManager.Instance.FormInfos["ActivityPlan"];
        }

        protected override bool OnHandle()
        {
            int year = _main_info.Syear;
            base.OnHandle();
            _popup_ctrl.StartShow().SetTitle(_form_info.title).SetContent(string.Format(
                LanguageTool.Get(_form_info.content),
                year, year + 1, _main_info.CollegeMgr.GetStuCount(), _main_info.CollegeMgr.GetTchCount()))
            .AddButton(_form_info.first, OnMakeClick).FinishShow();
            return true;
        }

        private void OnMakeClick()
        {
            // Finish goes to the panel rather than to the popup button, so the event ends only if
            // the panel invokes that callback.
            UIManage.nInstace.ShowActivityPanel(true, Finish);
        }
    }
}
