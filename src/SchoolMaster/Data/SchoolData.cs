/*
 * Holds the whole state of one school save and connects its parts. The constructor builds the
 * persisted counters and sets, and one manager per facility kind, each bound to this object under
 * a short storage key. It also subscribes to the time manager's day, month and year events. Load
 * or Create must then initialize all of them against a StorageMgr slot. After that, the methods
 * sum scores, costs, income and effects across the managers, read and apply condition and effect
 * codes taken from configuration, and raise the change events that the managers report through the
 * Do* methods.
 */
using System.Collections.Generic;
using SchoolMaster.Base;
using SchoolMaster.Conf;
using SchoolMaster.Death;

namespace SchoolMaster.Data
{
    /// <summary>
    /// Root object that owns the time manager link, the school attributes, the persisted counters
    /// and every facility manager; events are raised through DoNotifyEvent inherited from
    /// NotifyData.
    /// </summary>
    public class SchoolData : NotifyData, IRootManager
    {
        /// <summary>
        /// Each event below is raised only by its matching Do* method further down, so subscribers
        /// are notified only when some caller invokes that method.
        /// </summary>
        public event NotifyEvent<bool> OnMoneyWarning = null;
        public event NotifyEvent<int> OnTeacherChange = null;
        public event NotifyEvent<int> OnStudentChange = null;
        public event NotifyEvent<int> OnCollegeBuild = null;
        public event NotifyEvent<int> OnCooperaUnlock = null;
        public event NotifyEvent<int> OnCooperaArrive = null;
        public event NotifyEvent<int> OnCanteenEnter = null;
        public event NotifyEvent<int> OnCanteenLeave = null;
        public event NotifyEvent<int> OnCanteenUpgrade = null;
        public event NotifyEvent<int> OnDormtryUpgrade = null;
        public event NotifyEvent<int> OnDormtryExpend = null;
        public event NotifyEvent<int> OnLibraryBuild = null;
        public event NotifyEvent<int> OnLibraryUpgrade = null;
        public event NotifyEvent<int> OnStadiumBuild = null;
        public event NotifyEvent<int> OnStadiumUpgrade = null;
        public event NotifyEvent<int> OnAssociaBuild = null;
        public event NotifyEvent<int> OnAssociaUnlock = null;
        public event NotifyEvent<int> OnAssociaUpgrade = null;
        public event NotifyEvent<int> OnServiceBuild = null;
        public event NotifyEvent<int> OnServiceUpgrade = null;
        public event NotifyEvent<int> OnLogistcBuild = null;
        public event NotifyEvent<int> OnLogistcUpgrade = null;
        public event NotifyEvent<int> OnElectivUnlock = null;
        public event NotifyEvent<int> OnCbuildBuild = null;
        public event NotifyEvent<int> OnCbuildUpgrade = null;
        public event NotifyEvent<int> OnSubjectOpen = null;
        public event NotifyEvent<int, ProjectPause> OnProjectPause = null;
        public event NotifyEvent<int> OnProjectOver = null;
        public event NotifyEvent<int, int> OnProjectPrize = null;
        public event NotifyEvent<string> OnSchoolPrompt = null;
        public event NotifyEvent<string> OnSchoolNotify = null;

        /// <summary>
        /// Supplied by the constructor; its day, month and year events drive the countdowns and
        /// trigger resets in the private handlers.
        /// </summary>
        private ITimeManager time_mgr;
        private StorageMgr storage_mgr;
        private SchoolAttr attr;
        /// <summary>
        /// Persisted copy of time_mgr.CurrentTime, rewritten on every day change and handed back to
        /// time_mgr.Init in Load so the clock resumes where the save left off.
        /// </summary>
        private StorageInt time;
        private StorageInt guide;
        /// <summary>
        /// Day countdown seeded randomly in Create and lowered by one per day until it reaches
        /// zero; no code in this class rearms it.
        /// </summary>
        private StorageInt thing;
        /// <summary>
        /// Day countdown for random gossip: when a daily decrement brings it from 1 to 0,
        /// RandomGossip shows a line and rearms it, and a value already at 0 stays idle.
        /// </summary>
        private StorageInt gossip;
        /// <summary>
        /// Day countdown seeded randomly in Create and lowered daily down to zero; like thing, it
        /// is not rearmed here.
        /// </summary>
        private StorageInt patent;
        /// <summary>
        /// Set to 0 by Create and reset to 0 on every month change.
        /// </summary>
        private StorageInt sponsor;
        /// <summary>
        /// Cleared on each year change; mtrigg below is the same kind of set cleared on each month
        /// change.
        /// </summary>
        private StorageSetS ytrigg;
        private StorageSetS mtrigg;
        /// <summary>
        /// Read by CondValue(ThingCond), which uses the condition's type3 as the lookup key.
        /// </summary>
        private StorageDict enroll;
        private RecordMgr record_mgr;
        private GovernMgr govern_mgr;
        private LibraryMgr library_mgr;
        private StadiumMgr stadium_mgr;
        private DormtryMgr dormtry_mgr;
        private CanteenMgr canteen_mgr;
        private AssociaMgr associa_mgr;
        private ServiceMgr service_mgr;
        private LogistcMgr logistc_mgr;
        private CooperaMgr coopera_mgr;
        private CollegeMgr college_mgr;
        private WarningMgr warning_mgr;
        private BusinessMgr business_mgr;

