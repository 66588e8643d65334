/*
 * Runs the main game session: it builds the school data, the game clock and the event queue, links
 * them together, and drives the clock from a coroutine. Awake subscribes to the school data and
 * clock events. It registers named triggers with the event producer and named handlers with the
 * event manager. Most school data events are not handled here; they are turned into named events
 * and queued for the handler with that name. Each in-game day, the producer runs and then the
 * event manager is started. Callers must pick a save slot with StartOld or StartNew, then control
 * the clock with StartWork, PauseWork, ContiWork and StopWork. SaveUrl and RankUrl build signed
 * query strings for the score and ranking server.
 */
using System;
using System.Collections;
using SchoolMaster.Base;
using SchoolMaster.Conf;
using SchoolMaster.Data;
using UnityEngine;

public class StageManager : MonoBehaviour
{
    //每天时长
    public float DayLength = 1.0f;

    /// <summary>
    /// Set in Awake; if more than one StageManager wakes, the last one to do so is kept.
    /// </summary>
    public static StageManager Instance;

    //弹窗控制器
    public PopupControl PopupControl;
    //布局控制器
    public LayoutControl LayoutControl;

    //学校数据
    private SchoolData     _school_data;
    public SchoolData School
    {
        get { return _school_data; }
    }

    //时间管理器
    private TimeManager    _time_manager;
    public TimeManager TimeMgr
    {
        get { return _time_manager; }
    }

    //事件管理器
    private EventManager _event_manager;
    public EventManager EventMgr
    {
        get { return _event_manager; }
    }

    //事件生成器
    private EventProducer _event_producer;
    public EventProducer EventPdr
    {
        get { return _event_producer; }
    }
    
    //工作任务
    private TaskService.Task _work_task;

