/*
 * Announces the type 1 enrollment plan with the configured title and content, not formatted; its
 * single button opens the enrollment panel for StudentType.本科 and passes Finish, so the event ends
 * when that panel calls back.
 */
using SchoolMaster.Base;
using SchoolMaster.Conf;
using SchoolMaster.Data;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace SchoolMaster.Event
{
    public class EnrollBdPlanHandler : BasicHandler
    {
        public EnrollBdPlanHandler(StageManager stage) : base(stage)
        {

        }

        protected override void OnInit()
        {
            _form_info = ConfManager.Instance.FormInfos["EnrollBdPlan"];
        }

        protected override bool OnHandle()
        {
            base.OnHandle();
            _popup_ctrl.StartShow()
                       .SetTitle(_form_info.title)
                       .SetContent(_form_info.content)
                       .AddButton(_form_info.first , EnrollmentPlan)
                       .FinishShow();
            return true;
        }

        public void EnrollmentPlan()
        {
            UIManage.nInstace.ShowEnrollmentPanel(true , StudentType.本科 , Finish);
        }
    }
}
