/*
 * Shows an ElectivUnlock popup for the ElectivItem given by the id arg, together with its college.
 * Both are named in the text, and the second button is labelled with the college name and opens
 * that college's panel.
 */
using UnityEngine;
using SchoolMaster.Base;
using SchoolMaster.Conf;
using SchoolMaster.Data;
namespace SchoolMaster.Event
{
    public class ElectivUnlockHandler : BasicHandler
    {
        public ElectivUnlockHandler(StageManager stage) : base(stage)
        {
        }
        protected override void  OnInit()
        {
            _form_info = ConfManager.Instance.FormInfos["ElectivUnlock"];
        }

        protected override bool OnHandle()
        {
            ConfManager cfm = ConfManager.Instance;
            int id = int.Parse(_event_info.args["id"].ToString());
            // The elective's college field is the key used to fetch its CollegeItem from
            // CollegeItems.
            ElectivItem conf = cfm.ElectivItem1s[id];
            CollegeItem college = cfm.CollegeItems[conf.college];
            base.OnHandle();
            // The content template takes the localized college name as {0} and the elective name
            // as {1}.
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