    /// <summary>
    /// Wiring happens once, here, before any save is loaded or created. SchoolData gets the same
    /// TimeManager whose day, month and year events are subscribed below. Every handler and trigger
    /// is given this manager, so it can reach School, TimeMgr, EventMgr and EventPdr.
    /// </summary>
    void Awake()
    {
        Instance = this;

        _time_manager = new TimeManager();
        _event_manager = new EventManager(this);
        _event_producer = new EventProducer(this);

        _school_data = new SchoolData(_time_manager);

        _time_manager.OnDayChange += OnDayChange;
        _time_manager.OnMonthChange += OnMonthChange;
        _time_manager.OnYearChange += OnYearChange;

        _school_data.Attr.Name.OnValueChange += OnNameChange;
        _school_data.Attr.Money.OnValueChange += OnMoneyChange;
        _school_data.Attr.Level.OnValueChange += OnLevelChange;

        _school_data.OnMoneyWarning += OnMoneyWarning;
        _school_data.OnTeacherChange += OnTeacherChange;
        _school_data.OnStudentChange += OnStudentChange;

        _school_data.OnCollegeBuild += OnCollegeBuild;
        _school_data.OnCooperaUnlock += OnCooperaUnlock;
        _school_data.OnCooperaArrive += OnCooperaArrive;
        _school_data.OnCanteenEnter += OnCanteenEnter;
        _school_data.OnCanteenLeave += OnCanteenLeave;
        _school_data.OnCanteenUpgrade += OnCanteenUpgrade;
        _school_data.OnDormtryUpgrade += OnDormtryUpgrade;
        _school_data.OnDormtryExpend += OnDormtryExpend;
        _school_data.OnLibraryBuild += OnLibraryBuild;
        _school_data.OnLibraryUpgrade += OnLibraryUpgrade;
        _school_data.OnStadiumBuild += OnStadiumBuild;
        _school_data.OnStadiumUpgrade += OnStadiumUpgrade;
        _school_data.OnAssociaBuild += OnAssociaBuild;
        _school_data.OnAssociaUnlock += OnAssociaUnlock;
        _school_data.OnAssociaUpgrade += OnAssociaUpgrade;
        _school_data.OnServiceBuild += OnServiceBuild;
        _school_data.OnServiceUpgrade += OnServiceUpgrade;
        _school_data.OnLogistcBuild += OnLogistcBuild;
        _school_data.OnLogistcUpgrade += OnLogistcUpgrade;
        _school_data.OnElectivUnlock += OnElectivUnlock;
        _school_data.OnCbuildBuild += OnCbuildBuild;
        _school_data.OnCbuildUpgrade += OnCbuildUpgrade;

        _school_data.OnSubjectOpen += OnSubjectOpen;
        _school_data.OnProjectPause += OnProjectPause;
        _school_data.OnProjectOver += OnProjectOver;
        _school_data.OnProjectPrize += OnProjectPrize;
        _school_data.OnSchoolPrompt += OnSchoolPrompt;
        _school_data.OnSchoolNotify += OnSchoolNotify;

        // The task wraps WorkThread, with WorkFinish as its finish callback. It is not started
        // here; StartWork calls Start on it.
        _work_task = TaskService.Instance.CreateTask(WorkThread, WorkFinish, false);

        // Triggers are keyed by their own names in the producer, separate from the handler keys in
        // the event manager. Most names appear in both tables.
        _event_producer.RegisterTrigger("Teach1Start", new SchoolMaster.Event.Teach1StartTrigger(this));
        _event_producer.RegisterTrigger("Teach1End", new SchoolMaster.Event.Teach1EndTrigger(this));
        _event_producer.RegisterTrigger("Teach2Start", new SchoolMaster.Event.Teach2StartTrigger(this));
        _event_producer.RegisterTrigger("Teach2End", new SchoolMaster.Event.Teach2EndTrigger(this));
        // StudentGrow1 and StudentGrow2 each get a separate instance of the same trigger type, and
        // the same goes for StudentDown1/2 and TeacherGrow1/2. Only one StudentGrow, StudentDown
        // and TeacherGrow handler is registered further down.
        _event_producer.RegisterTrigger("StudentGrow1", new SchoolMaster.Event.StudentGrowTrigger(this));
        _event_producer.RegisterTrigger("StudentGrow2", new SchoolMaster.Event.StudentGrowTrigger(this));
        _event_producer.RegisterTrigger("StudentDown1", new SchoolMaster.Event.StudentDownTrigger(this));
        _event_producer.RegisterTrigger("StudentDown2", new SchoolMaster.Event.StudentDownTrigger(this));
        _event_producer.RegisterTrigger("TeacherGrow1", new SchoolMaster.Event.TeacherGrowTrigger(this));
        _event_producer.RegisterTrigger("TeacherGrow2", new SchoolMaster.Event.TeacherGrowTrigger(this));
        _event_producer.RegisterTrigger("EnrollBdPlan", new SchoolMaster.Event.EnrollBdPlanTrigger(this));
        _event_producer.RegisterTrigger("EnrollBdPub", new SchoolMaster.Event.EnrollBdPubTrigger(this));
        _event_producer.RegisterTrigger("EnrollBdAdm", new SchoolMaster.Event.EnrollBdAdmTrigger(this));
        _event_producer.RegisterTrigger("EnrollMdPlan", new SchoolMaster.Event.EnrollMdPlanTrigger(this));
        _event_producer.RegisterTrigger("EnrollMdTest", new SchoolMaster.Event.EnrollMdTestTrigger(this));
        _event_producer.RegisterTrigger("EnrollMdAdm", new SchoolMaster.Event.EnrollMdAdmTrigger(this));
        _event_producer.RegisterTrigger("EnrollDdPlan", new SchoolMaster.Event.EnrollDdPlanTrigger(this));
        _event_producer.RegisterTrigger("EnrollDdTest", new SchoolMaster.Event.EnrollDdTestTrigger(this));
        _event_producer.RegisterTrigger("EnrollDdAdm", new SchoolMaster.Event.EnrollDdAdmTrigger(this));
        _event_producer.RegisterTrigger("EnrollReport", new SchoolMaster.Event.EnrollReportTrigger(this));
        _event_producer.RegisterTrigger("DepartBdStu", new SchoolMaster.Event.DepartBdStuTrigger(this));
        _event_producer.RegisterTrigger("DepartMdStu", new SchoolMaster.Event.DepartMdStuTrigger(this));
        _event_producer.RegisterTrigger("DepartDdStu", new SchoolMaster.Event.DepartDdStuTrigger(this));
        _event_producer.RegisterTrigger("MonthSettle", new SchoolMaster.Event.MonthSettleTrigger(this));
        _event_producer.RegisterTrigger("ActivityPlan", new SchoolMaster.Event.ActivityPlanTrigger(this));
        _event_producer.RegisterTrigger("ActivityHold", new SchoolMaster.Event.ActivityHoldTrigger(this));
        _event_producer.RegisterTrigger("PatentSell", new SchoolMaster.Event.PatentSellTrigger(this));
        _event_producer.RegisterTrigger("SchoolUpg", new SchoolMaster.Event.SchoolUpgTrigger(this));
        _event_producer.RegisterTrigger("CollegeUpg", new SchoolMaster.Event.CollegeUpgTrigger(this));
        _event_producer.RegisterTrigger("TeacherRet", new SchoolMaster.Event.TeacherRetTrigger(this));
        _event_producer.RegisterTrigger("ThingCalc", new SchoolMaster.Event.ThingCalcTrigger(this));
        _event_producer.RegisterTrigger("WarnAppear", new SchoolMaster.Event.WarnAppearTrigger(this));
        _event_producer.RegisterTrigger("WarnPunish", new SchoolMaster.Event.WarnPunishTrigger(this));

        // Handler keys must match, exactly, the evt.name strings set by the queuing methods in
        // this class; a name with no handler here has nothing to receive it.
        _event_manager.RegisterHandler("Teach1Start", new SchoolMaster.Event.Teach1StartHandler(this));
        _event_manager.RegisterHandler("Teach1End", new SchoolMaster.Event.Teach1EndHandler(this));
        _event_manager.RegisterHandler("Teach2Start", new SchoolMaster.Event.Teach2StartHandler(this));
        _event_manager.RegisterHandler("Teach2End", new SchoolMaster.Event.Teach2EndHandler(this));
        _event_manager.RegisterHandler("StudentGrow", new SchoolMaster.Event.StudentGrowHandler(this));
        _event_manager.RegisterHandler("StudentDown", new SchoolMaster.Event.StudentDownHandler(this));
        _event_manager.RegisterHandler("TeacherGrow", new SchoolMaster.Event.TeacherGrowHandler(this));
        _event_manager.RegisterHandler("EnrollBdPlan", new SchoolMaster.Event.EnrollBdPlanHandler(this));
        _event_manager.RegisterHandler("EnrollBdPub", new SchoolMaster.Event.EnrollBdPubHandler(this));
        _event_manager.RegisterHandler("EnrollBdAdm", new SchoolMaster.Event.EnrollBdAdmHandler(this));
        _event_manager.RegisterHandler("EnrollMdPlan", new SchoolMaster.Event.EnrollMdPlanHandler(this));
        _event_manager.RegisterHandler("EnrollMdTest", new SchoolMaster.Event.EnrollMdTestHandler(this));
        _event_manager.RegisterHandler("EnrollMdAdm", new SchoolMaster.Event.EnrollMdAdmHandler(this));
        _event_manager.RegisterHandler("EnrollDdPlan", new SchoolMaster.Event.EnrollDdPlanHandler(this));
        _event_manager.RegisterHandler("EnrollDdTest", new SchoolMaster.Event.EnrollDdTestHandler(this));
        _event_manager.RegisterHandler("EnrollDdAdm", new SchoolMaster.Event.EnrollDdAdmHandler(this));
        _event_manager.RegisterHandler("EnrollReport", new SchoolMaster.Event.EnrollReportHandler(this));
        _event_manager.RegisterHandler("DepartBdStu", new SchoolMaster.Event.DepartBdStuHandler(this));
        _event_manager.RegisterHandler("DepartMdStu", new SchoolMaster.Event.DepartMdStuHandler(this));
        _event_manager.RegisterHandler("DepartDdStu", new SchoolMaster.Event.DepartDdStuHandler(this));
        _event_manager.RegisterHandler("MonthSettle", new SchoolMaster.Event.MonthSettleHandler(this));
        _event_manager.RegisterHandler("ActivityPlan", new SchoolMaster.Event.ActivityPlanHandler(this));
        _event_manager.RegisterHandler("ActivityHold", new SchoolMaster.Event.ActivityHoldHandler(this));
        _event_manager.RegisterHandler("PatentSell", new SchoolMaster.Event.PatentSellHandler(this));
        // FuncUnlock has no trigger; its events come only from OnLevelChange.
        _event_manager.RegisterHandler("FuncUnlock", new SchoolMaster.Event.FuncUnlockHandler(this));
        _event_manager.RegisterHandler("SchoolUpg", new SchoolMaster.Event.SchoolUpgHandler(this));
        _event_manager.RegisterHandler("CollegeUpg", new SchoolMaster.Event.CollegeUpgHandler(this));
        _event_manager.RegisterHandler("TeacherRet", new SchoolMaster.Event.TeacherRetHandler(this));

        // Handlers from here down to CbuildUpgrade, and SubjectOpen through ProjectPrize, have no
        // trigger. Their events come from the SchoolData callbacks below that queue them.
        _event_manager.RegisterHandler("CollegeBuild", new SchoolMaster.Event.CollegeBuildHandler(this));
        _event_manager.RegisterHandler("CooperaUnlock", new SchoolMaster.Event.CooperaUnlockHandler(this));
        _event_manager.RegisterHandler("CooperaArrive", new SchoolMaster.Event.CooperaArriveHandler(this));
        _event_manager.RegisterHandler("CanteenEnter", new SchoolMaster.Event.CanteenEnterHandler(this));
        _event_manager.RegisterHandler("CanteenLeave", new SchoolMaster.Event.CanteenLeaveHandler(this));
        _event_manager.RegisterHandler("CanteenUpgrade", new SchoolMaster.Event.CanteenUpgradeHandler(this));
        _event_manager.RegisterHandler("DormtryUpgrade", new SchoolMaster.Event.DormtryUpgradeHandler(this));
        _event_manager.RegisterHandler("DormtryExpend", new SchoolMaster.Event.DormtryExpendHandler(this));
        _event_manager.RegisterHandler("LibraryBuild", new SchoolMaster.Event.LibraryBuildHandler(this));
        _event_manager.RegisterHandler("LibraryUpgrade", new SchoolMaster.Event.LibraryUpgradeHandler(this));
        _event_manager.RegisterHandler("StadiumBuild", new SchoolMaster.Event.StadiumBuildHandler(this));
        _event_manager.RegisterHandler("StadiumUpgrade", new SchoolMaster.Event.StadiumUpgradeHandler(this));
        _event_manager.RegisterHandler("AssociaBuild", new SchoolMaster.Event.AssociaBuildHandler(this));
        _event_manager.RegisterHandler("AssociaUnlock", new SchoolMaster.Event.AssociaUnlockHandler(this));
        _event_manager.RegisterHandler("AssociaUpgrade", new SchoolMaster.Event.AssociaUpgradeHandler(this));
        _event_manager.RegisterHandler("ServiceBuild", new SchoolMaster.Event.ServiceBuildHandler(this));
        _event_manager.RegisterHandler("ServiceUpgrade", new SchoolMaster.Event.ServiceUpgradeHandler(this));
        _event_manager.RegisterHandler("LogistcBuild", new SchoolMaster.Event.LogistcBuildHandler(this));
        _event_manager.RegisterHandler("LogistcUpgrade", new SchoolMaster.Event.LogistcUpgradeHandler(this));
        _event_manager.RegisterHandler("ElectivUnlock", new SchoolMaster.Event.ElectivUnlockHandler(this));
        _event_manager.RegisterHandler("CbuildBuild", new SchoolMaster.Event.CbuildBuildHandler(this));
        _event_manager.RegisterHandler("CbuildUpgrade", new SchoolMaster.Event.CbuildUpgradeHandler(this));

        _event_manager.RegisterHandler("SubjectOpen", new SchoolMaster.Event.SubjectOpenHandler(this));
        _event_manager.RegisterHandler("ProjectPause", new SchoolMaster.Event.ProjectPauseHandler(this));
        _event_manager.RegisterHandler("ProjectOver", new SchoolMaster.Event.ProjectOverHandler(this));
        _event_manager.RegisterHandler("ProjectPrize", new SchoolMaster.Event.ProjectPrizeHandler(this));
        _event_manager.RegisterHandler("ThingCalc", new SchoolMaster.Event.ThingCalcHandler(this));
        _event_manager.RegisterHandler("WarnAppear", new SchoolMaster.Event.WarnAppearHandler(this));
        _event_manager.RegisterHandler("WarnPunish", new SchoolMaster.Event.WarnPunishHandler(this));
    }

