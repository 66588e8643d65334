/*
 * Shows a StadiumUpgrade popup naming the StadiumItem chosen by the id arg. One button ends the
 * event, and the other opens the sport venue panel, handing Finish to it.
 */
using UnityEngine;
using SchoolMaster.Base;
using SchoolMaster.Conf;
using SchoolMaster.Data;
namespace SchoolMaster.Event
{
    public class StadiumUpgradeHandler : BasicHandler
    {
        public StadiumUpgradeHandler(StageManager stage) : base(stage)
        {
        }
        protected override void  OnInit()
        {
            _form_info = ConfManager.Instance.FormInfos["StadiumUpgrade"];
        }

        protected override bool OnHandle()
        {
            ConfManager cfm = ConfManager.Instance;
            // Parsing comes before base.OnHandle, so a non-numeric id throws before any base
            // handling or popup.
            int id = int.Parse(_event_info.args["id"].ToString());
            StadiumItem conf = cfm.StadiumItems[id];

            base.OnHandle();
            // Button labels and the template come from the StadiumUpgrade form entry, and {0}
            // receives the item name.
            _popup_ctrl.StartShow()
                 .SetTitle(_form_info.title)
                 .SetContent(string.Format(LanguageTool.Get(_form_info.content), LanguageTool.Get(conf.name)))
                 .AddButton(_form_info.first, Finish)
                 .AddButton(_form_info.second, OnWatchClick)
                 .FinishShow();
            return true;
        }

        void OnWatchClick(){
            UIManage.nInstace.ShowSportVenuePanel(true, Finish);
        }
    }
}
