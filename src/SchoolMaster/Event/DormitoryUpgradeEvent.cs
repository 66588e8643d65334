/*
 * Holds two handlers with the same flow: one for DormtryUpgrade and one for DormtryExpend events.
 * Each looks up the DormtryItem named by the event's id arg and puts its localized name into that
 * event's form text. Each shows a popup whose first button ends the event and whose second opens
 * the dormitory panel with Finish passed through. Only the FormInfos key differs.
 */
using UnityEngine;
using SchoolMaster.Base;
using SchoolMaster.Conf;
using SchoolMaster.Data;
namespace SchoolMaster.Event
{
    public class DormtryUpgradeHandler : BasicHandler
    {
        public DormtryUpgradeHandler(StageManager stage) : base(stage)
        {
        }
        protected override void  OnInit()
        {
            _form_info = ConfManager.Instance.FormInfos["DormtryUpgrade"];
        }

        protected override bool OnHandle()
        {
            ConfManager cfm = ConfManager.Instance;
            // ToString then int.Parse accepts a boxed int or a numeric string; other text throws
            // here, before base.OnHandle.
            int id = int.Parse(_event_info.args["id"].ToString());
            DormtryItem conf = cfm.DormtryItems[id];
            base.OnHandle();
            // {0} of the localized form content receives the localized dormitory item name.
            _popup_ctrl.StartShow()
                 .SetTitle(_form_info.title)
                 .SetContent(string.Format(LanguageTool.Get(_form_info.content), LanguageTool.Get(conf.name)))
                 .AddButton(_form_info.first, Finish)
                 .AddButton(_form_info.second, OnWatchClick)
                 .FinishShow();
            return true;
        }

        void OnWatchClick(){
            UIManage.nInstace.ShowDormitoryPanel(true, Finish);
        }
    }
    /// <summary>
    /// Handles expand events for dormitories. It reads from the same DormtryItems table as the
    /// upgrade handler, but it uses the "DormtryExpend" form entry.
    /// </summary>
    public class DormtryExpendHandler : BasicHandler
    {
        public DormtryExpendHandler(StageManager stage) : base(stage)
        {
        }
        protected override void  OnInit()
        {
            _form_info = ConfManager.Instance.FormInfos["DormtryExpend"];
        }
        protected override bool OnHandle()
        {
            ConfManager cfm = ConfManager.Instance;
            // The arg is parsed before base.OnHandle, so an invalid id stops the handler before
            // any base handling or popup.
            int id = int.Parse(_event_info.args["id"].ToString());
            DormtryItem conf = cfm.DormtryItems[id];
            base.OnHandle();
            // Both button labels and the content template come from the DormtryExpend form entry.
            _popup_ctrl.StartShow()
                 .SetTitle(_form_info.title)
                 .SetContent(string.Format(LanguageTool.Get(_form_info.content), LanguageTool.Get(conf.name)))
                 .AddButton(_form_info.first, Finish)
                 .AddButton(_form_info.second, OnWatchClick)
                 .FinishShow();
            return true;
        }

        void OnWatchClick(){
            UIManage.nInstace.ShowDormitoryPanel(true, Finish);
        }
    }
}
