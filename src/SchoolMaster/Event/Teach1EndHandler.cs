/*
 * Shows a one-button popup for the end of the first teaching term. The form content is filled with
 * the current school year and the year after it, and the button calls Finish.
 */
using UnityEngine;
using SchoolMaster.Base;
using SchoolMaster.Conf;
using SchoolMaster.Data;
namespace SchoolMaster.Event
{
    public class Teach1EndHandler : BasicHandler
    {
        public Teach1EndHandler(StageManager stage) : base(stage)
        {
        }
        protected override void  OnInit()
        {
            _form_info = ConfManager.Instance.FormInfos["Teach1End"];
        }

        protected override bool OnHandle()
        {
            // For example, a Syear of 5 fills {0} with 5 and {1} with 6.
            int year = _main_info.Syear;
            base.OnHandle();
            // There is only one button, so Finish is the only way this popup ends the event.
            _popup_ctrl.StartShow()
                 .SetTitle(_form_info.title)
                 .SetContent(string.Format(LanguageTool.Get(_form_info.content), 
                     year,year+1))
                 .AddButton(_form_info.first, Finish)
                 .FinishShow();
            return true;
        }
    }
}
