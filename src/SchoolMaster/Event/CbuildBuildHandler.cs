/*
 * Shows a CbuildBuild popup for the CbuildItem given by the id arg, together with the college that
 * the item belongs to. The content names both of them. The second button is labelled with the
 * college name and opens that college's panel.
 */
using UnityEngine;
using SchoolMaster.Base;
using SchoolMaster.Conf;
using SchoolMaster.Data;
namespace SchoolMaster.Event
{
    public class CbuildBuildHandler : BasicHandler
    {
        public CbuildBuildHandler(StageManager stage) : base(stage)
        {
        }
        protected override void  OnInit()
        {
            _form_info = ConfManager.Instance.FormInfos["CbuildBuild"];
        }

        protected override bool OnHandle()
        {
            ConfManager cfm = ConfManager.Instance;
            int id = int.Parse(_event_info.args["id"].ToString());
            CbuildItem conf = cfm.CbuildItem1s[id];
            // conf.college is the key into CollegeItems; the college record supplies both the
            // label and the id of the panel to open.
            CollegeItem college = cfm.CollegeItems[conf.college];
            base.OnHandle();
            // {0} takes the localized college name and {1} the localized item name, in that order.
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
