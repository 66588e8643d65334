/*
 * Reports the type 2 entrance test by formatting the planned and signed-up counts from CollegeMgr
 * into the localized content. Its only button calls Finish directly, so no panel follows and the
 * event ends when the button is pressed.
 */
using SchoolMaster.Base;
using SchoolMaster.Conf;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace SchoolMaster.Event
{
    public class EnrollMdTestHandler : BasicHandler
    {
        public EnrollMdTestHandler(StageManager stage) : base(stage)
        {

        }

        protected override void OnInit()
        {
            _form_info = ConfManager.Instance.FormInfos["EnrollMdTest"];
        }

        protected override bool OnHandle()
        {
            int type = 2;
            var mgr = _main_info.CollegeMgr;
            base.OnHandle();
            _popup_ctrl.StartShow()
                       .SetTitle(_form_info.title)
                       .SetContent(string.Format(LanguageTool.Get(_form_info.content) , mgr.GetEnrollPlan(type) , mgr.GetEnrollSign(type)))
                       .AddButton(_form_info.first , Finish)
                       .FinishShow();
            return true;
        }
    }
}
