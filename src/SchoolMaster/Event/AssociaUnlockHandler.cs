/*
 * Shows a popup for an AssociaUnlock event that names the AssociaItem picked by the event's id
 * arg. One button calls Finish, and the other opens the corporation panel and passes Finish along.
 */
using UnityEngine;
using SchoolMaster.Base;
using SchoolMaster.Conf;
using SchoolMaster.Data;
namespace SchoolMaster.Event
{
    public class AssociaUnlockHandler : BasicHandler
    {
        public AssociaUnlockHandler(StageManager stage) : base(stage)
        {
        }
        protected override void  OnInit()
        {
            _form_info = ConfManager.Instance.FormInfos["AssociaUnlock"];
        }

        protected override bool OnHandle()
        {
            ConfManager cfm = ConfManager.Instance;
            // The id arg is printed and re-parsed, so both an int and a numeric string are
            // accepted; int.Parse throws on anything else.
            int id = int.Parse(_event_info.args["id"].ToString());
            AssociaItem conf = cfm.AssociaItems[id];

            base.OnHandle();
            // The item name is localized before it fills {0} of the localized form content.
            _popup_ctrl.StartShow()
                 .SetTitle(_form_info.title)
                 .SetContent(string.Format(LanguageTool.Get(_form_info.content), LanguageTool.Get(conf.name)))
                 .AddButton(_form_info.first, Finish)
                 .AddButton(_form_info.second, OnWatchClick)
                 .FinishShow();
            return true;
        }

        void OnWatchClick(){
            UIManage.nInstace.ShowCorporationPanel(true, Finish);
        }
    }
}
