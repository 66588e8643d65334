/*
 * Shows a CanteenLeave popup naming the CanteenShop selected by the event's id arg. One button
 * finishes the event, and the other opens the canteen panel with Finish passed through.
 */
using UnityEngine;
using SchoolMaster.Base;
using SchoolMaster.Conf;
using SchoolMaster.Data;
namespace SchoolMaster.Event
{
    public class CanteenLeaveHandler : BasicHandler
    {
        public CanteenLeaveHandler(StageManager stage) : base(stage)
        {
        }
        protected override void  OnInit()
        {
            _form_info = ConfManager.Instance.FormInfos["CanteenLeave"];
        }

        protected override bool OnHandle()
        {
            // The id arg is stringified and then parsed, so int and numeric-string values both
            // work; int.Parse throws on other text.
            int id = int.Parse(_event_info.args["id"].ToString());
            CanteenShop conf = ConfManager.Instance.CanteenShops[id];
            base.OnHandle();
            // The localized shop name fills {0} of the form's localized content template.
            _popup_ctrl.StartShow()
                 .SetTitle(_form_info.title)
                 .SetContent(string.Format(LanguageTool.Get(_form_info.content), LanguageTool.Get(conf.name)))
                 .AddButton(_form_info.first, Finish)
                 .AddButton(_form_info.second, OnWatchClick)
                 .FinishShow();
            return true;
        }

        void OnWatchClick(){
            UIManage.nInstace.ShowCanteenPanel(true,Finish);
        }
    }
}
