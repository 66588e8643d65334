/*
 * Offers to buy one patent of the college and level chosen by PatentSellTrigger at a random price.
 * Accepting records the sale on the PatentData. Either answer goes through CloseHandler, which
 * restarts the cooldown and ends the event.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using SchoolMaster.Base;
using SchoolMaster.Conf;
using SchoolMaster.Data;

namespace SchoolMaster.Event
{
    public class PatentSellHandler : BasicHandler
    {
        public PatentSellHandler(StageManager stage) : base(stage)
        {
        }

        protected override void OnInit()
        {
            //加载表单数据
            _form_info = ConfManager.Instance.FormInfos["PatentSell"];
        }

        protected override bool OnHandle()
        {
            ConfManager conf_mgr = ConfManager.Instance;
            int colg_id = int.Parse(_event_info.args["colg_id"].ToString());
            int patent_lv = int.Parse(_event_info.args["patent_lv"].ToString());
            CollegeItem colg_conf = conf_mgr.CollegeItems[colg_id];
            PatentLevel patent_conf = conf_mgr.PatentLevels[patent_lv];
            PatentData patent_data = _main_info.CollegeMgr.GetData(colg_id).PatentMgr.GetData(patent_lv);
            // Integer division followed by multiplication rounds the roll down to a multiple of
            // 10000, e.g. 123456 becomes 120000; any roll under 10000 becomes 0.
            int money = CommonTool.Random(patent_conf.sell_dw, patent_conf.sell_up + 1) / 10000 * 10000;
            base.OnHandle();
            _popup_ctrl.StartShow().SetTitle(_form_info.title).SetContent(string.Format(
                LanguageTool.Get(_form_info.content),
                LanguageTool.Get(colg_conf.name), LanguageTool.Get(patent_conf.name), DescribeTool.ValueAddUnit(money)))
            .AddButton(_form_info.first, () => { OnAgreeClick(patent_data, money); })
            .AddButton(_form_info.second, CloseHandler).FinishShow();
            return true;
        }

        private void OnAgreeClick(PatentData data, int money)
        {
            data.Profit(1, money);
            // Both buttons share CloseHandler, so a sale and a refusal set the same cooldown.
            CloseHandler();
        }

        private void CloseHandler()
        {
            ConfManager conf_mgr = ConfManager.Instance;
            // Sets the patent cooldown that PatentSellTrigger waits on before offering again; the
            // range PatentCDTimeMin..PatentCDTimeMax includes the maximum.
            _main_info.Patent.Value = CommonTool.Random(conf_mgr.GetConstInt("PatentCDTimeMin"), conf_mgr.GetConstInt("PatentCDTimeMax") + 1);
            Finish();
        }
    }
}
