/*
 * Settles a warning whose correction period has ended. If the problem is fixed, the player
 * confirms and the correction ends; otherwise a fine is shown. With enough money, the only button
 * pays the fine and ends the correction. Without enough money, the only button stops the stage and
 * loads the "main" scene.
 */
using SchoolMaster.Conf;
using SchoolMaster.Data;

namespace SchoolMaster.Event
{
    /// <summary>
    /// 警告惩罚事件
    /// </summary>
    public class WarnPunishHandler : BasicHandler
    {
        public WarnPunishHandler(StageManager stage) : base (stage)
        {
        }

        protected override void OnInit()
        {
            //初始化显示框配置
            _form_info = ConfManager.Instance.FormInfos["WarnPunish"];
        }

        protected override bool OnHandle()
        {
            var mgr = ConfManager.Instance;
            //获取警告配置
            int kind = int.Parse(_event_info.args["kind"].ToString());
            var conf = mgr.WarningKinds[kind];
            base.OnHandle();
            //整改正确
            if (CheckCorrect(conf))
            {
                _popup_ctrl.StartShow()
                .SetTitle(_form_info.title)
                .SetContent(conf.correct_desc)
                .AddButton(_form_info.first, OnOKClick)
                .FinishShow();
            }
            //整改不正确
            else
            {
                //获取警告罚款
                int fine = mgr.WarningFines[kind][_main_info.Attr.Level.Value].fine;
                //交纳罚款按钮可用
                if (_main_info.Attr.Money.Check(-fine))
                {
                    // The fine comes from WarningFines, indexed by kind and then by the current
                    // Attr.Level value; the pay button is offered only when Money.Check allows the
                    // deduction.
                    _popup_ctrl.StartShow()
                    .SetTitle(_form_info.title)
                    .SetContent(string.Format(LanguageTool.Get(conf.ncorrect_desc), DescribeTool.ValueAddUnit(fine)))
                    .AddButton(_form_info.second, OnPayClick)
                    .FinishShow();
                }
                //否则，交纳罚款按钮不可用，强制退出游戏
                else
                {
                    // ncorrect_desc is a localized format string whose placeholder receives the
                    // fine with its unit, the same text as the pay case but with the quit button.
                    _popup_ctrl.StartShow()
                    .SetTitle(_form_info.title)
                    .SetContent(string.Format(LanguageTool.Get(conf.ncorrect_desc), DescribeTool.ValueAddUnit(fine)))
                    .AddButton(_form_info.third, OnBreakClick)
                    .FinishShow();
                }
            }
            return true;
        }

        private void OnOKClick()
        {
            int kind = int.Parse(_event_info.args["kind"].ToString());
            //完成整改
            _main_info.WarningMgr.GetData(kind).EndCorrect();
            //完成封装
            Finish();
        }

        private void OnPayClick()
        {
            var mgr = ConfManager.Instance;
            //获取警告罚款
            int kind = int.Parse(_event_info.args["kind"].ToString());
            // The fine is looked up again at click time, using the level as it is then.
            int fine = mgr.WarningFines[kind][_main_info.Attr.Level.Value].fine;
            var data = _main_info.WarningMgr.GetData(kind);
            //减少资金
            _main_info.Attr.Money.Change(-fine);
            //完成整改
            data.EndCorrect();
            //完成封装
            Finish();
        }

        /// <summary>
        /// Stops the stage and returns to the "main" scene without ending the correction or taking
        /// any money.
        /// </summary>
        private void OnBreakClick()
        {
            //停止工作
            _stage_mgr.StopWork();
            //返回主页
            UnityEngine.SceneManagement.SceneManager.LoadScene("main");
        }

        /// <summary>
        /// 检查整改结果
        /// </summary>
        private bool CheckCorrect(WarningKind conf)
        {
            // Kinds not listed count as corrected, the opposite default from
            // WarnAppearTrigger.CheckWarn, so they take the OK path.
            switch ((WarningType)conf.kind)
            {
                case WarningType.Dormtry1NotEnough:
                    return _main_info.DormtryMgr.GetData(1).Enough();
                case WarningType.TeacherNotEnough:
                    return _main_info.CollegeMgr.TeacherEnough();
            }
            return true;
        }
    }
}
