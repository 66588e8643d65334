/*
 * Announces a cooperation partner's arrival. args["id"] selects a CooperaItem1s entry, and its
 * kind picks the CooperaKinds entry whose arrive_desc is filled with the partner name. The first
 * button ends the event; the second opens the admin panel and hands it Finish.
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
    public class CooperaArriveHandler : BasicHandler
    {
        public CooperaArriveHandler(StageManager stage) : base(stage)
        {
        }

        protected override void OnInit()
        {
            //加载表单数据
            _form_info = ConfManager.Instance.FormInfos["CooperaArrive"];
        }

        protected override bool OnHandle()
        {
            ConfManager conf_mgr = ConfManager.Instance;
            int id = int.Parse(_event_info.args["id"].ToString());
            CooperaItem item_conf = conf_mgr.CooperaItem1s[id];
            // The lookups run in this order because the item only gives the kind, and the
            // description lives on the kind entry.
            CooperaKind kind_conf = conf_mgr.CooperaKinds[item_conf.kind];
            base.OnHandle();
            _popup_ctrl.StartShow().SetTitle(_form_info.title).SetContent(string.Format(
                LanguageTool.Get(kind_conf.arrive_desc), LanguageTool.Get(item_conf.name)))
            .AddButton(_form_info.first, Finish).AddButton(_form_info.second, OnWatchClick).FinishShow();
            return true;
        }

        private void OnWatchClick()
        {
            UIManage.nInstace.ShowAdminPanel(true, Finish);
        }
    }
}
