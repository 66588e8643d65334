/*
 * Shows a one-button popup for the start of the second teaching term. It fills the content with
 * the year span plus the current student and teacher counts, and the button calls Finish.
 */
using UnityEngine;
using SchoolMaster.Base;
using SchoolMaster.Conf;
using SchoolMaster.Data;
namespace SchoolMaster.Event
{
    public class Teach2StartHandler : BasicHandler
    {
        public Teach2StartHandler(StageManager stage) : base(stage)
        {
        }
        protected override void  OnInit()
        {
            _form_info = ConfManager.Instance.FormInfos["Teach2Start"];
        }

        protected override bool OnHandle()
        {
            // Syear becomes {0} and Syear + 1 becomes {1} in the content template.
            int year = _main_info.Syear;
            base.OnHandle();
            // The counts are read from the college manager at display time, as {2} students and
            // {3} teachers.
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
