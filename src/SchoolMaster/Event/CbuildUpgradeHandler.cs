/*
 * Handles a CbuildUpgrade event by looking up the CbuildItem and then its college. The popup names
 * both, and its second button, labelled with the college name, opens that college's panel.
 */
using UnityEngine;
using SchoolMaster.Base;
using SchoolMaster.Conf;
using SchoolMaster.Data;
namespace SchoolMaster.Event
{
    public class CbuildUpgradeHandler : BasicHandler
    {
        public CbuildUpgradeHandler(StageManager stage) : base(stage)
        {
        }
        protected override void  OnInit()
        {
            _form_info = ConfManager.Instance.FormInfos["CbuildUpgrade"];
        }

        protected override bool OnHandle()
        {
            ConfManager cfm = ConfManager.Instance;
            // The id may arrive as an int or a numeric string, because it goes through ToString
            // first; other text makes int.Parse throw.
            int id = int.Parse(_event_info.args["id"].ToString());
            CbuildItem conf = cfm.CbuildItem1s[id];
            CollegeItem college = cfm.CollegeItems[conf.college];
            base.OnHandle();
            // In the content template, the localized college name is {0} and the item name is {1}.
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
