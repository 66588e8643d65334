/*
 * Shows the departure popup for type 2, formatting the localized content with the grade and count
 * read from CollegeMgr; its button refreshes student data and opens the graduation panel for
 * StudentType.研究生, with Finish as the panel's callback.
 */
using SchoolMaster.Base;
using SchoolMaster.Conf;
using SchoolMaster.Data;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace SchoolMaster.Event
{
    public class DepartMdStuHandler : BasicHandler
    {
        public DepartMdStuHandler(StageManager stage) : base(stage)
        {

        }

        protected override void OnInit()
        {
            _form_info = ConfManager.Instance.FormInfos["DepartMdStu"];
        }

        protected override bool OnHandle()
        {
            int type = 2;
            CollegeMgr mgr = _main_info.CollegeMgr;
            // DepartMdStuTrigger calls Graduate(2) before it queues this event, so these values
            // are read after that call.
            int count = mgr.GetDepartGrade(type);
            base.OnHandle();
            _popup_ctrl.StartShow()
                       .SetTitle(_form_info.title)
                       .SetContent(string.Format(LanguageTool.Get(_form_info.content) , count , mgr.GetDepartCount(type)))
                       .AddButton(_form_info.first , ShowDetails)
                       .FinishShow();
            return true;
        }

        public void ShowDetails()
        {
            _main_info.DoStudentChange();
            UIManage.nInstace.ShowGraduationPanel(true , StudentType.研究生 , Finish);
        }
    }
}
