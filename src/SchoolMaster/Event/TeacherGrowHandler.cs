/*
 * Shows a popup from the TeacherGrow form entry whose one button calls ShowDetails. ShowDetails
 * hands the "datas" dictionary and Finish to the teacher promotion panel; unlike the student
 * handlers, it passes no show type.
 */
using System.Collections.Generic;
using UnityEngine.Events;

namespace SchoolMaster.Event
{

public class TeacherGrowHandler : BasicHandler
{
    public TeacherGrowHandler(StageManager stage) : base(stage)
    {
    }

    protected override void OnInit()
    {
        _form_info = Conf.ConfManager.Instance.FormInfos["TeacherGrow"];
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
        // `as` yields null if the value stored under "datas" has another type, and the panel then
        // receives null.
        Dictionary<int, Dictionary<int, int>> datas =
            _event_info.args["datas"] as Dictionary<int, Dictionary<int, int>>;

        UIManage.nInstace.ShowTeacherPromotionPanel(
            true, datas, Finish);
    }
}
}
