/*
 * Shows a ProjectPause popup naming the project, its college and a localized pause reason. The
 * reason text is looked up from the reason value the event carries. The second button, labelled
 * with the college name, opens that college's panel.
 */
using UnityEngine;
using SchoolMaster.Base;
using SchoolMaster.Conf;
using SchoolMaster.Data;
namespace SchoolMaster.Event
{
    public class ProjectPauseHandler : BasicHandler
    {
        public ProjectPauseHandler(StageManager stage) : base(stage)
        {
        }
        protected override void  OnInit()
        {
            _form_info = ConfManager.Instance.FormInfos["ProjectPause"];
        }

        protected override bool OnHandle()
        {
            ConfManager cfm = ConfManager.Instance;
            int id = int.Parse(_event_info.args["id"].ToString());
            // The reason is cast directly instead of parsed like id, so a string stored under
            // "reason" would throw InvalidCastException.
            ProjectPause reason = (ProjectPause)_event_info.args["reason"];
            ProjectItem conf = cfm.ProjectItem1s[id];
            CollegeItem college = cfm.CollegeItems[conf.college];
            // The enum's numeric value is appended to build the description key; for example, a
            // reason whose value is 2 looks up "ProjectPause2", and that text is then localized.
            string str_reason = LanguageTool.Get(cfm.GetShowDesc("ProjectPause" + (int)reason));
            base.OnHandle();
            // The template takes {0} college, {1} project and {2} the reason text.
            _popup_ctrl.StartShow()
                 .SetTitle(_form_info.title)
                 .SetContent(string.Format(LanguageTool.Get(_form_info.content), LanguageTool.Get(college.name), LanguageTool.Get(conf.name), str_reason))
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
