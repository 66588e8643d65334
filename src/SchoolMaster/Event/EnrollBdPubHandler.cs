/*
 * Offers the affordable publicity options for type 1 enrollment as popup buttons. Choosing a paid
 * option spends its cost, rolls a random factor between its min and max, passes the factor to
 * CollegeMgr.EnrollPub and reports the percentage gain. If no paid option is affordable, OnHandle
 * returns false before the popup is opened.
 */
using SchoolMaster.Base;
using SchoolMaster.Conf;
using SchoolMaster.Data;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace SchoolMaster.Event
{
    public class EnrollBdPubHandler : BasicHandler
    {
        public EnrollBdPubHandler(StageManager stage) : base(stage)
        {

        }

        protected override void OnInit()
        {
            _form_info = ConfManager.Instance.FormInfos["EnrollBdPub"];
        }

        protected override bool OnHandle()
        {
            // 统计可用宣传方式数量
            int count = 0;
            ConfManager cm = ConfManager.Instance;
            foreach (EnrollBdPub item in cm.EnrollBdPubs.Values)
            {
                // Only paid options count here, so zero-cost entries on their own never keep the
                // event open.
                if (_main_info.Attr.Money.Check(-item.cost) && item.cost > 0)
                {
                    count++;
                }
            }

            // 没有可用的关闭事件
            if (count == 0)
            {
                return false;
            }

            base.OnHandle();
            _popup_ctrl.StartShow()
                       .SetTitle(_form_info.title)
                       .SetContent(_form_info.content);
            // 遍历添加多个按钮
            foreach (EnrollBdPub conf in cm.EnrollBdPubs.Values)
            {
                // Unlike the count above, this check also lets zero-cost entries through, and
                // OnPubClick treats those as closing without any effect.
                if (_main_info.Attr.Money.Check(-conf.cost))
                {
                    // The foreach variable is new on each iteration, so each button captures its
                    // own id.
                    _popup_ctrl.AddButton(conf.name , () => { OnPubClick(conf.id); });
                }
            }
            _popup_ctrl.FinishShow();
            return true;
        }

        // 选择宣传方式
        private void OnPubClick(int id)
        {
            EnrollBdPub conf = ConfManager.Instance.EnrollBdPubs[id];
            if (conf.cost == 0)
            {
                Finish();
                return;
            }

            _main_info.Attr.Money.Change(-conf.cost);

            float pub = CommonTool.Random(conf.min , conf.max);
            _main_info.CollegeMgr.EnrollPub(1 , conf.id , pub);

            Finish();
            // A factor of 1.257 is shown as (int)(0.257 * 100) = 25, because the fraction is
            // truncated.
            _stage_mgr.OnSchoolPrompt(string.Format(DescribeTool.GetShowDesc("PublicBackDesc") , (int)((pub - 1) * 100)));
        }
    }
}
