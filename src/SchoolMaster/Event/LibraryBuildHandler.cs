/*
 * Turns a LibraryBuild event into a popup naming the LibraryItem picked by the id arg. The first
 * button finishes, and the second opens the venue panel and hands Finish to it.
 */
using UnityEngine;
using SchoolMaster.Base;
using SchoolMaster.Conf;
using SchoolMaster.Data;
namespace SchoolMaster.Event
{
    public class LibraryBuildHandler : BasicHandler
    {
        public LibraryBuildHandler(StageManager stage) : base(stage)
        {
        }
        protected override void  OnInit()
        {
            _form_info = ConfManager.Instance.FormInfos["LibraryBuild"];
        }
        protected override bool OnHandle()
        {
            ConfManager cfm = ConfManager.Instance;
            // The id is stringified and then parsed, so int and numeric-string args both work;
            // other text makes int.Parse throw.
            int id = int.Parse(_event_info.args["id"].ToString());
            LibraryItem conf = cfm.LibraryItems[id];

            base.OnHandle();
            // The localized library item name fills {0}; both button labels come from the
            // LibraryBuild form entry.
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
