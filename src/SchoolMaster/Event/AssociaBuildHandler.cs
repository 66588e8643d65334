/*
 * Turns an AssociaBuild event into a popup that names the AssociaItem given by the event's id arg.
 * The first button ends the event, and the second opens the corporation panel with Finish handed
 * to it.
 */
using UnityEngine;
using SchoolMaster.Base;
using SchoolMaster.Conf;
using SchoolMaster.Data;
namespace SchoolMaster.Event
{
    public class AssociaBuildHandler : BasicHandler
    {
        public AssociaBuildHandler(StageManager stage) : base(stage)
        {
        }
        protected override void  OnInit()
        {
            _form_info = ConfManager.Instance.FormInfos["AssociaBuild"];
        }

        protected override bool OnHandle()
        {
            ConfManager cfm = ConfManager.Instance;
            // ToString runs before int.Parse, so the arg may be a boxed int or a numeric string;
            // other text throws here, before base.OnHandle runs.
            int id = int.Parse(_event_info.args["id"].ToString());
            AssociaItem conf = cfm.AssociaItems[id];

            base.OnHandle();
            // The form content is a format template, and its {0} gets the localized item name.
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