    /// <summary>
    /// The producer's Work runs before the manager's Start, so whatever the producer does for the
    /// new day is done before the manager is started.
    /// </summary>
    void OnDayChange()
    {
        _event_producer.Work();
        _event_manager.Start();
    }

    void OnMonthChange()
    {
    
    }

    void OnYearChange()
    {

    }

    void OnNameChange(string old, string now)
    {
        LayoutControl.RefreshName(now);
    }

    void OnMoneyChange(long old, long now)
    {
        LayoutControl.RefreshMoney(now);
    }

    /// <summary>
    /// Besides refreshing the level display, this queues one FuncUnlock event for each FuncDesc
    /// whose limit equals the new level. For example, a level change from 2 to 3 queues an event
    /// for every entry with limit 3. A jump from 2 to 4 matches only limit 4, so entries with limit
    /// 3 are never queued. A level that goes down also queues entries for the lower value.
    /// </summary>
    void OnLevelChange(int old, int now)
    {
        LayoutControl.RefreshLevel(now);

        foreach (FuncDesc desc in ConfManager.Instance.FuncDescs.Values)
        {
            // An exact match, not a "less than or equal" test, so each unlock depends on passing
            // through its exact level value.
            if (desc.limit == now)
            {
                EventInfo evt = _event_manager.AllocEvent();

                evt.args["key"] = desc.key;
                evt.name = "FuncUnlock";

                _event_manager.AppendEvent(evt);
            }
        }
    }

