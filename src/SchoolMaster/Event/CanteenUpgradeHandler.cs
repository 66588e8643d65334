/*
 * Turns a CanteenUpgrade event into a popup naming the CanteenItem selected by the id arg. The
 * first button finishes, and the second opens the canteen panel and hands Finish over.
 */
using UnityEngine;
using SchoolMaster.Base;
using SchoolMaster.Conf;
using SchoolMaster.Data;
namespace SchoolMaster.Event
{
    public class CanteenUpgradeHandler : BasicHandler
    {
        public CanteenUpgradeHandler(StageManager stage) : base(stage)
        {
        }
        protected override void  OnInit()
        {
            _form_info = ConfManager.Instance.FormInfos["CanteenUpgrade"];
        }

        protected override bool OnHandle()
        {
            ConfManager cfm = ConfManager.Instance;
            // Parsing runs before base.OnHandle, so a bad id throws before any base handling or
            // popup happens.
            int id = int.Parse(_event_info.args["id"].ToString());
            CanteenItem conf = cfm.CanteenItems[id];
            base.OnHandle();
            // The localized item name goes into {0} of the content template; both button labels
            // come from the form entry.
            _popup_ctrl.StartShow()
                 .SetTitle(_form_info.title)
                 .SetContent(string.Format(LanguageTool.Get(_form_info.content), LanguageTool.Get(conf.name)))
                 .AddButton(_form_info.first, Finish)
                 .AddButton(_form_info.second, OnWatchClick)
                 .FinishShow();
            return true;
        }

        void OnWatchClick(){
            UIManage.nInstace.ShowCanteenPanel(true,Finish);
        }
    }
}
