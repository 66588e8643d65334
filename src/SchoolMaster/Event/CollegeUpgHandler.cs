/*
 * Lists colleges whose level changed. args["list"] holds college ids, and for each one a line is
 * appended beneath the form content. Each line is formatted from the "CollegeUpgDesc" text with
 * the college name and the name of the level its data holds now.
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
    public class CollegeUpgHandler : BasicHandler
    {
        public CollegeUpgHandler(StageManager stage) : base(stage)
        {
        }

        protected override void OnInit()
        {
            //加载表单数据
            _form_info = ConfManager.Instance.FormInfos["CollegeUpg"];
        }

        protected override bool OnHandle()
        {
            ConfManager conf_mgr  = ConfManager.Instance;
            // args["list"] must be a List<int>; with any other type the as-cast yields null and
            // the foreach throws. An empty list shows only the header text.
            List<int> list = _event_info.args["list"] as List<int>;
            CollegeData colg_data;
            CollegeItem item_conf;
            CollegeLevel level_conf;
            string desc = LanguageTool.Get(conf_mgr.GetShowDesc("CollegeUpgDesc"));
            StringBuilder sbuild = new StringBuilder(LanguageTool.Get(_form_info.content));
            foreach (int kind in list)
            {
                colg_data = _main_info.CollegeMgr.GetData(kind);
                item_conf = conf_mgr.CollegeItems[kind];
                // The level name comes from the level stored in the college data at display time,
                // not from any value carried by the event.
                level_conf= conf_mgr.CollegeLevels[colg_data.Attr.Level.Value];
                sbuild.Append("\n");
                sbuild.Append(string.Format(desc, 
                    LanguageTool.Get(item_conf.name), LanguageTool.Get(level_conf.name)));
            }
            base.OnHandle();
            _popup_ctrl.StartShow().SetTitle(_form_info.title).SetContent(
                sbuild.ToString())
            .AddButton(_form_info.first, Finish).FinishShow();
            return true;
        }
    }
}
