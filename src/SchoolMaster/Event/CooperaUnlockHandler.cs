/*
 * Announces that a cooperation partner became available. args["id"] selects a CooperaItem1s entry,
 * and its kind selects the CooperaKinds entry whose unlock_desc is filled with the partner name.
 * The first button closes the event; the second opens the admin panel with Finish as callback.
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
    public class CooperaUnlockHandler : BasicHandler
    {
        public CooperaUnlockHandler(StageManager stage) : base(stage)
        {
        }

        protected override void OnInit()
        {
            //加载表单数据
            _form_info = ConfManager.Instance.FormInfos["CooperaUnlock"];
        }

        protected override bool OnHandle()
        {
            ConfManager conf_mgr = ConfManager.Instance;
            int id = int.Parse(_event_info.args["id"].ToString());
            CooperaItem item_conf = conf_mgr.CooperaItem1s[id];
            // Uses the same lookup chain as the arrival popup but reads unlock_desc instead of
            // arrive_desc.
            CooperaKind kind_conf = conf_mgr.CooperaKinds[item_conf.kind];
            base.OnHandle();
            _popup_ctrl.StartShow().SetTitle(_form_info.title).SetContent(string.Format(
                LanguageTool.Get(kind_conf.unlock_desc), LanguageTool.Get(item_conf.name)))
            .AddButton(_form_info.first, Finish).AddButton(_form_info.second, OnWatchClick).FinishShow();
            return true;
        }

        private void OnWatchClick()
        {
            UIManage.nInstace.ShowAdminPanel(true, Finish);
        }
    }
}
