/*
 * Does nothing while the Patent cooldown is above zero. Otherwise it counts each college's patents
 * whose Count exceeds Apply, picks one with a two-stage roll weighted by those counts (college
 * first, then level), and queues a "PatentSell" event with colg_id and patent_lv.
 */
using System.Collections.Generic;
using UnityEngine;
using SchoolMaster.Base;
using SchoolMaster.Data;
using SchoolMaster.Conf;

namespace SchoolMaster.Event
{
    public class PatentSellTrigger : BasicTrigger
    {
        public PatentSellTrigger(StageManager stage) : base(stage)
        {
        }

        protected override void OnWork()
        {
            if (_main_info.Patent.Value > 0)
            {
                return;
            }
            int total_unapply = 0;
            ConfManager conf_mgr = ConfManager.Instance;
            int unapply_count;
            //记录所有学院无申请专利数
            Dictionary<int, int> unapply_dict = new Dictionary<int, int>();
            //记录无申请专利学院下各树等级的专利数
            Dictionary<int, Dictionary<int, int>> unapply_nums = new Dictionary<int, Dictionary<int, int>>();
            int random;
            foreach (CollegeData colg_data in _main_info.CollegeMgr.Datas.Values)
            {
                unapply_dict[colg_data.Attr.Ident] = 0;
                unapply_nums[colg_data.Attr.Ident] = new Dictionary<int, int>();
                foreach (PatentData patent_data in colg_data.PatentMgr.Datas.Values)
                {
                    // Only levels with unapplied patents enter unapply_nums; a college without any
                    // stays in unapply_dict at 0 and can never be picked, since random < 0 fails.
                    if (patent_data.Count > patent_data.Apply)
                    {
                        unapply_count = patent_data.Count - patent_data.Apply;
                        total_unapply += unapply_count;
                        unapply_dict[colg_data.Attr.Ident] += unapply_count;
                        unapply_nums[colg_data.Attr.Ident][patent_data.Level] = unapply_count;
                    }
                }
            }//没有尚未申请的专利
            if (total_unapply == 0)
            {
                return;
            }
            int colg_id = 0;
            int patent_lv = 0;
            // The walk subtracts each weight until the roll falls below one: with weights 3 and 2
            // and a roll of 4, it skips the first (4 − 3 = 1) and picks the second (1 < 2).
            random = CommonTool.Random(0, total_unapply);
            foreach (KeyValuePair<int, int> item1 in unapply_dict)
            {
                if (random < item1.Value)
                {
                    // The second roll is within the chosen college's own total, and the same walk
                    // then picks a level.
                    random = CommonTool.Random(0, item1.Value);
                    foreach (KeyValuePair<int, int> item2 in unapply_nums[item1.Key])
                    {
                        if (random < item2.Value)
                        {
                            colg_id = item1.Key;
                            patent_lv = item2.Key;
                            break;
                        }
                        random -= item2.Value;
                    }
                    break;
                }
                random -= item1.Value;
            }
            EventInfo evt = _event_mgr.AllocEvent();
            evt.args["colg_id"] = colg_id;
            evt.args["patent_lv"] = patent_lv;
            evt.name = "PatentSell";
            _event_mgr.AppendEvent(evt);
        }
    }
}
