/*
 * Handles an AssociaUpgrade event by showing a popup with the upgraded AssociaItem's name. The
 * first button finishes, and the second opens the corporation panel, handing Finish on.
 */
using UnityEngine;
using SchoolMaster.Base;
using SchoolMaster.Conf;
using SchoolMaster.Data;
namespace SchoolMaster.Event
{
    public class AssociaUpgradeHandler : BasicHandler
    {
        public AssociaUpgradeHandler(StageManager stage) : base(stage)
        {
        }
        protected override void  OnInit()
        {
            _form_info = ConfManager.Instance.FormInfos["AssociaUpgrade"];
        }

        protected override bool OnHandle()
        {
            ConfManager cfm = ConfManager.Instance;
            // Parsing happens before base.OnHandle, so a non-numeric id throws before any base
            // handling or popup.
            int id = int.Parse(_event_info.args["id"].ToString());
            AssociaItem conf = cfm.AssociaItems[id];

            base.OnHandle();
            // {0} in the content template receives the localized item name; both button labels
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
            UIManage.nInstace.ShowCorporationPanel(true,Finish);
        }
    }
}
