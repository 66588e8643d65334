/*
 * Base for popup-driven school events. OnHandle opens the shared popup with OnClose as its close
 * action and fills it from _form_info; Finish closes the popup and may queue a fixed trigger.
 * Subclasses set _form_info in OnInit and call base.OnHandle before building their own content.
 */
using SchoolMaster.Base;
using SchoolMaster.Conf;
using SchoolMaster.Data;
using UnityEngine.Events;

namespace SchoolMaster.Event
{
    public class BasicHandler : EventHandler<SchoolData>
    {
        protected FormInfo _form_info;
        protected PopupControl _popup_ctrl;
        protected StageManager _stage_mgr;

        public BasicHandler(StageManager stage) : base(stage.EventMgr , stage.School)
        {
            _form_info = null;
            _stage_mgr = stage;
            _popup_ctrl = stage.PopupControl;
        }

        /// <summary>
        /// Closes the popup and, when the form key has a TriggFixed entry whose must is non-zero,
        /// appends its key to Mtrigg if month is negative or to Ytrigg otherwise; this override
        /// does not call base.Finish, which is reached only from OnClose.
        /// </summary>
        public override void Finish()
        {
            _popup_ctrl.Close();

            ConfManager cm = ConfManager.Instance;

            if (_form_info != null && cm.TriggFixeds.ContainsKey(_form_info.key))
            {
                TriggFixed trigg = cm.TriggFixeds[_form_info.key];
                if (trigg.must != 0)
                {
                    if (trigg.month < 0)
                    {
                        _main_info.Mtrigg.Append(trigg.key);
                    }
                    else
                    {
                        _main_info.Ytrigg.Append(trigg.key);
                    }
                }
            }
        }

        protected void OnClose()
        {
            base.Finish();
        }

        protected override bool OnHandle()
        {
            // Registering OnClose here is what connects the popup's close action to base.Finish.
            _popup_ctrl.Open(null , new UnityAction(OnClose));

            if (_form_info != null)
            {
                _popup_ctrl.StartShow()
                           .PlaySound(_form_info.sound)
                           .SetTitle(_form_info.title)
                           .SetContent(_form_info.content);

                if (_form_info.close > 0)
                {
                    _popup_ctrl.SetClose(_form_info.close);
                }
            }

            return true;
        }

        protected override void OnFinish()
        {
        }
    }
}
