/*
 * Reports the student counts for types 1, 2 and 3 together with the fee total from CollegeMgr. The
 * button ends the event, refreshes student data, credits the fee to the school's money and opens
 * the report panel.
 */
using SchoolMaster.Base;
using SchoolMaster.Conf;
using SchoolMaster.Data;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace SchoolMaster.Event
{
    public class EnrollReportHandler : BasicHandler
    {
        public EnrollReportHandler(StageManager stage) : base(stage)
        {

        }

        protected override void OnInit()
        {
            _form_info = ConfManager.Instance.FormInfos["EnrollReport"];
        }

        protected override bool OnHandle()
        {
            CollegeMgr mgr = _main_info.CollegeMgr;
            // The fee is computed once here and captured by the button's lambda, so the amount
            // credited is the one shown in the popup even if CollegeMgr changes in between.
            long fee = mgr.GetStuFee();
            int studentBd = mgr.GetStuCount(1);
            int studentMd = mgr.GetStuCount(2);
            int studentDd = mgr.GetStuCount(3);
            base.OnHandle();
            _popup_ctrl.StartShow()
                       .SetTitle(_form_info.title)
                       .SetContent(string.Format(LanguageTool.Get(_form_info.content) , studentBd , studentMd , studentDd , DescribeTool.ValueAddUnit(fee)))
                       .AddButton(_form_info.first , () => { ShowDetails(fee); })
                       .FinishShow();
            return true;
        }

        public void ShowDetails(long fee)
        {
            Finish();
            _main_info.DoStudentChange();
            _main_info.Attr.Money.Change(fee);
            UIManage.nInstace.ShowReportPanel(true);
        }
    }
}