    void OnMoneyWarning(bool info)
    {
        UIManage.nInstace.ShowWarningBtn(info);
    }

    void OnTeacherChange(int info)
    {
        LayoutControl.RefreshTeacher(info);
    }

    void OnStudentChange(int info)
    {
        LayoutControl.RefreshStudent(info);
    }

    /// <summary>
    /// Each queuing callback follows the same pattern: take an event from AllocEvent, put the
    /// SchoolData value in args under "id", set name to the handler key, and pass it to
    /// AppendEvent. The name string must match a key registered in Awake.
    /// </summary>
    void OnCollegeBuild(int info)
    {
        EventInfo evt = _event_manager.AllocEvent();

        evt.args["id"] = info;
        evt.name = "CollegeBuild";

        _event_manager.AppendEvent(evt);
    }

    void OnCooperaUnlock(int info)
    {
        EventInfo evt = _event_manager.AllocEvent();

        evt.args["id"] = info;
        evt.name = "CooperaUnlock";

        _event_manager.AppendEvent(evt);
    }

    /// <summary>
    /// Unlike its neighbours, this callback queues nothing and shows the text at once.
    /// </summary>
    void OnCooperaArrive(int info)
    {
        ConfManager conf = ConfManager.Instance;
        // The id indexes CooperaItem1s, and the item's kind indexes CooperaKinds. The arrive_desc
        // template is localized and then formatted with the localized item name as its first
        // argument.
        CooperaItem item = conf.CooperaItem1s[info];
        string text = string.Format(LanguageTool.Get(conf.CooperaKinds[item.kind].arrive_desc),
            LanguageTool.Get(item.name));

        PanelAnima.nInstace.ShowText1(text);
    }

