/*
 * Shows a LogistcUpgrade popup naming the LogistcItem chosen by the id arg. One button finishes,
 * and the other opens the admin panel and passes Finish along.
 */
using UnityEngine;
using SchoolMaster.Base;
using SchoolMaster.Conf;
using SchoolMaster.Data;
namespace SchoolMaster.Event
{
    public class LogistcUpgradeHandler : BasicHandler
    {
        public LogistcUpgradeHandler(StageManager stage) : base(stage)
        {
        }
        protected override void  OnInit()
        {
            _form_info = ConfManager.Instance.FormInfos["LogistcUpgrade"];
        }

        protected override bool OnHandle()
        {
            ConfManager cfm = ConfManager.Instance;
            // The id is parsed before base.OnHandle, so bad input fails before any base handling
            // or popup.
            int id = int.Parse(_event_info.args["id"].ToString());
            LogistcItem conf = cfm.LogistcItems[id];

            base.OnHandle();
            // The localized item name goes into {0} of the localized form content.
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
