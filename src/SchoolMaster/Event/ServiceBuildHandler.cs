/*
 * Turns a ServiceBuild event into a popup naming the ServiceItem chosen by the id arg. One button
 * finishes, and the other opens the service panel with Finish passed through.
 */
using UnityEngine;
using SchoolMaster.Base;
using SchoolMaster.Conf;
using SchoolMaster.Data;
namespace SchoolMaster.Event
{
    public class ServiceBuildHandler : BasicHandler
    {
        public ServiceBuildHandler(StageManager stage) : base(stage)
        {
        }
        protected override void  OnInit()
        {
            _form_info = ConfManager.Instance.FormInfos["ServiceBuild"];
        }

        protected override bool OnHandle()
        {
            ConfManager cfm = ConfManager.Instance;
            // The arg goes through ToString then int.Parse, so a boxed int or a numeric string
            // works; other text throws.
            int id = int.Parse(_event_info.args["id"].ToString());
            ServiceItem conf = cfm.ServiceItems[id];

            base.OnHandle();
            // The localized service item name fills {0} of the localized form content.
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
