/*
 * Shows a LibraryUpgrade popup that names the LibraryItem from the event's id arg. One button
 * finishes, and the other opens the venue panel with Finish passed on.
 */
using UnityEngine;
using SchoolMaster.Base;
using SchoolMaster.Conf;
using SchoolMaster.Data;
namespace SchoolMaster.Event
{
    public class LibraryUpgradeHandler : BasicHandler
    {
        public LibraryUpgradeHandler(StageManager stage) : base(stage)
        {
        }
        protected override void  OnInit()
        {
            _form_info = ConfManager.Instance.FormInfos["LibraryUpgrade"];
        }
        protected override bool OnHandle()
        {
            ConfManager cfm = ConfManager.Instance;
            // Parsing happens before base.OnHandle, so a non-numeric id throws before any popup or
            // base handling.
            int id = int.Parse(_event_info.args["id"].ToString());
            LibraryItem conf = cfm.LibraryItems[id];

            base.OnHandle();
            // {0} of the localized content template receives the localized item name.
            _popup_ctrl.StartShow()
                 .SetTitle(_form_info.title)
                 .SetContent(string.Format(LanguageTool.Get(_form_info.content), LanguageTool.Get(conf.name)))
                 .AddButton(_form_info.first, Finish)
                 .AddButton(_form_info.second, OnWatchClick)
                 .FinishShow();
            return true;
        }

        void OnWatchClick(){
            UIManage.nInstace.ShowVenuePanel(true, Finish);
        }
    }
}
