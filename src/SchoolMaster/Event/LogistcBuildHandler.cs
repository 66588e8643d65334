/*
 * Handles a LogistcBuild event by showing a popup with the LogistcItem's localized name. The first
 * button ends the event, and the second opens the admin panel with Finish handed over.
 */
using UnityEngine;
using SchoolMaster.Base;
using SchoolMaster.Conf;
using SchoolMaster.Data;
namespace SchoolMaster.Event
{
    public class LogistcBuildHandler : BasicHandler
    {
        public LogistcBuildHandler(StageManager stage) : base(stage)
        {
        }
        protected override void  OnInit()
        {
            _form_info = ConfManager.Instance.FormInfos["LogistcBuild"];
        }

        protected override bool OnHandle()
        {
            ConfManager cfm = ConfManager.Instance;
            // ToString before int.Parse lets the arg be a boxed int or a numeric string; other
            // text throws.
            int id = int.Parse(_event_info.args["id"].ToString());
            LogistcItem conf = cfm.LogistcItems[id];

            base.OnHandle();
            // Both labels and the content template come from the LogistcBuild form entry, and the
            // item name fills {0}.
            _popup_ctrl.StartShow()
                 .SetTitle(_form_info.title)
                 .SetContent(string.Format(LanguageTool.Get(_form_info.content), LanguageTool.Get(conf.name)))
                 .AddButton(_form_info.first, Finish)
                 .AddButton(_form_info.second, OnWatchClick)
                 .FinishShow();
            return true;
        }

        void OnWatchClick(){
            UIManage.nInstace.ShowAdminPanel(true, Finish);
        }
    }
}