        /// <summary>
        /// Save slot number passed to storage_mgr.Init, meaningful only after Load or Create.
        /// </summary>
        public int Index { get { return storage_mgr.Index; } }
        /// <summary>
        /// Adds the scores of the canteen, dormitory, library, stadium, association, service,
        /// logistics and cooperation managers, then the impact and repute scores, then every
        /// college's own score; the govern, record, warning and business managers add nothing.
        /// </summary>
        public int Score
        {
            get
            {
                int score = canteen_mgr.Score;
                score += dormtry_mgr.Score;
                score += library_mgr.Score;
                score += stadium_mgr.Score;
                score += associa_mgr.Score;
                score += service_mgr.Score;
                score += logistc_mgr.Score;
                score += coopera_mgr.Score;
                score += ImpactScore;
                score += ReputeScore;
                foreach (CollegeData data in college_mgr.Datas.Values)
                {
                    score += data.Score;
                }
                return score;
            }
        }
        /// <summary>
        /// Compares the low four decimal digits of CurrentTime with the Teach2End constant; if
        /// CurrentTime % 10000 is 915 and Teach2End is 701, 915 &gt; 701 gives CurrentYear, while
        /// 701 or less gives CurrentYear - 1, so an equal value still counts as the previous year.
        /// </summary>
        public int Syear
        {
            get
            {
                int cut2 = ConfManager.Instance.GetConstInt("Teach2End");
                if (time_mgr.CurrentTime % 10000 > cut2)
                    return time_mgr.CurrentYear;
                return time_mgr.CurrentYear - 1;
            }
        }
        public ITimeManager TimeMgr { get { return time_mgr; } }
        public StorageMgr StorageMgr { get { return storage_mgr; } }
        public SchoolAttr Attr { get { return attr; } }
        public StorageInt Guide { get { return guide; } }
        public StorageInt Thing { get { return thing; } }
        public StorageInt Gossip { get { return gossip; } }
        public StorageInt Patent { get { return patent; } }
        public StorageInt Sponsor { get { return sponsor; } }
        public StorageSetS Ytrigg { get { return ytrigg; } }
        public StorageSetS Mtrigg { get { return mtrigg; } }
        public StorageDict Enroll { get { return enroll; } }
        public RecordMgr RecordMgr { get { return record_mgr; } }
        public GovernMgr GovernMgr { get { return govern_mgr; } }
        public LibraryMgr LibraryMgr { get { return library_mgr; } }
        public StadiumMgr StadiumMgr { get { return stadium_mgr; } }
        public DormtryMgr DormtryMgr { get { return dormtry_mgr; } }
        public CanteenMgr CanteenMgr { get { return canteen_mgr; } }
        public AssociaMgr AssociaMgr { get { return associa_mgr; } }
        public ServiceMgr ServiceMgr { get { return service_mgr; } }
        public LogistcMgr LogistcMgr { get { return logistc_mgr; } }
        public CooperaMgr CooperaMgr { get { return coopera_mgr; } }
        public CollegeMgr CollegeMgr { get { return college_mgr; } }
        public WarningMgr WarningMgr { get { return warning_mgr; } }
        public BusinessMgr BusinessMgr { get { return business_mgr; } }
        /// <summary>
        /// Configured multiplier ImpactCalcScore times the integer value of attr.Impact;
        /// ReputeScore below does the same with ReputeCalcScore and attr.Repute.
        /// </summary>
        public int ImpactScore
        {
            get
            {
                return ConfManager.Instance.GetConstInt("ImpactCalcScore") * attr.Impact.Intv;
            }
        }
        public int ReputeScore
        {
            get
            {
                return ConfManager.Instance.GetConstInt("ReputeCalcScore") * attr.Repute.Intv;
            }
        }

