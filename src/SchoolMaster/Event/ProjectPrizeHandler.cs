/*
 * Shows a ProjectPrize popup from two args, proj_id and awards_id. The project leads to its
 * college, the award comes from AwardsItem1s, and the live ProjectData supplies the master NPC's
 * name. The second button, labelled with the college name, opens that college's panel.
 */
using UnityEngine;
using SchoolMaster.Base;
using SchoolMaster.Conf;
using SchoolMaster.Data;
namespace SchoolMaster.Event
{
    public class ProjectPrizeHandler : BasicHandler
    {
        public ProjectPrizeHandler(StageManager stage) : base(stage)
        {
        }
        protected override void  OnInit()
        {
            _form_info = ConfManager.Instance.FormInfos["ProjectPrize"];
        }

        protected override bool OnHandle()
        {
            ConfManager cfm = ConfManager.Instance;
            // This handler reads "proj_id" and "awards_id" rather than "id"; both go through
            // ToString and int.Parse.
            int id = int.Parse(_event_info.args["proj_id"].ToString());
            int awards_id = int.Parse(_event_info.args["awards_id"].ToString());
            ProjectItem conf = cfm.ProjectItem1s[id];
            CollegeItem college = cfm.CollegeItems[conf.college];
            AwardsItem award = cfm.AwardsItem1s[awards_id];
            // The runtime project data is reached by going through the college manager to that
            // college's ProjectMgr, using the same project id.
            ProjectData pd = _main_info.CollegeMgr.GetData(college.id).ProjectMgr.GetData(id);
            base.OnHandle();
            // {0} is the localized master NPC name, {1} the project name and {2} the award name.
            _popup_ctrl.StartShow()
                 .SetTitle(_form_info.title)
                 .SetContent(string.Format(LanguageTool.Get(_form_info.content), LanguageTool.Get(pd.MasterNpc.Name), LanguageTool.Get(conf.name),LanguageTool.Get(award.name)))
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
