/*
 * Announces a school level change. The form content is filled with the organ and name from the
 * SchoolLevels entry for the level now stored in _main_info.Attr.Level, so the upgrade must be
 * applied before this runs. The only button ends the event.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using SchoolMaster.Base;
using SchoolMaster.Conf;
using SchoolMaster.Data;

namespace SchoolMaster.Event
{
    public class SchoolUpgHandler : BasicHandler
    {
        public SchoolUpgHandler(StageManager stage) : base(stage)
        {
        }

        protected override void OnInit()
        {
            //加载表单数据
            _form_info = ConfManager.Instance.FormInfos["SchoolUpg"];
        }

        protected override bool OnHandle()
        {
            SchoolLevel level_conf = ConfManager.Instance.SchoolLevels[_main_info.Attr.Level.Value];
            base.OnHandle();
            _popup_ctrl.StartShow().SetTitle(_form_info.title).SetContent(string.Format(
                LanguageTool.Get(_form_info.content), LanguageTool.Get(level_conf.organ), LanguageTool.Get(level_conf.name)))
            .AddButton(_form_info.first, Finish).FinishShow();
            return true;
        }
    }
}