        /// <summary>
        /// Only wires objects together: no Init runs here, and storage_mgr is created last, so Load
        /// or Create must be called before any stored value is read.
        /// </summary>
        public SchoolData(ITimeManager manager)
        {
            time_mgr = manager;
            time_mgr.OnDayChange += OnDayChange;
            time_mgr.OnMonthChange += OnMonthChange;
            time_mgr.OnYearChange += OnYearChange;
            // Each storage object and manager gets this as owner plus a distinct short key.
            attr = new SchoolAttr(this, "attr");
            time = new StorageInt(this, "time");
            guide = new StorageInt(this, "gui");
            thing = new StorageInt(this, "thi");
            gossip = new StorageInt(this, "gos");
            patent = new StorageInt(this, "pat");
            sponsor = new StorageInt(this, "spo");
            ytrigg = new StorageSetS(this, "ytr");
            mtrigg = new StorageSetS(this, "mtr");
            enroll = new StorageDict(this, "enr");
            record_mgr = new RecordMgr(this, "rec");
            govern_mgr = new GovernMgr(this, "gov");
            library_mgr = new LibraryMgr(this, "lib");
            stadium_mgr = new StadiumMgr(this, "sta");
            dormtry_mgr = new DormtryMgr(this, "dorm");
            canteen_mgr = new CanteenMgr(this, "catn");
            associa_mgr = new AssociaMgr(this, "asso");
            service_mgr = new ServiceMgr(this, "serv");
            logistc_mgr = new LogistcMgr(this, "logi");
            coopera_mgr = new CooperaMgr(this, "copr");
            college_mgr = new CollegeMgr(this, "colg");
            warning_mgr = new WarningMgr(this, "warn");
            business_mgr = new BusinessMgr(this, "busi");
            storage_mgr = new StorageMgr();
        }
        /// <summary>
        /// Reopens an existing save: storage_mgr.Init(index, false) comes first, then every stored
        /// value is initialized without a seed so it takes what the slot holds.
        /// </summary>
        public void Load(int index)
        {
            storage_mgr.Init(index, false);
            attr.Init();
            time.Init();
            guide.Init();
            thing.Init();
            gossip.Init();
            patent.Init();
            sponsor.Init();
            ytrigg.Init();
            mtrigg.Init();
            enroll.Init();
            // Placed after time.Init so the clock is restored from the saved time, and before the
            // managers, which may read the current time while initializing.
            time_mgr.Init(time.Value);
            record_mgr.Init();
            govern_mgr.Init();
            library_mgr.Init();
            stadium_mgr.Init();
            dormtry_mgr.Init();
            canteen_mgr.Init();
            associa_mgr.Init();
            service_mgr.Init();
            logistc_mgr.Init();
            coopera_mgr.Init();
            college_mgr.Init();
            warning_mgr.Init();
            business_mgr.Init();
            // Runs once every object has been initialized.
            storage_mgr.SaveKeys();
            // Raised after loading so listeners learn at once whether the loaded money covers the
            // expected fees; Create does not raise it.
            DoMoneyWarning();
        }
        /// <summary>
        /// Starts a new save in slot index: storage_mgr.Init(index, true), then seeds every counter
        /// with its starting value before the managers initialize, in the same order Load uses.
        /// </summary>
        public void Create(int index)
        {
            ConfManager mgr = ConfManager.Instance;
            int start = mgr.GetConstInt("GameStartTime");
            storage_mgr.Init(index, true);
            attr.Init();
            // Both the stored time and the live clock start at the GameStartTime constant, so they
            // agree from the first day.
            time.Init(start);
            time_mgr.Init(start);
            guide.Init(0);
            // The +1 lets the configured maximum be drawn, since CommonTool.Random's upper bound
            // is exclusive, as its use for list indexes in RandomGossip shows; gossip and patent
            // below are seeded the same way.
            int rand = CommonTool.Random(mgr.GetConstInt("ThingCDTimeMin"), mgr.GetConstInt("ThingCDTimeMax") + 1);
            thing.Init(rand);
            rand = CommonTool.Random(mgr.GetConstInt("GossipCDTimeMin"), mgr.GetConstInt("GossipCDTimeMax") + 1);
            gossip.Init(rand);
            rand = CommonTool.Random(mgr.GetConstInt("PatentCDTimeMin"), mgr.GetConstInt("PatentCDTimeMax") + 1);
            patent.Init(rand);
            sponsor.Init(0);
            ytrigg.Init();
            mtrigg.Init();
            enroll.Init();
            record_mgr.Init();
            govern_mgr.Init();
            library_mgr.Init();
            stadium_mgr.Init();
            dormtry_mgr.Init();
            canteen_mgr.Init();
            associa_mgr.Init();
            service_mgr.Init();
            logistc_mgr.Init();
            coopera_mgr.Init();
            college_mgr.Init();
            warning_mgr.Init();
            business_mgr.Init();
            storage_mgr.SaveKeys();
        }

