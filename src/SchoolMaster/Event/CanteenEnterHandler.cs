/*
 * Announces a canteen shop named by the CanteenShops entry for args["id"]. The first button ends
 * the event; the second opens the canteen panel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using SchoolMaster.Base;
using SchoolMaster.Conf;
using SchoolMaster.Data;

namespace SchoolMaster.Event
{
    public class CanteenEnterHandler : BasicHandler
    {
        public CanteenEnterHandler(StageManager stage) : base(stage)
        {
        }

        protected override void OnInit()
        {
            //加载表单数据
            _form_info = ConfManager.Instance.FormInfos["CanteenEnter"];
        }

        protected override bool OnHandle()
        {
            int id = int.Parse(_event_info.args["id"].ToString());
            CanteenShop item_conf = ConfManager.Instance.CanteenShops[id];
            base.OnHandle();
            _popup_ctrl.StartShow().SetTitle(_form_info.title).SetContent(string.Format(
                LanguageTool.Get(_form_info.content), LanguageTool.Get(item_conf.name)))
            .AddButton(_form_info.first, Finish).AddButton(_form_info.second, OnWatchClick).FinishShow();
            return true;
        }

        private void OnWatchClick()
        {
            // Finish is handed to the panel, so through this button the event ends only if the
            // panel invokes that callback.
            UIManage.nInstace.ShowCanteenPanel(true, Finish);
        }
    }
}