    void OnCanteenEnter(int info)
    {
        EventInfo evt = _event_manager.AllocEvent();

        evt.args["id"] = info;
        evt.name = "CanteenEnter";

        _event_manager.AppendEvent(evt);
    }

    void OnCanteenLeave(int info)
    {
        EventInfo evt = _event_manager.AllocEvent();

        evt.args["id"] = info;
        evt.name = "CanteenLeave";

        _event_manager.AppendEvent(evt);
    }

    void OnCanteenUpgrade(int info)
    {
        EventInfo evt = _event_manager.AllocEvent();

        evt.args["id"] = info;
        evt.name = "CanteenUpgrade";

        _event_manager.AppendEvent(evt);
    }

    void OnDormtryUpgrade(int info)
    {
        EventInfo evt = _event_manager.AllocEvent();

        evt.args["id"] = info;
        evt.name = "DormtryUpgrade";

        _event_manager.AppendEvent(evt);
    }

    void OnDormtryExpend(int info)
    {
        EventInfo evt = _event_manager.AllocEvent();

        evt.args["id"] = info;
        evt.name = "DormtryExpend";

        _event_manager.AppendEvent(evt);
    }

    void OnLibraryBuild(int info)
    {
        EventInfo evt = _event_manager.AllocEvent();

        evt.args["id"] = info;
        evt.name = "LibraryBuild";

        _event_manager.AppendEvent(evt);
    }