        /// <summary>
        /// Multiplies GetExpend by the number of whole months left before ExpectCalcMonth, not
        /// counting the current month; with ExpectCalcMonth 9, month 3 gives 9-3-1 = 5, month 10
        /// gives 12-10+9-1 = 10, month 9 gives 11, and month 8 gives 0.
        /// </summary>
        public long ExpectFee()
        {
            int month = time_mgr.CurrentMonth;
            int calc_month = ConfManager.Instance.GetConstInt("ExpectCalcMonth");
            if (month >= calc_month)
                return (12 - month + calc_month - 1) * GetExpend();
            return (calc_month - month - 1) * GetExpend();
        }
        /// <summary>
        /// Sums the keep costs of the canteen, dormitory, library, stadium, service, association,
        /// logistics and business managers, then each college's keep cost, then the teacher wages
        /// from college_mgr; cooperation and govern add nothing here.
        /// </summary>
        public long GetExpend()
        {
            long expend = 0;
            expend += canteen_mgr.KeepCost();
            expend += dormtry_mgr.KeepCost();
            expend += library_mgr.KeepCost();
            expend += stadium_mgr.KeepCost();
            expend += service_mgr.KeepCost();
            expend += associa_mgr.KeepCost();
            expend += logistc_mgr.KeepCost();
            expend += business_mgr.KeepCost();
            foreach (CollegeData data in college_mgr.Datas.Values)
            {
                expend += data.KeepCost();
            }
            expend += college_mgr.GetTchWage();
            return expend;
        }
        /// <summary>
        /// Sums the govern subsidy, the canteen's monthly rent and the GetLastfit values of the
        /// canteen, stadium and business managers.
        /// </summary>
        public long GetIncome()
        {
            long income = 0;
            income += govern_mgr.GetSubsidy();
            income += canteen_mgr.MonthRent();
            income += canteen_mgr.GetLastfit();
            income += stadium_mgr.GetLastfit();
            income += business_mgr.GetLastfit();
            return income;
        }
        /// <summary>
        /// Measures one configured condition: college-related types are handed to college_mgr,
        /// facility level types count facilities whose Level is at least lmt_args1, and any other
        /// type yields 0.
        /// </summary>
        public int CondValue(CondObject cond)
        {
            ConfManager conf = ConfManager.Instance;
            CondType type = (CondType)cond.lmt_type;
            switch (type)
            {
                case CondType.学院等级:
                case CondType.学院教师:
                case CondType.学院文章:
                case CondType.学院专利:
                case CondType.学院奖项:
                case CondType.学院设施:
                case CondType.学院选修:
                case CondType.累计毕业:
                case CondType.累计升学:
                case CondType.累计留学: return college_mgr.CondValue(cond);
                // Counts facilities, not levels: three canteens at levels 1, 3 and 4 with
                // lmt_args1 = 3 give 2; the cases below for the other facility kinds work the same
                // way.
                case CondType.食堂等级:
                    int food = 0;
                    foreach (CanteenData data in canteen_mgr.Datas.Values)
                    {
                        if (data.Level >= cond.lmt_args1)
                            food++;
                    }
                    return food;
                case CondType.宿舍等级:
                    int dorm = 0;
                    foreach (DormtryData data in dormtry_mgr.Datas.Values)
                    {
                        if (data.Level >= cond.lmt_args1)
                            dorm++;
                    }
                    return dorm;
                case CondType.图书馆等级:
                    int libr = 0;
                    foreach (LibraryData data in library_mgr.Datas.Values)
                    {
                        if (data.Level >= cond.lmt_args1)
                            libr++;
                    }
                    return libr;
                case CondType.体育馆等级:
                    int stad = 0;
                    foreach (StadiumData data in stadium_mgr.Datas.Values)
                    {
                        if (data.Level >= cond.lmt_args1)
                            stad++;
                    }
                    return stad;
                case CondType.后勤等级:
                    int logi = 0;
                    foreach (LogistcData data in logistc_mgr.Datas.Values)
                    {
                        if (data.Level >= cond.lmt_args1)
                            logi++;
                    }
                    return logi;
                case CondType.服务等级:
                    int serv = 0;
                    foreach (ServiceData data in service_mgr.Datas.Values)
                    {
                        if (data.Level >= cond.lmt_args1)
                            serv++;
                    }
                    return serv;
                case CondType.社团等级:
                    int asso = 0;
                    foreach (AssociaData data in associa_mgr.Datas.Values)
                    {
                        if (data.Level >= cond.lmt_args1)
                            asso++;
                    }
                    return asso;
                // Uses lmt_args1 as the cooperation id and returns how many entries its Info.Datas
                // holds, or 0 if there is no such cooperation.
                case CondType.合作数据:
                    int cata = 0;
                    CooperaData copr = coopera_mgr.GetData(cond.lmt_args1);
                    if (copr != null)
                        cata = copr.Info.Datas.Count;
                    return cata;
            }
            return 0;
        }
        /// <summary>
        /// Reads one live value for an event condition: type2 picks the group (time, attribute,
        /// enrollment, policy) and type3 picks the item or key; unmatched combinations fall out of
        /// the switch and return 0.
        /// </summary>
        public long CondValue(ThingCond conf)
        {
            switch ((Value0Type)conf.type2)
            {
                case Value0Type.时间:
                    switch ((Value0_0Type)conf.type3)
                    {
                        case Value0_0Type.年: return time_mgr.CurrentYear;
                        case Value0_0Type.月: return time_mgr.CurrentMonth;
                        case Value0_0Type.日: return time_mgr.CurrentDay;
                    }
                    break;
                case Value0Type.属性:
                    switch ((Value0_1Type)conf.type3)
                    {
                        // Money and Level are read through .Value, while Impact, Repute, Cfeel and
                        // Wfeel are read through their integer Intv.
                        case Value0_1Type.货币: return attr.Money.Value;
                        case Value0_1Type.等级: return attr.Level.Value;
                        case Value0_1Type.声望: return attr.Impact.Intv;
                        case Value0_1Type.名声: return attr.Repute.Intv;
                        case Value0_1Type.教学: return attr.Teach;
                        case Value0_1Type.国内政府看法: return attr.Cfeel.Intv;
                        case Value0_1Type.西方政府看法: return attr.Wfeel.Intv;
                    }
                    break;
                case Value0Type.招生:
                    // Enrollment and policy values are looked up directly by type3, so no check is
                    // made here that the key exists.
                    return enroll.Get(conf.type3);
                case Value0Type.政策:
                    return govern_mgr.Policy.Get(conf.type3);
            }
            return 0;
        }
        /// <summary>
        /// Applies one effect to a school attribute: type1 must be the attribute group, type2 picks
        /// the attribute, and operate picks add, subtract or set; any other group, attribute (such
        /// as level) or operator does nothing.
        /// </summary>
        public void AddEffect(int type1, int type2, int operate, int value)
        {
            switch ((Value0Type)type1)
            {
                case Value0Type.属性:
                    switch ((Value0_1Type)type2)
                    {
                        case Value0_1Type.货币:
                            switch ((OperateType)operate)
                            {
                                case OperateType.加:
                                    attr.Money.Change(value);
                                    break;
                                // Subtraction is done by passing the negated value to Change;
                                // setting goes through Update instead.
                                case OperateType.减:
                                    attr.Money.Change(-value);
                                    break;
                                case OperateType.等于:
                                    attr.Money.Update(value);
                                    break;
                            }
                            break;
                        case Value0_1Type.声望:
                            switch ((OperateType)operate)
                            {
                                case OperateType.加:
                                    attr.Impact.Change(value);
                                    break;
                                case OperateType.减:
                                    attr.Impact.Change(-value);
                                    break;
                                case OperateType.等于:
                                    attr.Impact.Update(value);
                                    break;
                            }
                            break;
                        case Value0_1Type.名声:
                            switch ((OperateType)operate)
                            {
                                case OperateType.加:
                                    attr.Repute.Change(value);
                                    break;
                                case OperateType.减:
                                    attr.Repute.Change(-value);
                                    break;
                                case OperateType.等于:
                                    attr.Repute.Update(value);
                                    break;
                            }
                            break;
                        // Teach is a plain property, so it is adjusted with += , -= and = rather
                        // than Change and Update.
                        case Value0_1Type.教学:
                            switch ((OperateType)operate)
                            {
                                case OperateType.加:
                                    attr.Teach += value;
                                    break;
                                case OperateType.减:
                                    attr.Teach -= value;
                                    break;
                                case OperateType.等于:
                                    attr.Teach = value;
                                    break;
                            }
                            break;
                        case Value0_1Type.国内政府看法:
                            switch ((OperateType)operate)
                            {
                                case OperateType.加:
                                    attr.Cfeel.Change(value);
                                    break;
                                case OperateType.减:
                                    attr.Cfeel.Change(-value);
                                    break;
                                case OperateType.等于:
                                    attr.Cfeel.Update(value);
                                    break;
                            }
                            break;
                        case Value0_1Type.西方政府看法:
                            switch ((OperateType)operate)
                            {
                                case OperateType.加:
                                    attr.Wfeel.Change(value);
                                    break;
                                case OperateType.减:
                                    attr.Wfeel.Change(-value);
                                    break;
                                case OperateType.等于:
                                    attr.Wfeel.Update(value);
                                    break;
                            }
                            break;
                    }
                    break;
            }
        }
        /// <summary>
        /// Applies every entry of effc.effects to college colg, passing the matching entry of
        /// effc.limits as the limit, or 0 when that effect has no limit.
        /// </summary>
        public void AddEffect(int colg, EffectObject effc)
        {
            foreach (KeyValuePair<int, float> pair in effc.effects)
            {
                if (!effc.limits.ContainsKey(pair.Key))
                    AddValue(colg, pair.Key, pair.Value, 0);
                else
                    AddValue(colg, pair.Key, pair.Value, effc.limits[pair.Key]);
            }
        }
        /// <summary>
        /// School-wide types change the matching attribute at once and ignore colg and limit; codes
        /// 101 to 105 and 201 to 202 go to colleges together with the limit; every other code is
        /// dropped.
        /// </summary>
        public void AddValue(int colg, int type, float value, int limit)
        {
            switch ((EffectType)type)
            {
                case EffectType.SchoolImpact: attr.Impact.Change(value); break;
                case EffectType.SchoolRepute: attr.Repute.Change(value); break;
                case EffectType.SchoolCfeel: attr.Cfeel.Change(value); break;
                case EffectType.SchoolWfeel: attr.Wfeel.Change(value); break;
                default:
                    if ((type >= 101 && type <= 105) || (type >= 201 && type <= 202))
                    {
                        // A positive colg targets one college and is skipped if that id is
                        // unknown; zero or a negative colg applies the value to every college.
                        if (colg > 0)
                        {
                            CollegeData data = college_mgr.GetData(colg);
                            if (data != null)
                                data.AddValue(type, value, limit);
                        }
                        else
                        {
                            foreach (CollegeData data in college_mgr.Datas.Values)
                            {
                                data.AddValue(type, value, limit);
                            }
                        }
                    }
                    break;
            }
        }
        /// <summary>
        /// Totals one effect type for college colg across the govern, canteen, dormitory, library,
        /// stadium, service, association and logistics managers, plus the elective effect from
        /// college_mgr, which does not take colg.
        /// </summary>
        public float GetEffect(int colg, EffectType type)
        {
            float sum = 0;
            sum += govern_mgr.GetEffect(colg, type);
            sum += canteen_mgr.GetEffect(colg, type);
            sum += dormtry_mgr.GetEffect(colg, type);
            sum += library_mgr.GetEffect(colg, type);
            sum += stadium_mgr.GetEffect(colg, type);
            sum += service_mgr.GetEffect(colg, type);
            sum += associa_mgr.GetEffect(colg, type);
            sum += logistc_mgr.GetEffect(colg, type);
            sum += college_mgr.ElecEffect(type);
            // Indexes SchoolLevels by the current level, so that level must have a configuration
            // entry; it adds a flat bonus only for StudentFeel and TeacherFeel.
            SchoolLevel level = ConfManager.Instance.SchoolLevels[attr.Level.Value];
            switch (type)
            {
                case EffectType.StudentFeel: sum += level.sfeel_point; break;
                case EffectType.TeacherFeel: sum += level.tfeel_point; break;
            }
            return sum;
        }

