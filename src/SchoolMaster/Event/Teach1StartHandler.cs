/*
 * Shows a one-button popup for the start of the first teaching term. It fills the content with the
 * school year span and the current student and teacher counts, and the button calls Finish.
 */
using UnityEngine;
using SchoolMaster.Base;
using SchoolMaster.Conf;
using SchoolMaster.Data;
namespace SchoolMaster.Event
{
    public class Teach1StartHandler : BasicHandler
    {
        public Teach1StartHandler(StageManager stage) : base(stage)
        {
        }
        protected override void  OnInit()
        {
            _form_info = ConfManager.Instance.FormInfos["Teach1Start"];
        }

        protected override bool OnHandle()
        {
            // The year span is Syear and Syear + 1, passed as {0} and {1}.
            int year = _main_info.Syear;
            base.OnHandle();
            // {2} is the student count and {3} the teacher count, both read from the college
            // manager when the popup is built.
            _popup_ctrl.StartShow()
                 .SetTitle(_form_info.title)
                 .SetContent(string.Format(LanguageTool.Get(_form_info.content), 
                     year,year+1,
                    _main_info.CollegeMgr.GetStuCount(), _main_info.CollegeMgr.GetTchCount()))
                 .AddButton(_form_info.first, Finish)
                 .FinishShow();
            return true;
        }
    }
}
