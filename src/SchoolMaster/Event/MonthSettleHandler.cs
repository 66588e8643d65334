/*
 * Runs the monthly settlement popup. It totals income and expense, and offers buttons based on
 * whether the sponsorship flag in _main_info.Sponsor is still 0 and whether school money covers
 * the net result. Settling applies the net result and ends the event, while bankruptcy stops the
 * stage and loads the "main" scene. The sponsor button plays a reward ad whose callback adds
 * random sponsor money, sets Sponsor to 1, may raise a partner's relation, and calls OnHandle
 * again to rebuild the popup from the new balance.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using SchoolMaster.Base;
using SchoolMaster.Conf;
using SchoolMaster.Data;

namespace SchoolMaster.Event
{
    public class MonthSettleHandler : BasicHandler
    {
        public MonthSettleHandler(StageManager stage) : base(stage)
        {
        }

        protected override void OnInit()
        {
            //加载表单数据
            _form_info = ConfManager.Instance.FormInfos["MonthSettle"];
        }

        protected override bool OnHandle()
        {
            ConfManager conf_mgr = ConfManager.Instance;
            // income receives GetExpend and profit receives GetIncome, so result is GetIncome
            // minus GetExpend, e.g. 50000 − 80000 = −30000.
            long income = _main_info.GetExpend();
            long profit = _main_info.GetIncome();
            long result = profit - income;
            SchoolLevel level_conf = conf_mgr.SchoolLevels[_main_info.Attr.Level.Value];
            base.OnHandle();
            // Sponsor 0 means the sponsor ad has not yet paid out; the tip quotes the configured
            // minimum and maximum sponsorship.
            if (_main_info.Sponsor.Value == 0)
            {
                //作为提示信息
                string tip_1 = string.Format(DescribeTool.GetShowDesc("SponsorTipDesc"), DescribeTool.ValueAddUnit(level_conf.sponsor_money[0]), DescribeTool.ValueAddUnit(level_conf.sponsor_money[1]));
                // The balance can't absorb the result, e.g. money 20000 with result −30000 leaves
                // −10000, so the settle button is withheld.
                if (_main_info.Attr.Money.Value + result < 0)
                {
                    //作为提示信息
                    string tip_2 = DescribeTool.GetShowDesc("UnableSettleDesc");
                    // Even the maximum sponsorship would not close the gap, e.g. −10000 + 5000 <
                    // 0, so only bankruptcy and the sheet are offered.
                    if (_main_info.Attr.Money.Value + result + level_conf.sponsor_money[1]<0)
                    {
                        //退出破产
                        _popup_ctrl.StartShow().SetTitle(_form_info.title).SetContent(string.Format(
                            LanguageTool.Get(_form_info.content), DescribeTool.ValueAddUnit(profit),
                            DescribeTool.ValueAddUnit(income), DescribeTool.ValueAddUnit(result)) + "\n" + tip_1 + "\n" + tip_2)
                        .AddButton(_form_info.fourth, OnBreakClick).AddButton(_form_info.second, OnSheetClick).FinishShow();
                    }
                    else
                    {
                        //退出破产
                        _popup_ctrl.StartShow().SetTitle(_form_info.title).SetContent(string.Format(
                            LanguageTool.Get(_form_info.content), DescribeTool.ValueAddUnit(profit),
                            DescribeTool.ValueAddUnit(income), DescribeTool.ValueAddUnit(result)) + "\n" + tip_1 + "\n" + tip_2)
                        .AddButton(_form_info.fourth, OnBreakClick).AddButton(_form_info.second, OnSheetClick).AddButton(_form_info.third, OnSponsorClick).FinishShow();
                    }
                }
                else
                {
                    // Money suffices, so settling, the sheet and the sponsor ad are all offered.
                    _popup_ctrl.StartShow().SetTitle(_form_info.title).SetContent(string.Format(
                        LanguageTool.Get(_form_info.content), DescribeTool.ValueAddUnit(profit),
                        DescribeTool.ValueAddUnit(income), DescribeTool.ValueAddUnit(result)) + "\n" + tip_1)
                    .AddButton(_form_info.first, () => { OnSettleClick(result); })
                    .AddButton(_form_info.second, OnSheetClick).AddButton(_form_info.third, OnSponsorClick).FinishShow();
                }
            }
            else
            {
                // Once sponsorship is taken, only settle and sheet are offered, with no bankruptcy
                // button; whether settling goes through is then decided by Money.Check in
                // OnSettleClick.
                _popup_ctrl.StartShow().SetTitle(_form_info.title).SetContent(string.Format(
                LanguageTool.Get(_form_info.content), DescribeTool.ValueAddUnit(profit),
                DescribeTool.ValueAddUnit(income), DescribeTool.ValueAddUnit(result))).AddButton(_form_info.first, () =>
                {
                    OnSettleClick(result);
                }).AddButton(_form_info.second, OnSheetClick).FinishShow();
            }
            return true;
        }

        private void OnSheetClick()
        {
            // Finish is not passed, so viewing the sheet never ends the event.
            UIManage.nInstace.ShowPayPanel(true);
        }

        private void OnBreakClick()
        {
            // Stage work stops before the scene load leaves the game.
            _stage_mgr.StopWork();
            SceneManager.LoadScene("main");
        }

        private void OnSponsorClick()
        {
            // The click is counted before the availability check, so it is recorded even when no
            // ad is ready.
            CallUmeng.Instance.AppendStat("clickAD2", 1);
            if (!AdsControl.Instance.CanReward())
            {
                _stage_mgr.OnSchoolPrompt(DescribeTool.GetShowDesc("SponsorError1"));
                return;
            }
            AdsControl.Instance.ShowReward(OnAdsCallback);
        }

        private void OnSettleClick(long profit)
        {
            // profit here is the net result, and the prompt shows −profit, e.g. 30000 for a −30000
            // result. Finish runs only after the money has changed.
            if (!_main_info.Attr.Money.Check(profit))
            {
                _stage_mgr.OnSchoolPrompt(string.Format(DescribeTool.GetShowDesc("SettleError"), -profit));
                return;
            }
            _main_info.Attr.Money.Change(profit);
            Finish();
        }

        private void OnAdsCallback(string name, AdvertType type)
        {
            if (type == AdvertType.Reward)
            {
                // The flag is set first so that the OnHandle call below takes the branch without
                // sponsor or bankruptcy buttons.
                _main_info.Sponsor.Value = 1;
                ConfManager conf_mgr = ConfManager.Instance;
                long income = _main_info.GetExpend();
                long profit = _main_info.GetIncome();
                // Unlike in OnHandle, result includes current money, so it is the projected
                // balance after settling.
                long result = _main_info.Attr.Money.Value + profit - income;
                long sponsor_money;
                SchoolLevel level_conf = conf_mgr.SchoolLevels[_main_info.Attr.Level.Value];
                // A deficit bigger than the minimum sponsorship raises the lower bound to the
                // deficit; e.g. min 10000, max 50000 and balance −20000 give Random(20000, 50001).
                // A nonnegative balance uses the plain min..max range.
                if (-result > level_conf.sponsor_money[0])
                {
                    sponsor_money = CommonTool.Random((int)-result, level_conf.sponsor_money[1] + 1);
                }
                else
                {
                    sponsor_money = CommonTool.Random(level_conf.sponsor_money[0], level_conf.sponsor_money[1] + 1);
                }
                CooperaData com_sponsor = _main_info.CooperaMgr.GetData(3);
                CooperaData res_sponsor = _main_info.CooperaMgr.GetData(4);
                int total_count = com_sponsor.Count + res_sponsor.Count;
                _main_info.Attr.Money.Change(sponsor_money);
                // total_count is the combined Count of the two cooperation records; with zero, or
                // when a 0..100 roll falls under sponsor_weight, the generic notice is shown.
                // Otherwise the first record is chosen in proportion to its Count, e.g. counts 3
                // and 1 give it 3 of 4 rolls.
                if (total_count == 0 || CommonTool.Random(0, 100) < level_conf.sponsor_weight)
                {
                    string tip = string.Format(DescribeTool.GetShowDesc("SponsorNotify1"), DescribeTool.ValueAddUnit(sponsor_money));
                    TipsPanel.nInstace.ShowOnePanel(DescribeTool.GetShowDesc("SponsorTitle"), tip);
                }
                else if (CommonTool.Random(0, total_count) < com_sponsor.Count)
                {
                    //获取赞助对象
                    List<int> array = new List<int>(com_sponsor.Info.Datas.Keys);
                    // A random key of the chosen record's Info.Datas names the sponsor, whose
                    // relation then gains sponsor_relat through Append.
                    int id = array[CommonTool.Random(0, array.Count)];
                    CooperaItem item_conf = conf_mgr.CooperaItem2s[3][id];
                    string tip = string.Format(DescribeTool.GetShowDesc("SponsorNotify2"), 
                        LanguageTool.Get(item_conf.name), DescribeTool.ValueAddUnit(sponsor_money), level_conf.sponsor_relat);
                    TipsPanel.nInstace.ShowOnePanel(DescribeTool.GetShowDesc("SponsorTitle"), tip);
                    com_sponsor.Info.Append(id, level_conf.sponsor_relat, 100, 0);
                }
                else
                {
                    //获取赞助对象
                    List<int> array = new List<int>(res_sponsor.Info.Datas.Keys);
                    int id = array[CommonTool.Random(0, array.Count)];
                    CooperaItem item_conf = conf_mgr.CooperaItem2s[4][id];
                    string tip = string.Format(DescribeTool.GetShowDesc("SponsorNotify2"),
                        LanguageTool.Get(item_conf.name), DescribeTool.ValueAddUnit(sponsor_money), level_conf.sponsor_relat);
                    TipsPanel.nInstace.ShowOnePanel(DescribeTool.GetShowDesc("SponsorTitle"), tip);
                    res_sponsor.Info.Append(id, level_conf.sponsor_relat, 100, 0);
                }
                // Rebuilds the popup from the updated money and Sponsor value.
                OnHandle();
                CallUmeng.Instance.AppendStat("showAD2", 1);
                return;
            }
            // Any ad result other than Reward leaves the popup as it is and only shows an error
            // prompt.
            CallUmeng.Instance.AppendStat("closeAD2", 1);
            _stage_mgr.OnSchoolPrompt(DescribeTool.GetShowDesc("SponsorError2"));
        }
    }
}
