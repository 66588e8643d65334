/*
 * Tells the player a feature was unlocked. args["key"] selects a FuncDescs entry, and its
 * unlock_desc is shown as stored, without the LanguageTool.Get pass the other popups' texts get.
 * The only button ends the event.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using SchoolMaster.Base;
using SchoolMaster.Conf;
using SchoolMaster.Data;

namespace SchoolMaster.Event
{
    public class FuncUnlockHandler : BasicHandler
    {
        public FuncUnlockHandler(StageManager stage) : base(stage)
        {
        }

        protected override void OnInit()
        {
            //加载表单数据
            _form_info = ConfManager.Instance.FormInfos["FuncUnlock"];
        }

        protected override bool OnHandle()
        {
            ConfManager conf_mgr = ConfManager.Instance;
            string key = _event_info.args["key"].ToString();
            FuncDesc func_conf = conf_mgr.FuncDescs[key];
            base.OnHandle();
            _popup_ctrl.StartShow().SetTitle(_form_info.title).SetContent(func_conf.unlock_desc)
            .AddButton(_form_info.first, Finish).FinishShow();
            return true;
        }
    }
}
