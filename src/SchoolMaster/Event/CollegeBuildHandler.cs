/*
 * Reports a built college. args["id"] keys both the college's runtime data and its CollegeItems
 * entry, and the text shows the college name and its current teacher count. The single button
 * opens that college's panel.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using SchoolMaster.Base;
using SchoolMaster.Conf;
using SchoolMaster.Data;

namespace SchoolMaster.Event
{
    public class CollegeBuildHandler : BasicHandler
    {
        public CollegeBuildHandler(StageManager stage) : base(stage)
        {
        }

        protected override void OnInit()
        {
            //加载表单数据
            _form_info = ConfManager.Instance.FormInfos["CollegeBuild"];
        }

        protected override bool OnHandle()
        {
            ConfManager conf_mgr = ConfManager.Instance;
            int id = int.Parse(_event_info.args["id"].ToString());
            CollegeData data = _main_info.CollegeMgr.GetData(id);
            CollegeItem item_conf = conf_mgr.CollegeItems[id];
            base.OnHandle();
            _popup_ctrl.StartShow().SetTitle(_form_info.title).SetContent(string.Format(
                LanguageTool.Get(_form_info.content),
                LanguageTool.Get(item_conf.name), data.TeacherMgr.GetCount()))
            .AddButton(_form_info.first, () =>
            {
                // The lambda captures id so the panel opens on the same college; Finish is passed
                // along, so the event ends through the panel rather than the popup.
                OnWatchClick(id);
            }).FinishShow();
            return true;
        }

        private void OnWatchClick(int id)
        {
            UIManage.nInstace.ShowCollegePanel(true, id, Finish);
        }
    }
}