    void OnLibraryUpgrade(int info)
    {
        EventInfo evt = _event_manager.AllocEvent();

        evt.args["id"] = info;
        evt.name = "LibraryUpgrade";

        _event_manager.AppendEvent(evt);
    }

    void OnStadiumBuild(int info)
    {
        EventInfo evt = _event_manager.AllocEvent();

        evt.args["id"] = info;
        evt.name = "StadiumBuild";

        _event_manager.AppendEvent(evt);
    }

    void OnStadiumUpgrade(int info)
    {
        EventInfo evt = _event_manager.AllocEvent();

        evt.args["id"] = info;
        evt.name = "StadiumUpgrade";

        _event_manager.AppendEvent(evt);
    }

    void OnAssociaBuild(int info)
    {
        EventInfo evt = _event_manager.AllocEvent();

        evt.args["id"] = info;
        evt.name = "AssociaBuild";

        _event_manager.AppendEvent(evt);
    }

    void OnAssociaUnlock(int info)
    {
        EventInfo evt = _event_manager.AllocEvent();

        evt.args["id"] = info;
        evt.name = "AssociaUnlock";

        _event_manager.AppendEvent(evt);
    }

    void OnAssociaUpgrade(int info)
    {
        EventInfo evt = _event_manager.AllocEvent();

        evt.args["id"] = info;
        evt.name = "AssociaUpgrade";

        _event_manager.AppendEvent(evt);
    }

    void OnServiceBuild(int info)
    {
        EventInfo evt = _event_manager.AllocEvent();

        evt.args["id"] = info;
        evt.name = "ServiceBuild";

        _event_manager.AppendEvent(evt);
    }

    void OnServiceUpgrade(int info)
    {
        EventInfo evt = _event_manager.AllocEvent();

        evt.args["id"] = info;
        evt.name = "ServiceUpgrade";

        _event_manager.AppendEvent(evt);
    }

    void OnLogistcBuild(int info)
    {
        EventInfo evt = _event_manager.AllocEvent();

        evt.args["id"] = info;
        evt.name = "LogistcBuild";

        _event_manager.AppendEvent(evt);
    }

    void OnLogistcUpgrade(int info)
    {
        EventInfo evt = _event_manager.AllocEvent();

        evt.args["id"] = info;
        evt.name = "LogistcUpgrade";

        _event_manager.AppendEvent(evt);
    }

    void OnElectivUnlock(int info)
    {
        EventInfo evt = _event_manager.AllocEvent();

        evt.args["id"] = info;
        evt.name = "ElectivUnlock";

        _event_manager.AppendEvent(evt);
    }

    void OnCbuildBuild(int info)
    {
        EventInfo evt = _event_manager.AllocEvent();

        evt.args["id"] = info;
        evt.name = "CbuildBuild";

        _event_manager.AppendEvent(evt);
    }

