/*
 * Shows the admission result for type 2, formatting the localized content with the planned,
 * signed-up and real enrollment from CollegeMgr in that order; its button opens the details panel
 * for StudentType.研究生.
 */
using SchoolMaster.Base;
using SchoolMaster.Conf;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace SchoolMaster.Event
{
    public class EnrollMdAdmHandler : BasicHandler
    {
        public EnrollMdAdmHandler(StageManager stage) : base(stage)
        {

        }

        protected override void OnInit()
        {
            _form_info = ConfManager.Instance.FormInfos["EnrollMdAdm"];
        }

        protected override bool OnHandle()
        {
            int type = 2;
            var mgr = _main_info.CollegeMgr;
            base.OnHandle();
            _popup_ctrl.StartShow()
                       .SetTitle(_form_info.title)
                       .SetContent(string.Format(LanguageTool.Get(_form_info.content) , mgr.GetEnrollPlan(type) , mgr.GetEnrollSign(type) , mgr.GetEnrollReal(type)))
                       .AddButton(_form_info.first , ShowDetails)
                       .FinishShow();
            return true;
        }

        public void ShowDetails()
        {
            // Finish is handed to the panel as its callback, so the event ends when the panel
            // calls back, not when the button is pressed.
            UIManage.nInstace.ShowDetailsPanel(true , StudentType.研究生 , Finish);
        }
    }
}
