/*
 * Shows a popup from the StudentGrow form entry whose one button calls ShowDetails. ShowDetails
 * passes the "datas" dictionary and Finish to the student promotion panel in 学生晋级 mode.
 */
using System.Collections.Generic;
using UnityEngine.Events;

namespace SchoolMaster.Event
{

public class StudentGrowHandler : BasicHandler
{
    public StudentGrowHandler(StageManager stage) : base(stage)
    {
    }

    protected override void OnInit()
    {
        _form_info = Conf.ConfManager.Instance.FormInfos["StudentGrow"];
    }

    protected override bool OnHandle()
    {
        base.OnHandle();
        _popup_ctrl.StartShow()
            .SetTitle(_form_info.title)
            .SetContent(_form_info.content)
            .AddButton(_form_info.first, ShowDetails)
            .FinishShow();

        return true;
    }

    public void ShowDetails()
    {
        // `as` returns null when "datas" is not a Dictionary<int, Dictionary<int, int>>, and the
        // panel then receives null.
        Dictionary<int, Dictionary<int, int>> datas = 
            _event_info.args["datas"] as Dictionary<int, Dictionary<int, int>>;

        UIManage.nInstace.ShowStudentPromotionPanel(
            true, datas, Finish, StudentPromotionPanel.ShowType.学生晋级);
    }


}
}