    void OnCbuildUpgrade(int info)
    {
        EventInfo evt = _event_manager.AllocEvent();

        evt.args["id"] = info;
        evt.name = "CbuildUpgrade";

        _event_manager.AppendEvent(evt);
    }

    void OnSubjectOpen(int info)
    {
        EventInfo evt = _event_manager.AllocEvent();

        evt.args["id"] = info;
        evt.name = "SubjectOpen";

        _event_manager.AppendEvent(evt);
    }

    /// <summary>
    /// The only queued event with two arguments: it carries the project id under "id" and the pause
    /// reason under "reason".
    /// </summary>
    void OnProjectPause(int info, ProjectPause reason)
    {
        EventInfo evt = _event_manager.AllocEvent();

        evt.args["id"] = info;
        evt.args["reason"] = reason;
        evt.name = "ProjectPause";

        _event_manager.AppendEvent(evt);
    }

    void OnProjectOver(int info)
    {
        EventInfo evt = _event_manager.AllocEvent();

        evt.args["id"] = info;
        evt.name = "ProjectOver";

        _event_manager.AppendEvent(evt);
    }

    /// <summary>
    /// Uses the keys "proj_id" and "awards_id" in place of "id", so its handler must read those
    /// keys.
    /// </summary>
    void OnProjectPrize(int proj_id, int awards_id)
    {
        EventInfo evt = _event_manager.AllocEvent();

        evt.args["proj_id"] = proj_id;
        evt.args["awards_id"] = awards_id;
        evt.name = "ProjectPrize";

        _event_manager.AppendEvent(evt);
    }

    /// <summary>
    /// Public, so other code can show a prompt directly as well as through the SchoolData event.
    /// </summary>
    public void OnSchoolPrompt(string info)
    {
        PanelAnima.nInstace.ShowText1(info);
    }

    public void OnSchoolNotify(string info)
    {
        PanelAnima.nInstace.VentShow(info);
    }

    /// <summary>
    /// The clock loop. It wakes every 0.1 s and advances time only while FormManager reports no
    /// open form. With DayLength 1.0, a day passes after about ten ticks, about one second. Float
    /// rounding from adding 0.1f over and over can shift this by one tick.
    /// </summary>
    IEnumerator WorkThread()
    {
        float run_time = 0;
        bool time_lock = false;
        // One WaitForSeconds is made once and reused, so no new one is made on each tick.
        WaitForSeconds wait = new WaitForSeconds(0.1f);
        while (true)
        {
            yield return wait;
            
            // While a form is open the clock is frozen. time_lock records the last state shown, so
            // RefreshTime runs once when the state changes, not on every tick.
            if (FormManager.Instance.CheckOpen())
            {
                if (!time_lock)
                {
                    time_lock = true;
                    LayoutControl.RefreshTime(_time_manager, time_lock);
                }

                // Resetting here throws away part of a day: if 0.7 s had built up before a form
                // opened, the count starts again from 0 once the form closes.
                run_time = 0;
            }
            else
            {
                run_time += 0.1f;
            
                if (time_lock)
                {
                    time_lock = false;
                    LayoutControl.RefreshTime(_time_manager, time_lock);
                }
            
                // Only here does this class move the clock. The counter restarts from 0, not from
                // the overshoot, so any extra time past DayLength is lost.
                if (run_time >= DayLength)
                {
                    run_time = 0;
                    _time_manager.Work();
                    LayoutControl.RefreshTime(_time_manager, time_lock);
                }
            }
        }
    }

    void WorkFinish(bool manual)
    {
        
    }

    /// <summary>
    /// Starts both the clock coroutine and the event manager; StopWork stops the same two.
    /// </summary>
    public void StartWork()
    {
        _work_task.Start();
        _event_manager.Start();
    }

    /// <summary>
    /// Resumes the clock task. It clears the paused display only when no form is open; if a form is
    /// open, the display stays locked and WorkThread keeps the clock frozen.
    /// </summary>
    public void ContiWork()
    {
        _work_task.Conti();

        if (!FormManager.Instance.CheckOpen())
        {
            LayoutControl.RefreshTime(_time_manager, false);
        }
    }

