/*
 * Shows a ProjectOver popup for the ProjectItem given by the id arg, together with the college
 * that owns it. The text names the college and then the project. The second button is labelled
 * with the college name and opens that college's panel.
 */
using UnityEngine;
using SchoolMaster.Base;
using SchoolMaster.Conf;
using SchoolMaster.Data;
namespace SchoolMaster.Event
{
    public class ProjectOverHandler : BasicHandler
    {
        public ProjectOverHandler(StageManager stage) : base(stage)
        {
        }
        protected override void  OnInit()
        {
            _form_info = ConfManager.Instance.FormInfos["ProjectOver"];
        }

        protected override bool OnHandle()
        {
            ConfManager cfm = ConfManager.Instance;
            int id = int.Parse(_event_info.args["id"].ToString());
            ProjectItem conf = cfm.ProjectItem1s[id];
            // conf.college keys into CollegeItems; that record supplies the label and the panel
            // id.
            CollegeItem college = cfm.CollegeItems[conf.college];
            base.OnHandle();
            // {0} is the localized college name and {1} the localized project name.
            _popup_ctrl.StartShow()
                 .SetTitle(_form_info.title)
                 .SetContent(string.Format(LanguageTool.Get(_form_info.content), LanguageTool.Get(college.name), LanguageTool.Get(conf.name)))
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
