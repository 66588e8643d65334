/*
 * Lists teachers grouped by college. args["dict"] maps college ids to TeacherNpc lists, and the
 * header is the form content formatted with the total count. Beneath it, each college gets a line
 * with its name followed by the teacher names.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using SchoolMaster.Base;
using SchoolMaster.Conf;
using SchoolMaster.Data;

namespace SchoolMaster.Event
{
    public class TeacherRetHandler : BasicHandler
    {
        public TeacherRetHandler(StageManager stage) : base(stage)
        {
        }

        protected override void OnInit()
        {
            //加载表单数据
            _form_info = ConfManager.Instance.FormInfos["TeacherRet"];
        }

        protected override bool OnHandle()
        {
            int total_num = 0;
            CollegeItem item_conf;
            ConfManager conf_mgr = ConfManager.Instance;
            StringBuilder sbuild = new StringBuilder();
            // The argument must be a Dictionary<int, List<TeacherNpc>>; otherwise the as-cast
            // gives null and the loop throws.
            Dictionary<int, List<TeacherNpc>> ret_dict = _event_info.args["dict"] as Dictionary<int, List<TeacherNpc>>;
            foreach (KeyValuePair<int, List<TeacherNpc>> item in ret_dict)
            {
                total_num += item.Value.Count;
                item_conf = conf_mgr.CollegeItems[item.Key];
                sbuild.Append("\n");//换行
                sbuild.Append(LanguageTool.Get(item_conf.name));
                sbuild.Append(":");
                // Each name is followed by a space; e.g. {1: [A, B], 2: [C]} gives a total of 3
                // and the lines "\nName1:A B " and "\nName2:C ".
                foreach (TeacherNpc npc_data in item.Value)
                {
                    sbuild.Append(LanguageTool.Get(npc_data.Name));
                    sbuild.Append(" ");
                }
            }
            base.OnHandle();
            _popup_ctrl.StartShow().SetTitle(_form_info.title).SetContent(
                string.Format(LanguageTool.Get(_form_info.content), total_num) + sbuild.ToString())
            .AddButton(_form_info.first, Finish).FinishShow();
            return true;
        }
    }
}