    /// <summary>
    /// Shows the time as locked. The time_lock local inside WorkThread is not changed here, which
    /// is why ContiWork refreshes the display itself.
    /// </summary>
    public void PauseWork()
    {
        _work_task.Pause();
        LayoutControl.RefreshTime(_time_manager, true);
    }

    public void StopWork()
    {
        _work_task.Stop();
        _event_manager.Stop();
    }

    /// <summary>
    /// Loads the given save slot into the existing SchoolData. The event manager, producer, forms
    /// and layout are set up after that, so they see the loaded slot's data.
    /// </summary>
    public void StartOld(int index)
    {
        _school_data.Load(index);

        _event_manager.Init();
        _event_producer.Init();

        FormManager.Instance.Init();
        LayoutControl.InitData(_school_data);
    }

    /// <summary>
    /// Same order as StartOld, but a new school is created in the slot instead of being loaded.
    /// </summary>
    public void StartNew(int index)
    {
        _school_data.Create(index);

        _event_manager.Init();
        _event_producer.Init();

        FormManager.Instance.Init();
        LayoutControl.InitData(_school_data);
    }

    /// <summary>
    /// Builds the save/score query string. kind 0 reports the school's level and score; any other
    /// kind is used as a college id.
    /// </summary>
    public string SaveUrl(int kind = 0)
    {
        System.Text.StringBuilder str = new System.Text.StringBuilder();
        str.Append("plat_id=");
        str.Append(1);
        str.Append("&user_key=");
        // user_key combines the device id and the slot index, such as "<device>-2" for slot 2, so
        // each slot on a device has its own key.
        str.Append(SystemInfo.deviceUniqueIdentifier);
        str.Append("-");
        str.Append(_school_data.Index);
        str.Append("&name=");
        // The name is URL-encoded before the token is computed, so the token covers the encoded
        // form.
        str.Append(NetworkTool.UrlEncode(_school_data.Attr.Name.Value));
        str.Append("&kind=");
        str.Append(kind);
        str.Append("&time=");
        str.Append(_time_manager.CurrentTime);

        if (kind == 0)
        {
            str.Append("&level=");
            str.Append(_school_data.Attr.Level.Value);
            str.Append("&score=");
            str.Append(_school_data.Score);
        }
        else
        {
            // If no college has this id, level and score are left out, and the query ends after
            // time.
            CollegeData college = _school_data.CollegeMgr.GetData(kind);

            if (college != null)
            {
                str.Append("&level=");
                str.Append(college.Attr.Level.Value);
                str.Append("&score=");
                str.Append(college.Score);
            }
        }

        // The token is the MD5, from SecretTool, of the whole query so far, written backwards. For
        // example, "plat_id=1&kind=0" becomes "0=dnik&1=di_talp" before hashing. Any change to the
        // fields or their order changes the token.
        char[] array = str.ToString().ToCharArray();
        Array.Reverse(array);
        string text = new string(array);
        text = SecretTool.Md5Encrypt(text);
        
        // The token is added after the hash is taken, so it does not cover itself.
        str.Append("&token=");
        str.Append(text);

        return ServerSDK.CallServer.Instance.SaveUrl + "?" + str.ToString();
    }

    /// <summary>
    /// Builds the ranking query. It has only plat_id and kind, and is signed with the same
    /// reversed-string MD5 token as SaveUrl.
    /// </summary>
    public string RankUrl(int kind = 0)
    {
        System.Text.StringBuilder str = new System.Text.StringBuilder();
        str.Append("plat_id=");
        str.Append(1);
        str.Append("&kind=");
        str.Append(kind);

        char[] array = str.ToString().ToCharArray();
        Array.Reverse(array);
        string text = new string(array);
        text = SecretTool.Md5Encrypt(text);

        str.Append("&token=");
        str.Append(text);

        return ServerSDK.CallServer.Instance.RankUrl + "?" + str.ToString();
    }
}
