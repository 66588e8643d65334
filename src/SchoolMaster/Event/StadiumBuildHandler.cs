/*
 * Handles a StadiumBuild event by naming the StadiumItem from the id arg in a popup. The first
 * button finishes, and the second opens the sport venue panel with Finish passed on.
 */
using UnityEngine;
using SchoolMaster.Base;
using SchoolMaster.Conf;
using SchoolMaster.Data;
namespace SchoolMaster.Event
{
    public class StadiumBuildHandler : BasicHandler
    {
        public StadiumBuildHandler(StageManager stage) : base(stage)
        {
        }
        protected override void  OnInit()
        {
            _form_info = ConfManager.Instance.FormInfos["StadiumBuild"];
        }

        protected override bool OnHandle()
        {
            ConfManager cfm = ConfManager.Instance;
            // ToString before int.Parse accepts an int or a numeric string; other text makes the
            // parse throw.
            int id = int.Parse(_event_info.args["id"].ToString());
            StadiumItem conf = cfm.StadiumItems[id];

            base.OnHandle();
            // The localized stadium item name goes into {0} of the localized content template.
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
