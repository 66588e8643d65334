/*
 * Shows a SubjectOpen popup for the SubjectItem from the id arg and the college it belongs to. The
 * text names both, and the second button, labelled with the college name, opens that college's
 * panel.
 */
using UnityEngine;
using SchoolMaster.Base;
using SchoolMaster.Conf;
using SchoolMaster.Data;
namespace SchoolMaster.Event
{
    public class SubjectOpenHandler : BasicHandler
    {
        public SubjectOpenHandler(StageManager stage) : base(stage)
        {
        }
        protected override void  OnInit()
        {
            _form_info = ConfManager.Instance.FormInfos["SubjectOpen"];
        }

        protected override bool OnHandle()
        {
            ConfManager cfm = ConfManager.Instance;
            int id = int.Parse(_event_info.args["id"].ToString());
            // The subject's college field keys into CollegeItems; that record gives the button
            // label and the id of the panel to open.
            SubjectItem conf = cfm.SubjectItem1s[id];
            CollegeItem college = cfm.CollegeItems[conf.college];
            base.OnHandle();
            // {0} takes the localized college name and {1} the subject name.
            _popup_ctrl.StartShow()
                 .SetTitle(_form_info.title)
                 .SetContent(string.Format(LanguageTool.Get(_form_info.content),LanguageTool.Get(college.name), LanguageTool.Get(conf.name)))
                 .AddButton(_form_info.first, Finish)
                 .AddButton(college.name, () => {OnWatchClick(college.id);})
                 .FinishShow();
            return true;
        }

        void OnWatchClick(int id){
            UIManage.nInstace.ShowCollegePanel(true,id, Finish);
        }
    }
}
