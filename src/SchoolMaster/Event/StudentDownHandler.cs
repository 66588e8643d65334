/*
 * Turns a StudentDown event into a popup built from the StudentDown form entry. The popup's one
 * button calls ShowDetails, which opens the student promotion panel in 学生降级 mode and gives it
 * Finish as its callback.
 */
using System.Collections.Generic;
using UnityEngine.Events;

namespace SchoolMaster.Event
{

public class StudentDownHandler : BasicHandler
{
    public StudentDownHandler(StageManager stage) : base(stage)
    {
    }

    protected override void OnInit()
    {
        _form_info = Conf.ConfManager.Instance.FormInfos["StudentDown"];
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
        // StudentDownTrigger stores this value under "datas"; `as` gives null if the stored value
        // has any other type, and the panel then receives that null.
        Dictionary<int, Dictionary<int, int>> datas =
            _event_info.args["datas"] as Dictionary<int, Dictionary<int, int>>;

        UIManage.nInstace.ShowStudentPromotionPanel(
            true, datas, Finish, StudentPromotionPanel.ShowType.学生降级);
    }
}
}
