/*
 * Shows a one-button popup for the end of the second teaching term. It puts the school year and
 * the following year into the form content, and the button calls Finish.
 */
using UnityEngine;
using SchoolMaster.Base;
using SchoolMaster.Conf;
using SchoolMaster.Data;
namespace SchoolMaster.Event
{
    public class Teach2EndHandler : BasicHandler
    {
        public Teach2EndHandler(StageManager stage) : base(stage)
        {
        }
        protected override void  OnInit()
        {
            _form_info = ConfManager.Instance.FormInfos["Teach2End"];
        }

        protected override bool OnHandle()
        {
            // With a Syear of 5, for example, {0} is 5 and {1} is 6.
            int year = _main_info.Syear;
            base.OnHandle();
            // Only the first form button is added, and it calls Finish.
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
