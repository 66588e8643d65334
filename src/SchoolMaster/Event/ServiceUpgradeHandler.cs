/*
 * Shows a ServiceUpgrade popup with the ServiceItem's localized name. The first button ends the
 * event, and the second opens the service panel and hands Finish over.
 */
using UnityEngine;
using SchoolMaster.Base;
using SchoolMaster.Conf;
using SchoolMaster.Data;
namespace SchoolMaster.Event
{
    public class ServiceUpgradeHandler : BasicHandler
    {
        public ServiceUpgradeHandler(StageManager stage) : base(stage)
        {
        }
        protected override void  OnInit()
        {
            _form_info = ConfManager.Instance.FormInfos["ServiceUpgrade"];
        }

        protected override bool OnHandle()
        {
            ConfManager cfm = ConfManager.Instance;
            // The id is parsed before base.OnHandle, so invalid text throws before any popup or
            // base handling.
            int id = int.Parse(_event_info.args["id"].ToString());
            ServiceItem conf = cfm.ServiceItems[id];

            base.OnHandle();
            // Both labels and the template come from the ServiceUpgrade form entry, and the item
            // name fills {0}.
            _popup_ctrl.StartShow()
                 .SetTitle(_form_info.title)
                 .SetContent(string.Format(LanguageTool.Get(_form_info.content), LanguageTool.Get(conf.name)))
                 .AddButton(_form_info.first, Finish)
                 .AddButton(_form_info.second, OnWatchClick)
                 .FinishShow();
            return true;
        }

        void OnWatchClick(){
            UIManage.nInstace.ShowServicePanel(true, Finish);
        }
    }
}