        /// <summary>
        /// Tries to raise the school by exactly one level: returns false if the next level has no
        /// condition set or any condition's value is below lmt_value, and otherwise stores the new
        /// level and returns true.
        /// </summary>
        public bool HandleUpg()
        {
            ConfManager conf = ConfManager.Instance;
            int level = attr.Level.Value + 1;
            if (conf.SchoolConds.ContainsKey(level) == false)
                return false;
            foreach (SchoolCond cond in conf.SchoolConds[level].Values)
            {
                // Stops at the first unmet condition; all conditions of the level must pass before
                // the level changes.
                if (CondValue(cond) < cond.lmt_value)
                    return false;
            }
            attr.Level.Update(level);
            return true;
        }
        /// <summary>
        /// Checks whether feature key is open at the current level: keys without configuration
        /// count as open, and a limit above the current level returns false with limit_desc in
        /// desc, otherwise desc stays empty.
        /// </summary>
        public bool CheckFunc(string key, out string desc)
        {
            desc = string.Empty;
            ConfManager conf = ConfManager.Instance;
            if (conf.FuncDescs.ContainsKey(key) == false)
                return true;
            FuncDesc conf_data = conf.FuncDescs[key];
            if (conf_data.limit > attr.Level.Value)
            {
                desc = conf_data.limit_desc;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Daily tick: saves the clock, lowers each running countdown by one without going below
        /// zero, and adds the school-wide impact and repute effects.
        /// </summary>
        private void OnDayChange()
        {
            time.Value = time_mgr.CurrentTime;
            if (thing.Value > 0)
                thing.Value--;
            if (gossip.Value > 0)
            {
                gossip.Value--;
                // Gossip fires only on the day its countdown reaches zero; RandomGossip then
                // rearms it so it does not stay at zero.
                if (gossip.Value == 0)
                    RandomGossip();
            }
            if (patent.Value > 0)
                patent.Value--;
            // Passes -1 as the college id, so GetEffect sums the effect for the school as a whole.
            attr.Impact.Change(GetEffect(-1, EffectType.SchoolImpact));
            attr.Repute.Change(GetEffect(-1, EffectType.SchoolRepute));
        }
        /// <summary>
        /// Monthly reset: empties the month trigger set and sets sponsor back to 0.
        /// </summary>
        private void OnMonthChange()
        {
            mtrigg.Clear();
            sponsor.Value = 0;
        }
        private void OnYearChange()
        {
            ytrigg.Clear();
        }
        /// <summary>
        /// Picks one gossip line at random from configuration and sends it as a school notice; with
        /// an empty list no notice is sent, but the countdown is still rearmed within the
        /// configured range.
        /// </summary>
        private void RandomGossip()
        {
            ConfManager mgr = ConfManager.Instance;
            List<string> gossips = mgr.GossipInfos;
            if (gossips.Count > 0)
            {
                string info = gossips[CommonTool.Random(0, gossips.Count)];
                DoSchoolNotify(info);
            }
            gossip.Value = CommonTool.Random(mgr.GetConstInt("GossipCDTimeMin"), mgr.GetConstInt("GossipCDTimeMax") + 1);
        }
        /// <summary>
        /// Sends true when ExpectFee exceeds the current money; for example, an expected fee of
        /// 5000 against 4000 money warns, while an equal amount does not.
        /// </summary>
        public void DoMoneyWarning()
        {
            this.DoNotifyEvent(OnMoneyWarning, ExpectFee() > attr.Money.Value);
        }
        /// <summary>
        /// Has every college recount its teachers before the event, so the total from GetTchCount
        /// is read after all counts are refreshed; DoStudentChange below does the same for
        /// students.
        /// </summary>
        public void DoTeacherChange()
        {
            foreach (CollegeData data in college_mgr.Datas.Values)
            {
                data.TeacherMgr.CalcCount();
            }
            this.DoNotifyEvent(OnTeacherChange, college_mgr.GetTchCount());
        }
        public void DoStudentChange()
        {
            foreach (CollegeData data in college_mgr.Datas.Values)
            {
                data.StudentMgr.CalcCount();
            }
            this.DoNotifyEvent(OnStudentChange, college_mgr.GetStuCount());
        }
        /// <summary>
        /// From here on each Do* method passes its arguments unchanged to the event of the same
        /// name through DoNotifyEvent.
        /// </summary>
        public void DoCollegeBuild(int id)
        {
            this.DoNotifyEvent(OnCollegeBuild, id);
        }
        public void DoCooperaUnlock(int id)
        {
            this.DoNotifyEvent(OnCooperaUnlock, id);
        }
        public void DoCooperaArrive(int id)
        {
            this.DoNotifyEvent(OnCooperaArrive, id);
        }
        public void DoCanteenEnter(int id)
        {
            this.DoNotifyEvent(OnCanteenEnter, id);
        }
        public void DoCanteenLeave(int id)
        {
            this.DoNotifyEvent(OnCanteenLeave, id);
        }
        public void DoCanteenUpgrade(int id)
        {
            this.DoNotifyEvent(OnCanteenUpgrade, id);
        }
        public void DoDormtryUpgrade(int id)
        {
            this.DoNotifyEvent(OnDormtryUpgrade, id);
        }
        public void DoDormtryExpend(int id)
        {
            this.DoNotifyEvent(OnDormtryExpend, id);
        }
        public void DoLibraryBuild(int id)
        {
            this.DoNotifyEvent(OnLibraryBuild, id);
        }
        public void DoLibraryUpgrade(int id)
        {
            this.DoNotifyEvent(OnLibraryUpgrade, id);
        }
        public void DoStadiumBuild(int id)
        {
            this.DoNotifyEvent(OnStadiumBuild, id);
        }
        public void DoStadiumUpgrade(int id)
        {
            this.DoNotifyEvent(OnStadiumUpgrade, id);
        }
        public void DoAssociaBuild(int id)
        {
            this.DoNotifyEvent(OnAssociaBuild, id);
        }
        public void DoAssociaUnlock(int id)
        {
            this.DoNotifyEvent(OnAssociaUnlock, id);
        }
        public void DoAssociaUpgrade(int id)
        {
            this.DoNotifyEvent(OnAssociaUpgrade, id);
        }
        public void DoServiceBuild(int id)
        {
            this.DoNotifyEvent(OnServiceBuild, id);
        }
        public void DoServiceUpgrade(int id)
        {
            this.DoNotifyEvent(OnServiceUpgrade, id);
        }
        public void DoLogistcBuild(int id)
        {
            this.DoNotifyEvent(OnLogistcBuild, id);
        }
        public void DoLogistcUpgrade(int id)
        {
            this.DoNotifyEvent(OnLogistcUpgrade, id);
        }
        public void DoElectivUnlock(int id)
        {
            this.DoNotifyEvent(OnElectivUnlock, id);
        }
        public void DoCbuildBuild(int id)
        {
            this.DoNotifyEvent(OnCbuildBuild, id);
        }
        public void DoCbuildUpgrade(int id)
        {
            this.DoNotifyEvent(OnCbuildUpgrade, id);
        }
        public void DoSubjectOpen(int id)
        {
            this.DoNotifyEvent(OnSubjectOpen, id);
        }
        /// <summary>
        /// Sends the project id together with the ProjectPause reason to listeners.
        /// </summary>
        public void DoProjectPause(int id, ProjectPause reason)
        {
            this.DoNotifyEvent(OnProjectPause, id, reason);
        }
        public void DoProjectOver(int id)
        {
            this.DoNotifyEvent(OnProjectOver, id);
        }
        /// <summary>
        /// Sends both the project id and the award id, in that order.
        /// </summary>
        public void DoProjectPrize(int proj_id, int awards_id)
        {
            this.DoNotifyEvent(OnProjectPrize, proj_id, awards_id);
        }
        public void DoSchoolPrompt(string info)
        {
            this.DoNotifyEvent(OnSchoolPrompt, info);
        }
        /// <summary>
        /// RandomGossip sends its lines through this method; DoSchoolPrompt above uses the separate
        /// OnSchoolPrompt event.
        /// </summary>
        public void DoSchoolNotify(string info)
        {
            this.DoNotifyEvent(OnSchoolNotify, info);
        }
    }
}
