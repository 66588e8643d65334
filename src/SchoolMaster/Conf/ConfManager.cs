/*
 * Loads a fixed sequence of JSON configuration tables from Unity Resources into in-memory lookup
 * collections, all held by one lazily created shared instance. A caller passes a MonoBehaviour to
 * AsyncLoad, which starts the LoadConfs coroutine on it. For each table the coroutine clears the
 * target collection, has LoadConf read and decode one asset, lets a per-table delegate turn every
 * row into a keyed or appended entry, then yields a frame before moving on; the end callback runs
 * after the last table. The collections are allocated once in the constructor and only cleared and
 * refilled afterwards, so references other code holds stay valid across reloads. Until the
 * callback fires, tables later in the sequence are still empty on a first load, or still hold the
 * previous load's rows on a reload.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

//配置加载
namespace SchoolMaster.Conf
{
    /// <summary>
    /// Keeps every configuration table as a field of one shared object; all tables except ShowInfos
    /// and ConstInts are public fields, so callers read them directly, while those two are reached
    /// only through GetShowDesc and GetConstInt.
    /// </summary>
    public class ConfManager
    {
        //-------------------------------------
        private static ConfManager _instance;
        /// <summary>
        /// Because the constructor is private, this property is the only way to get an instance,
        /// and every caller receives the same object and therefore the same collections.
        /// </summary>
        public static ConfManager Instance
        {
            get
            {
                // Only the first read finds the field null and runs the constructor, which
                // allocates every collection empty; each later read returns the stored object
                // unchanged.
                if (_instance == null)
                {
                    _instance = new ConfManager();
                }
                return _instance;
            }
        }

        //-------------------------------------
        //构造初始化
        private ConfManager()
        {
            // Every collection is created empty here, and this class never reassigns them later;
            // LoadConfs only clears and refills them. A lookup made before or during loading
            // therefore finds an empty table rather than a null field.
            ShowInfos = new Dictionary<string, string>();
            ConstInts = new Dictionary<string, int>();
            LangInfos = new Dictionary<string, LangInfo>();
            FormInfos = new Dictionary<string, FormInfo>();
            FuncDescs = new Dictionary<string, FuncDesc>();
            TriggFixeds = new Dictionary<string, TriggFixed>();
            TriggRand1s = new Dictionary<string, TriggRand1>();
            ThingItems = new Dictionary<int, ThingItem>();
            // Grouped tables like this map a key to a List so several rows may share one key; an
            // inner list is created only when LoadConfs reaches the first row carrying that key.
            ThingConds = new Dictionary<int, List<ThingCond>>();
            ThingBack1s = new Dictionary<int, ThingBack>();
            // Two-level grouping: the outer key is a row's id, the inner key its opt, and each
            // leaf is a List holding every row with that pair. The same row objects are also
            // indexed singly by bid in ThingBack1s.
            ThingBack2s = new Dictionary<int, Dictionary<int, List<ThingBack>>>();
            ThingEffcs = new Dictionary<int, List<ThingEffc>>();
            // The only table kept as plain strings; LoadConfs stores just the desc column, so an
            // index here is simply the row's position in the asset.
            GossipInfos = new List<string>();
            BuildMaps = new Dictionary<int, BuildMap>();
            BuildKinds = new Dictionary<int, BuildKind>();
            BuildItem1s = new Dictionary<int, BuildItem>();
            BuildItem2s = new Dictionary<int, Dictionary<int, BuildItem>>();
            SheetItems = new Dictionary<int, SheetItem>();
            ScoreItem1s = new Dictionary<int, ScoreItem1>();
            ScoreItem2s = new Dictionary<int, ScoreItem2>();
            SchoolLevels = new Dictionary<int, SchoolLevel>();
            SchoolConds = new Dictionary<int, Dictionary<int, SchoolCond>>();
            LibraryItems = new Dictionary<int, LibraryItem>();
            LibraryLevels = new Dictionary<int, Dictionary<int, LibraryLevel>>();
            LibraryCalc1s = new List<LibraryCalc1>();
            LibraryCalc2s = new List<LibraryCalc2>();
            StadiumItems = new Dictionary<int, StadiumItem>();
            StadiumLevels = new Dictionary<int, Dictionary<int, StadiumLevel>>();
            StadiumCalcs = new List<StadiumCalc>();
            DormtryItems = new Dictionary<int, DormtryItem>();
            DormtryLevels = new Dictionary<int, Dictionary<int, DormtryLevel>>();
            DormtryInfos = new Dictionary<int, DormtryInfo>();
            DormtryCalc1s = new List<DormtryCalc1>();
            DormtryCalc2s = new List<DormtryCalc2>();
            CanteenItems = new Dictionary<int, CanteenItem>();
            CanteenLevels = new Dictionary<int, Dictionary<int, CanteenLevel>>();
            CanteenShops = new Dictionary<int, CanteenShop>();
            CanteenRates = new Dictionary<int, CanteenRate>();
            CanteenCalcs = new List<CanteenCalc>();
            AssociaItems = new Dictionary<int, AssociaItem>();
            AssociaLevels = new Dictionary<int, Dictionary<int, AssociaLevel>>();
            ServiceItems = new Dictionary<int, ServiceItem>();
            ServiceLevels = new Dictionary<int, Dictionary<int, ServiceLevel>>();
            ServiceCalc1s = new List<ServiceCalc1>();
            PolicyKinds = new Dictionary<int, PolicyKind>();
            PolicyItems = new Dictionary<int, Dictionary<int, PolicyItem>>();
            LogistcItems = new Dictionary<int, LogistcItem>();
            LogistcLevels = new Dictionary<int, Dictionary<int, LogistcLevel>>();
            CooperaKinds = new Dictionary<int, CooperaKind>();
            CooperaItem1s = new Dictionary<int, CooperaItem>();
            CooperaItem2s = new Dictionary<int, Dictionary<int, CooperaItem>>();
            CooperaCalc1s = new List<CooperaCalc1>();
            CooperaCalc2s = new List<CooperaCalc2>();
            CooperaCalc3s = new List<CooperaCalc3>();
            ActivityItems = new Dictionary<int, ActivityItem>();
            ActivityCosts = new Dictionary<int, Dictionary<int, ActivityCost>>();
            ActivityEffcs = new Dictionary<int, Dictionary<int, ActivityEffc>>();
            ActivityCalc1s = new List<ActivityCalc1>();
            ActivityCalc2s = new List<ActivityCalc2>();
            CollegeKinds = new Dictionary<int, CollegeKind>();
            CollegeItems = new Dictionary<int, CollegeItem>();
            CollegeLevels = new Dictionary<int, CollegeLevel>();
            CollegeConds = new Dictionary<int, Dictionary<int, CollegeCond>>();
            StudentKinds = new Dictionary<int, StudentKind>();
            StudentLevels = new Dictionary<int, StudentLevel>();
            StudentGrades = new Dictionary<int, Dictionary<int, StudentGrade>>();
            StudentGrows = new List<StudentGrow>();
            StudentCalc1s = new List<StudentCalc1>();
            StudentCalc2s = new List<StudentCalc2>();
            StudentCalc3s = new List<StudentCalc3>();
            TeacherLevels = new Dictionary<int, TeacherLevel>();
            TeacherSkill1s = new Dictionary<int, TeacherSkill>();
            TeacherSkill2s = new Dictionary<int, List<TeacherSkill>>();
            TeacherNames = new List<TeacherName>();
            TeacherWages = new Dictionary<int, Dictionary<int, TeacherWage>>();
            TeacherGrows = new List<TeacherGrow>();
            ArticleLevels = new Dictionary<int, ArticleLevel>();
            PatentLevels = new Dictionary<int, PatentLevel>();
            AwardsLevels = new Dictionary<int, AwardsLevel>();
            AwardsItem1s = new Dictionary<int, AwardsItem>();
            AwardsItem2s = new Dictionary<int, Dictionary<int, AwardsItem>>();
            ElectivItem1s = new Dictionary<int, ElectivItem>();
            ElectivCalc1s = new List<ElectivCalc1>();
            ElectivCalc2s = new List<ElectivCalc2>();
            ElectivItem2s = new Dictionary<int, Dictionary<int, ElectivItem>>();
            SubjectItem1s = new Dictionary<int, SubjectItem>();
            SubjectItem2s = new Dictionary<int, Dictionary<int, SubjectItem>>();
            CbuildItem1s = new Dictionary<int, CbuildItem>();
            CbuildItem2s = new Dictionary<int, Dictionary<int, CbuildItem>>();
            CbuildLevels = new Dictionary<int, Dictionary<int, CbuildLevel>>();
            ProjectLevels = new Dictionary<int, ProjectLevel>();
            ProjectKind1s = new Dictionary<int, ProjectKind>();
            ProjectKind2s = new Dictionary<int, Dictionary<int, ProjectKind>>();
            ProjectItem1s = new Dictionary<int, ProjectItem>();
            ProjectItem2s = new Dictionary<int, Dictionary<int, ProjectItem>>();
            ProjectApplys = new Dictionary<int, Dictionary<int, ProjectApply>>();
            // Unlike ProjectItem2s, where each inner key holds one row, this nesting ends in a
            // List per college and awards_id pair, so every prize row with the same pair is kept.
            ProjectPrizes = new Dictionary<int, Dictionary<int, List<ProjectPrize>>>();
            RecruitKinds = new Dictionary<int, RecruitKind>();
            // Nested by kind, then college_lv, then a List, so any number of rows can share both
            // keys without replacing each other.
            RecruitCalcs = new Dictionary<int, Dictionary<int, List<RecruitCalc>>>();
            EnrollBdCalcs = new Dictionary<int, List<EnrollBdCalc>>();
            EnrollMdCalcs = new Dictionary<int, List<EnrollMdCalc>>();
            EnrollDdCalcs = new Dictionary<int, List<EnrollDdCalc>>();
            EnrollSchfees = new List<EnrollSchfee>();
            EnrollBdPubs = new Dictionary<int, EnrollBdPub>();
            // Three dictionaries keyed clevel, skind and slevel in that order; one row sits at
            // each triple, and a repeated triple keeps only the row read last.
            DepartCalc1s = new Dictionary<int, Dictionary<int, Dictionary<int, DepartCalc1>>>();
            DepartCalc2s = new Dictionary<int, List<DepartCalc2>>();
            WarningKinds = new Dictionary<int, WarningKind>();
            WarningFines = new Dictionary<int, Dictionary<int, WarningFine>>();
            BusinessKinds = new Dictionary<int, BusinessKind>();
            BusinessNames = new Dictionary<int, BusinessName>();
            BusinessFields = new Dictionary<int, BusinessField>();
        }

        //异步加载协程
        public void AsyncLoad(MonoBehaviour mb, UnityAction end)
        {
            // StartCoroutine runs LoadConfs synchronously up to its first yield, so show_info is
            // already loaded when this returns and the remaining tables follow on later frames.
            // The coroutine lives on the given component, so deactivating or destroying its
            // GameObject stops the load, and end is then never called.
            mb.StartCoroutine(LoadConfs(end));
        }

        //获取显示信息
        public string GetShowDesc(string key)
        {
            // An absent key returns string.Empty, which looks the same as a row whose value is
            // empty text. Before the first table is loaded every key is absent. A null key makes
            // ContainsKey throw.
            if (!ShowInfos.ContainsKey(key))
            {
                return string.Empty;
            }
            return ShowInfos[key];
        }

        //获取整型常量
        public int GetConstInt(string key)
        {
            // An absent key returns 0, which cannot be told apart from a stored 0; a null key
            // makes ContainsKey throw rather than return the default.
            if (!ConstInts.ContainsKey(key))
            {
                return 0;
            }
            return ConstInts[key];
        }

        //--------------------------------------------------------------
        //显示信息表
        protected Dictionary<string,string> ShowInfos;
        //整型常量表
        protected Dictionary<string,int> ConstInts;

        //输出属性
        //本土术语表 key语义标号
        public Dictionary<string, LangInfo> LangInfos;
        //表单信息表 key表单标号
        public Dictionary<string, FormInfo> FormInfos;
        //维度描述表 key内容标号
        public Dictionary<string, FuncDesc> FuncDescs;        
        //触发因子表 key触发类型
        public Dictionary<string, TriggFixed> TriggFixeds;
        //触发因子表 key触发类型
        public Dictionary<string, TriggRand1> TriggRand1s;
        //物品类型表 key物品标号
        public Dictionary<int, ThingItem> ThingItems;
        //物品触因表 key物品标号
        public Dictionary<int, List<ThingCond>> ThingConds;
        //物品回馈表 key物品标号
        public Dictionary<int, ThingBack> ThingBack1s;
        //物品回馈表 key物品标号 subkey> 玩家选算
        public Dictionary<int, Dictionary<int, List<ThingBack>>> ThingBack2s;
        //物品系数表 key物品标号
        public Dictionary<int, List<ThingEffc>> ThingEffcs;
        //社区鬼扯表 id
        public List<string> GossipInfos;
        //建造场景表 key场景标号
        public Dictionary<int, BuildMap> BuildMaps;
        //建造类别表 key类别标号
        public Dictionary<int, BuildKind> BuildKinds;
        //建造项目表 key 
        public Dictionary<int, BuildItem> BuildItem1s;
        //建造项目表 key 类型标号
        public Dictionary<int, Dictionary<int, BuildItem>> BuildItem2s;
        //表格工具表 key物品标号
        public Dictionary<int, SheetItem> SheetItems;
        //成绩类目表 1key 课程标号
        public Dictionary<int, ScoreItem1> ScoreItem1s;
        //成绩类目表 2key 课程标号
        public Dictionary<int, ScoreItem2> ScoreItem2s;
        //校园等级表 key等级
        public Dictionary<int, SchoolLevel> SchoolLevels;
        //校园条件表 keylevel+id
        public Dictionary<int, Dictionary<int, SchoolCond>> SchoolConds;
        //图书馆项目表 key项目标号
        public Dictionary<int, LibraryItem> LibraryItems;
        //图书馆等级表 keyid+level
        public Dictionary<int, Dictionary<int, LibraryLevel>> LibraryLevels;
        //图书馆计算1
        public List<LibraryCalc1> LibraryCalc1s;
        //图书馆计算2
        public List<LibraryCalc2> LibraryCalc2s;
        //体育场项目表 key等级
        public Dictionary<int, StadiumItem> StadiumItems;
        //体育场等级表 keyid+level
        public Dictionary<int, Dictionary<int, StadiumLevel>> StadiumLevels;
        //体育场计算表
        public List<StadiumCalc> StadiumCalcs;
        //学生公寓表key项目标号
        public Dictionary<int, DormtryItem> DormtryItems;
        //学生公寓等级表 keyid+level
        public Dictionary<int, Dictionary<int, DormtryLevel>> DormtryLevels;
        //学生公寓详情表key项目标号
        public Dictionary<int, DormtryInfo> DormtryInfos;
        //学生公寓计算1
        public List<DormtryCalc1> DormtryCalc1s;
        //学生公寓计算2
        public List<DormtryCalc2> DormtryCalc2s;
        //学生食堂表 key项目标号
        public Dictionary<int, CanteenItem> CanteenItems;
        //学生食堂等级表 keyid+level
        public Dictionary<int, Dictionary<int, CanteenLevel>> CanteenLevels;
        //学生食堂门店表 key门店标号
        public Dictionary<int, CanteenShop> CanteenShops;
        //学生食堂费率表 key费率等级
        public Dictionary<int, CanteenRate> CanteenRates;
        //学生食堂计算
        public List<CanteenCalc> CanteenCalcs;
        //学生社团表 key项目标号
        public Dictionary<int, AssociaItem> AssociaItems;
        //学生社团等级表 keyid+level
        public Dictionary<int, Dictionary<int, AssociaLevel>> AssociaLevels;
        //服务系统表 key项目标号
        public Dictionary<int, ServiceItem> ServiceItems;
        //服务系统等级表 keyid+level
        public Dictionary<int, Dictionary<int, ServiceLevel>> ServiceLevels;
        //服务系统计算1
        public List<ServiceCalc1> ServiceCalc1s;
        //政策类型表 keykind
        public Dictionary<int, PolicyKind> PolicyKinds;
        //政策项目表 keykind+id
        public Dictionary<int, Dictionary<int, PolicyItem>> PolicyItems;
        //物流系统表 key项目标号
        public Dictionary<int, LogistcItem> LogistcItems;
        //物流系统等级表 keyid+level
        public Dictionary<int, Dictionary<int, LogistcLevel>> LogistcLevels;
        //合作类别表 key合作类别
        public Dictionary<int, CooperaKind> CooperaKinds;
        //合作项目表  key项目标号
        public Dictionary<int, CooperaItem> CooperaItem1s;
        //合作项目表  key合作类别  subkey >>>  项目标号
        public Dictionary<int, Dictionary<int, CooperaItem>> CooperaItem2s;
        //合作类别计算1
        public List<CooperaCalc1> CooperaCalc1s;
        //合作类别计算2
        public List<CooperaCalc2> CooperaCalc2s;
        //合作类别计算3
        public List<CooperaCalc3> CooperaCalc3s;
        //校庆活动表key项目标号
        public Dictionary<int, ActivityItem> ActivityItems;
        //校庆活动消费表 keylevel+id
        public Dictionary<int, Dictionary<int, ActivityCost>> ActivityCosts;
        //校庆活动效果表 keyid+hold
        public Dictionary<int, Dictionary<int, ActivityEffc>> ActivityEffcs;
        //校庆活动计算1
        public List<ActivityCalc1> ActivityCalc1s;
        //校庆活动计算2
        public List<ActivityCalc2> ActivityCalc2s;
        //机构类别表 key类别标号
        public Dictionary<int, CollegeKind> CollegeKinds;
        //机构项目表 key项目标号
        public Dictionary<int, CollegeItem> CollegeItems;
        //机构等级表 key等级
        public Dictionary<int, CollegeLevel> CollegeLevels;
        //机构条件表 keylevel + id
        public Dictionary<int, Dictionary<int, CollegeCond>> CollegeConds;
        //学生类别表 key类别标号
        public Dictionary<int, StudentKind> StudentKinds;
        //学生等级表 key等级
        public Dictionary<int, StudentLevel> StudentLevels;
        //学生年级表 keykind + grade
        public Dictionary<int, Dictionary<int, StudentGrade>> StudentGrades;
        //学生成长反馈表
        public List<StudentGrow> StudentGrows;
        //学生计算1
        public List<StudentCalc1> StudentCalc1s;
        //学生计算2
        public List<StudentCalc2> StudentCalc2s;
        //学生计算3
        public List<StudentCalc3> StudentCalc3s;
        //教师等级表 key等级
        public Dictionary<int, TeacherLevel> TeacherLevels;
        //教师技能表 key标号
        public Dictionary<int, TeacherSkill> TeacherSkill1s;
        //教师技能表 key学院标号  >> 列表
        public Dictionary<int, List<TeacherSkill>> TeacherSkill2s;
        //教师姓名表 随机姓名组成
        public List<TeacherName> TeacherNames;
        //教师薪资表 key1职称等级 key2院系等级
        public Dictionary<int, Dictionary<int, TeacherWage>> TeacherWages;
        //教师成长反馈表
        public List<TeacherGrow> TeacherGrows;
        //论文级别表 key等级
        public Dictionary<int, ArticleLevel> ArticleLevels;
        //专利级别表 key等级
        public Dictionary<int, PatentLevel> PatentLevels;
        //大赛级别表 key等级
        public Dictionary<int, AwardsLevel> AwardsLevels;
        //大赛项目表 key1 id
        public Dictionary<int, AwardsItem> AwardsItem1s;
        //大赛项目表 key2 院系+id
        public Dictionary<int, Dictionary<int, AwardsItem>> AwardsItem2s;
        //选修项目表 key1 id
        public Dictionary<int, ElectivItem> ElectivItem1s;
        //选修项目计算1
        public List<ElectivCalc1> ElectivCalc1s;
        //选修项目计算2
        public List<ElectivCalc2> ElectivCalc2s;
        //选修项目表 key2 院系+id
        public Dictionary<int, Dictionary<int, ElectivItem>> ElectivItem2s;
        //课题项目表 key1 id
        public Dictionary<int, SubjectItem> SubjectItem1s;
        //课题项目表 key2 院系+id
        public Dictionary<int, Dictionary<int, SubjectItem>> SubjectItem2s;
        //建设项目表 key1 id
        public Dictionary<int, CbuildItem> CbuildItem1s;
        //建设项目表 key2 院系+id
        public Dictionary<int, Dictionary<int, CbuildItem>> CbuildItem2s;
        //建设项目表 key1 id key2 等级
        public Dictionary<int, Dictionary<int, CbuildLevel>> CbuildLevels;
        //竞赛级别表 key等级
        public Dictionary<int, ProjectLevel> ProjectLevels;
        //竞赛类型表 key1 kind
        public Dictionary<int, ProjectKind> ProjectKind1s;
        //竞赛类型表 key2 院系+kind
        public Dictionary<int, Dictionary<int, ProjectKind>> ProjectKind2s;
        //竞赛项目表 key1 id
        public Dictionary<int, ProjectItem> ProjectItem1s;
        //竞赛项目表 key2 院系+id
        public Dictionary<int, Dictionary<int, ProjectItem>> ProjectItem2s;
        //通知消费表 key1 团委等级 key2 竞赛级别
        public Dictionary<int, Dictionary<int, ProjectApply>> ProjectApplys;
        //获奖隐藏表 key1 院系 key2 类型标号
        public Dictionary<int, Dictionary<int, List<ProjectPrize>>> ProjectPrizes;
        //招聘类别表 key类别标号
        public Dictionary<int, RecruitKind> RecruitKinds;
        //招聘计算表 key1类别标  key2院系等级
        public Dictionary<int, Dictionary<int, List<RecruitCalc>>> RecruitCalcs;
        //招生计算1表 key 等级
        public Dictionary<int, List<EnrollBdCalc>> EnrollBdCalcs;
        //招生计算2表 key 等级
        public Dictionary<int, List<EnrollMdCalc>> EnrollMdCalcs;
        //招生计算3表 key 等级
        public Dictionary<int, List<EnrollDdCalc>> EnrollDdCalcs;
        //学费及推动表
        public List<EnrollSchfee> EnrollSchfees;
        //招生项目表 key id
        public Dictionary<int, EnrollBdPub> EnrollBdPubs;
        //绩效计算1表 key1 机构等级 key2 类型标号 key3 规模等级
        public Dictionary<int, Dictionary<int, Dictionary<int, DepartCalc1>>> DepartCalc1s;
        //绩效计算2表 key 规模等级
        public Dictionary<int, List<DepartCalc2>> DepartCalc2s;
        //警告类别表 key类别标号
        public Dictionary<int, WarningKind> WarningKinds;
        //警告界线表 key1 类别标号 key2 警告级别
        public Dictionary<int, Dictionary<int, WarningFine>> WarningFines;
        //实习类别表 key类别标
        public Dictionary<int, BusinessKind> BusinessKinds;
        //实习名称表 key id
        public Dictionary<int, BusinessName> BusinessNames;
        //实习领域表 key领域
        public Dictionary<int, BusinessField> BusinessFields;
        //==================================================================
        //载入
        private IEnumerator LoadConfs(UnityAction  end)
        {
            //显示信息表
            ShowInfos.Clear();            
            // ShowInfos was cleared just before this call, so a reload never mixes old and new
            // rows in this table.
            LoadConf("Config/show_info", delegate(Hashtable table)
            {
                // Both columns go through ToString, so whatever type the decoder produced for
                // value, the stored entry is its text. A repeated key keeps the row read last.
                ShowInfos[table["key"].ToString()] = table["value"].ToString();
            }
            );            
            // Yielding null resumes the coroutine on the next frame, so each table costs at least
            // one frame and the load is spread over many frames instead of stalling a single one.
            yield return null;

            //整型常量表
            ConstInts.Clear();
            LoadConf("Config/const_int", delegate(Hashtable table)
            {
                // The value's text must be a whole number in int range. Anything else makes
                // int.Parse throw, which ends the coroutine at this point, so later tables stay
                // unloaded and end never runs.
                ConstInts[table["key"].ToString()] = int.Parse(table["value"].ToString());
            }
            );
            yield return null;

            //本土术语表
            LangInfos.Clear();
            LoadConf("Config/lang_info", delegate (Hashtable table)
            {
                // Column parsing for this and the typed tables below happens in each row type's
                // constructor from the Hashtable; this method only decides which field becomes the
                // key.
                var item = new LangInfo(table);
                // String-keyed like ShowInfos: if two rows produce the same key, the second
                // replaces the first. For example, two rows with key "a" leave only the later row.
                LangInfos[item.key] = item;
            }
            );
            yield return null;

            //表单信息表
            FormInfos.Clear();
            LoadConf("Config/form_info", delegate (Hashtable table)
            {
                var item = new FormInfo(table);
                // FormInfos, FuncDescs and the two trigger tables below all use the row's string
                // key field, so the same last-row-wins rule applies to each.
                FormInfos[item.key] = item;
            }
            );
            yield return null;

            //维度描述表
            FuncDescs.Clear();
            LoadConf("Config/func_desc", delegate (Hashtable table)
            {
                var item = new FuncDesc(table);
                FuncDescs[item.key] = item;
            }
            );
            yield return null;

            //触发因子表
            TriggFixeds.Clear();
            LoadConf("Config/trigg_fixed", delegate(Hashtable table)
            {
                var item = new TriggFixed(table);
                TriggFixeds[item.key] = item;
            }
            );
            yield return null;

            //触发因子表
            TriggRand1s.Clear();
            LoadConf("Config/trigg_rand1", delegate (Hashtable table)
            {
                var item = new TriggRand1(table);
                // TriggRand1s is filled from a separate asset with its own row type, although it
                // is keyed the same way as TriggFixeds.
                TriggRand1s[item.key] = item;
            }
            );
            yield return null;

            //物品基础表
            ThingItems.Clear();            
            LoadConf("Config/thing_item", delegate(Hashtable table)
            {
                var item = new ThingItem(table);
                // ThingItems is the first table keyed by an int id; as with every single-row index
                // here, the last row with a given id is kept.
                ThingItems[item.id] = item;
            }
            );            
            yield return null;

            //物品触因表
            ThingConds.Clear();
            LoadConf("Config/thing_cond", delegate (Hashtable table)
            {
                var item = new ThingCond(table);
                // ContainsKey is checked first so the list is built once per id; without it, each
                // row would replace the list and keep only itself.
                if (!ThingConds.ContainsKey(item.id))
                {
                    ThingConds[item.id] = new List<ThingCond>();
                }
                // Rows are appended in asset order, and duplicates are kept. For example, three
                // rows with id 4 give ThingConds[4] a list of three in file order.
                ThingConds[item.id].Add(item);
            }
            );
            yield return null;

            //物品回馈表
            ThingBack1s.Clear();
            ThingBack2s.Clear();
            LoadConf("Config/thing_back", delegate(Hashtable table)
            {
                var item = new ThingBack(table);
                // Both nesting levels are created lazily, so a later lookup for an id or opt that
                // had no rows must check ContainsKey, because no empty container exists for it.
                if (!ThingBack2s.ContainsKey(item.id))
                {
                    ThingBack2s[item.id] = new Dictionary<int, List<ThingBack>>();
                }
                if (!ThingBack2s[item.id].ContainsKey(item.opt))
                {
                    ThingBack2s[item.id][item.opt] = new List<ThingBack>();
                }
                // ThingBack1s is keyed by bid while ThingBack2s uses id and opt. For rows (id 7,
                // opt 1, bid 70) and (id 7, opt 1, bid 71), ThingBack2s[7][1] holds both,
                // ThingBack1s[70] and ThingBack1s[71] each hold one, and both indexes point at the
                // same objects.
                ThingBack1s[item.bid] = item;
                ThingBack2s[item.id][item.opt].Add(item);
            }
            );
            yield return null;

            //物品系数表
            ThingEffcs.Clear();
            LoadConf("Config/thing_effc", delegate (Hashtable table)
            {
                var item = new ThingEffc(table);
                // Grouped by the row's bid field rather than id, with one list per bid holding
                // every row in asset order.
                if (!ThingEffcs.ContainsKey(item.bid))
                {
                    ThingEffcs[item.bid] = new List<ThingEffc>();
                }
                ThingEffcs[item.bid].Add(item);
            }
            );
            yield return null;

            //鬼扯表
            GossipInfos.Clear();
            LoadConf("Config/gossip_info", delegate(Hashtable table)
            {                
                // Only the desc column is read, and it is turned to text by ToString; any other
                // columns in these rows are ignored.
                GossipInfos.Add( table["desc"].ToString() );
            }
            );
            yield return null;

            //校园场景表
            BuildMaps.Clear();
            LoadConf("Config/build_map", delegate (Hashtable table)
            {
                var item = new BuildMap(table);
                // Keyed by map_id rather than id; a repeated map_id keeps the later row.
                BuildMaps[item.map_id] = item;
            }
            );
            yield return null;

            //建造类别表
            BuildKinds.Clear();
            LoadConf("Config/build_kind", delegate (Hashtable table)
            {
                var item = new BuildKind(table);
                // Keyed by kind; BuildItem2s below groups items under these same kind values,
                // though nothing here checks that each item's kind exists in this table.
                BuildKinds[item.kind] = item;
            }
            );
            yield return null;

            //建造项目表
            BuildItem1s.Clear();
            BuildItem2s.Clear();
            LoadConf("Config/build_item", delegate (Hashtable table)
            {
                var item = new BuildItem(table);
                
                // Dual index: BuildItem1s finds an item by id alone, and BuildItem2s lists the
                // items of one kind. If id 5 appears under kinds 1 and 2, BuildItem1s[5] keeps the
                // later row, while BuildItem2s[1][5] and BuildItem2s[2][5] each keep their own.
                if (!BuildItem2s.ContainsKey(item.kind))
                {
                    BuildItem2s[item.kind] = new Dictionary<int, BuildItem>();
                }
                BuildItem1s[item.id] = item;
                BuildItem2s[item.kind][item.id] = item;
            }
            );
            yield return null;

            //表格工具索引表
            SheetItems.Clear();
            LoadConf("Config/sheet_item", delegate (Hashtable table)
            {
                var item = new SheetItem(table);
                // Like ScoreItem1s and ScoreItem2s below, a single-row index by id, each built
                // from its own asset and row type.
                SheetItems[item.id] = item;
            }
            );
            yield return null;

            //成绩类目表1
            ScoreItem1s.Clear();
            LoadConf("Config/score_item1", delegate (Hashtable table)
            {
                var item = new ScoreItem1(table);
                ScoreItem1s[item.id] = item;
            }
            );
            yield return null;

            //成绩类目表2
            ScoreItem2s.Clear();
            LoadConf("Config/score_item2", delegate (Hashtable table)
            {
                var item = new ScoreItem2(table);                
                ScoreItem2s[item.id] = item;
            }
            );
            yield return null;

            //校园等级名称表
            SchoolLevels.Clear();
            LoadConf("Config/school_level", delegate (Hashtable table)
            {
                var item = new SchoolLevel(table);
                // Keyed by level value, so the levels present are exactly those that appear in the
                // asset; a missing level simply has no entry.
                SchoolLevels[item.level] = item;
            }
            );
            yield return null;

            //校园条件表
            SchoolConds.Clear();
            LoadConf("Config/school_cond", delegate (Hashtable table)
            {
                var item = new SchoolCond(table);

                // Outer key is level and inner key is id. For example, rows (level 2, id 1) and
                // (level 2, id 3) give SchoolConds[2] the keys 1 and 3; a level with no rows has
                // no inner dictionary at all.
                if (!SchoolConds.ContainsKey(item.level))
                {
                    SchoolConds[item.level] = new Dictionary<int, SchoolCond>();
                }
                SchoolConds[item.level][item.id] = item;
            }
            );
            yield return null;

            //图书馆项目表
            LibraryItems.Clear();
            LoadConf("Config/library_item", delegate (Hashtable table)
            {
                var item = new LibraryItem(table);
                LibraryItems[item.id] = item;
            }
            );
            yield return null;

            //图书馆等级表
            LibraryLevels.Clear();
            LoadConf("Config/library_level", delegate (Hashtable table)
            {
                var item = new LibraryLevel(table);
                // The nesting order here is id first, then level, the reverse of SchoolConds;
                // LibraryLevels[id][level] finds one row, and a repeated pair keeps the later one.
                if (!LibraryLevels.ContainsKey(item.id))
                {
                    LibraryLevels[item.id] = new Dictionary<int, LibraryLevel>();
                }
                LibraryLevels[item.id][item.level] = item;
            }
            );
            yield return null;

            //图书馆计算1
            LibraryCalc1s.Clear();
            LoadConf("Config/library_calc1", delegate (Hashtable table)
            {
                var item = new LibraryCalc1(table);
                // Calculation tables are plain lists with no key: rows keep asset order,
                // duplicates are all kept, and finding a row means scanning the list.
                LibraryCalc1s.Add(item);
            }
            );
            yield return null;

            //图书馆计算2
            LibraryCalc2s.Clear();
            LoadConf("Config/library_calc2", delegate (Hashtable table)
            {
                var item = new LibraryCalc2(table);
                // Same append-only pattern as LibraryCalc1s, filled from a second asset.
                LibraryCalc2s.Add(item);
            }
            );
            yield return null;

            //体育场项目表
            StadiumItems.Clear();
            LoadConf("Config/stadium_item", delegate (Hashtable table)
            {
                var item = new StadiumItem(table);
                // Keyed by id, although the field comment describes the key as a level.
                StadiumItems[item.id] = item;
            }
            );
            yield return null;

            //体育场等级表
            StadiumLevels.Clear();
            LoadConf("Config/stadium_level", delegate (Hashtable table)
            {
                var item = new StadiumLevel(table);
                // Built with the same id-then-level nesting as LibraryLevels; reading
                // StadiumLevels[id][level] needs both keys to exist.
                if (!StadiumLevels.ContainsKey(item.id))
                {
                    StadiumLevels[item.id] = new Dictionary<int, StadiumLevel>();
                }
                StadiumLevels[item.id][item.level] = item;
            }
            );
            yield return null;

            //体育场计算表
            StadiumCalcs.Clear();
            LoadConf("Config/stadium_calc", delegate (Hashtable table)
            {
                var item = new StadiumCalc(table);
                // Appended in asset order; like the other calc lists, it stays empty if the
                // asset's root is not an array.
                StadiumCalcs.Add(item);
            }
            );
            yield return null;

            //学生公寓项目表
            DormtryItems.Clear();
            LoadConf("Config/dormtry_item", delegate (Hashtable table)
            {
                var item = new DormtryItem(table);
                DormtryItems[item.id] = item;
            }
            );
            yield return null;

            //学生公寓等级表
            DormtryLevels.Clear();
            LoadConf("Config/dormtry_level", delegate (Hashtable table)
            {
                var item = new DormtryLevel(table);
                if (!DormtryLevels.ContainsKey(item.id))
                {
                    DormtryLevels[item.id] = new Dictionary<int, DormtryLevel>();
                }
                // Same id-then-level layout; an id with rows at levels 1 and 2 gets one inner
                // dictionary holding both.
                DormtryLevels[item.id][item.level] = item;
            }
            );
            yield return null;

            //学生公寓详情表
            DormtryInfos.Clear();
            LoadConf("Config/dormtry_info", delegate (Hashtable table)
            {
                var item = new DormtryInfo(table);
                // DormtryInfos is a second id-keyed table next to DormtryItems, read from a
                // separate asset.
                DormtryInfos[item.id] = item;
            }
            );
            yield return null;

            //学生公寓计算1
            DormtryCalc1s.Clear();
            LoadConf("Config/dormtry_calc1", delegate (Hashtable table)
            {
                var item = new DormtryCalc1(table);
                // DormtryCalc1s and DormtryCalc2s below are independent append-only lists, each
                // cleared just before its own load.
                DormtryCalc1s.Add(item);
            }
            );
            yield return null;

            //学生公寓计算2
            DormtryCalc2s.Clear();
            LoadConf("Config/dormtry_calc2", delegate (Hashtable table)
            {
                var item = new DormtryCalc2(table);
                DormtryCalc2s.Add(item);
            }
            );
            yield return null;

            //学生食堂项目表
            CanteenItems.Clear();
            LoadConf("Config/canteen_item", delegate (Hashtable table)
            {
                var item = new CanteenItem(table);
                CanteenItems[item.id] = item;
            }
            );
            yield return null;

            //学生食堂等级表
            CanteenLevels.Clear();
            LoadConf("Config/canteen_level", delegate (Hashtable table)
            {
                var item = new CanteenLevel(table);
                if (!CanteenLevels.ContainsKey(item.id))
                {
                    CanteenLevels[item.id] = new Dictionary<int, CanteenLevel>();
                }
                // Same id-then-level layout as the other building level tables.
                CanteenLevels[item.id][item.level] = item;
            }
            );
            yield return null;

            //学生食堂门店表
            CanteenShops.Clear();
            LoadConf("Config/canteen_shop", delegate (Hashtable table)
            {
                var item = new CanteenShop(table);
                // Keyed by id; shops and rates below are flat one-level indexes, not nested by
                // level.
                CanteenShops[item.id] = item;
            }
            );
            yield return null;

            //学生食堂费率表
            CanteenRates.Clear();
            LoadConf("Config/canteen_rate", delegate (Hashtable table)
            {
                var item = new CanteenRate(table);
                // Keyed by the row's id field, although the field comment calls it a rate level.
                CanteenRates[item.id] = item;
            }
            );
            yield return null;

            //学生食堂计算
            CanteenCalcs.Clear();
            LoadConf("Config/canteen_calc", delegate (Hashtable table)
            {
                var item = new CanteenCalc(table);
                // Appended in asset order with no index.
                CanteenCalcs.Add(item);
            }
            );
            yield return null;

            //学生社团项目表
            AssociaItems.Clear();
            LoadConf("Config/associa_item", delegate (Hashtable table)
            {
                var item = new AssociaItem(table);
                AssociaItems[item.id] = item;
            }
            );
            yield return null;

            //学生社团等级表
            AssociaLevels.Clear();
            LoadConf("Config/associa_level", delegate (Hashtable table)
            {
                var item = new AssociaLevel(table);
                if (!AssociaLevels.ContainsKey(item.id))
                {
                    AssociaLevels[item.id] = new Dictionary<int, AssociaLevel>();
                }
                // Same id-then-level layout; a duplicate id and level pair replaces the earlier
                // row.
                AssociaLevels[item.id][item.level] = item;
            }
            );
            yield return null;

            //服务系统项目表
            ServiceItems.Clear();
            LoadConf("Config/service_item", delegate (Hashtable table)
            {
                var item = new ServiceItem(table);
                ServiceItems[item.id] = item;
            }
            );
            yield return null;

            //服务系统等级表
            ServiceLevels.Clear();
            LoadConf("Config/service_level", delegate (Hashtable table)
            {
                var item = new ServiceLevel(table);
                if (!ServiceLevels.ContainsKey(item.id))
                {
                    ServiceLevels[item.id] = new Dictionary<int, ServiceLevel>();
                }
                // Same id-then-level layout as the other building tables.
                ServiceLevels[item.id][item.level] = item;
            }
            );
            yield return null;

            //服务系统计算1
            ServiceCalc1s.Clear();
            LoadConf("Config/service_calc1", delegate (Hashtable table)
            {
                var item = new ServiceCalc1(table);
                // The service table has only this one calc list; it is appended in asset order.
                ServiceCalc1s.Add(item);
            }
            );
            yield return null;

            //政策类型表
            PolicyKinds.Clear();
            LoadConf("Config/policy_kind", delegate (Hashtable table)
            {
                var item = new PolicyKind(table);
                // Keyed by kind; PolicyItems below nests its items under the same kind values.
                PolicyKinds[item.kind] = item;
            }
            );
            yield return null;

            //政策项目表
            PolicyItems.Clear();
            LoadConf("Config/policy_item", delegate (Hashtable table)
            {
                var item = new PolicyItem(table);
                // Outer key kind, inner key id; PolicyItems[kind] gives all items of that kind,
                // and a kind with no rows has no entry.
                if (!PolicyItems.ContainsKey(item.kind))
                {
                    PolicyItems[item.kind] = new Dictionary<int, PolicyItem>();
                }
                PolicyItems[item.kind][item.id] = item;
            }
            );
            yield return null;

            //物流系统项目表
            LogistcItems.Clear();
            LoadConf("Config/logistc_item", delegate (Hashtable table)
            {
                var item = new LogistcItem(table);
                LogistcItems[item.id] = item;
            }
            );
            yield return null;

            //物流系统等级表
            LogistcLevels.Clear();
            LoadConf("Config/logistc_level", delegate (Hashtable table)
            {
                var item = new LogistcLevel(table);
                if (!LogistcLevels.ContainsKey(item.id))
                {
                    LogistcLevels[item.id] = new Dictionary<int, LogistcLevel>();
                }
                // Same id-then-level layout as the building tables above.
                LogistcLevels[item.id][item.level] = item;
            }
            );
            yield return null;

            //合作类别表
            CooperaKinds.Clear();
            LoadConf("Config/coopera_kind", delegate (Hashtable table)
            {
                var item = new CooperaKind(table);
                // Keyed by kind, which CooperaItem2s below uses as its outer key.
                CooperaKinds[item.kind] = item;
            }
            );
            yield return null;

            //合作项目表
            CooperaItem1s.Clear();
            CooperaItem2s.Clear();
            LoadConf("Config/coopera_item", delegate (Hashtable table)
            {
                var item = new CooperaItem(table);
                // Dual index as in BuildItems: CooperaItem1s by id alone, and CooperaItem2s by
                // kind then id, with both pointing at the same row object.
                if (!CooperaItem2s.ContainsKey(item.kind))
                {
                    CooperaItem2s[item.kind] = new Dictionary<int, CooperaItem>();
                }
                CooperaItem1s[item.id] = item;
                CooperaItem2s[item.kind][item.id] = item;
            }
            );
            yield return null;

            //合作类别计算1
            CooperaCalc1s.Clear();
            LoadConf("Config/coopera_calc1", delegate (Hashtable table)
            {
                var item = new CooperaCalc1(table);
                // The three coopera calc tables are separate lists, each appended in asset order.
                CooperaCalc1s.Add(item);
            }
            );
            yield return null;

            //合作类别计算2
            CooperaCalc2s.Clear();
            LoadConf("Config/coopera_calc2", delegate (Hashtable table)
            {
                var item = new CooperaCalc2(table);
                CooperaCalc2s.Add(item);
            }
            );
            yield return null;

            //合作类别计算3
            CooperaCalc3s.Clear();
            LoadConf("Config/coopera_calc3", delegate (Hashtable table)
            {
                var item = new CooperaCalc3(table);
                CooperaCalc3s.Add(item);
            }
            );
            yield return null;

            //校庆活动表
            ActivityItems.Clear();
            LoadConf("Config/activity_item", delegate (Hashtable table)
            {
                var item = new ActivityItem(table);
                // Keyed by id; the cost and effect tables below use this id in different nesting
                // positions.
                ActivityItems[item.id] = item;
            }
            );
            yield return null;

            //校庆活动消费表
            ActivityCosts.Clear();
            LoadConf("Config/activity_cost", delegate (Hashtable table)
            {
                var item = new ActivityCost(table);
                // Nested level first, then id, unlike ActivityEffcs, which nests id first;
                // ActivityCosts[level][id] finds one row.
                if (!ActivityCosts.ContainsKey(item.level))
                {
                    ActivityCosts[item.level] = new Dictionary<int, ActivityCost>();
                }
                ActivityCosts[item.level][item.id] = item;
            }
            );
            yield return null;

            //校庆活动效果表
            ActivityEffcs.Clear();
            LoadConf("Config/activity_effc", delegate (Hashtable table)
            {
                var item = new ActivityEffc(table);
                // Outer key id, inner key hold. For example, rows (id 3, hold 1) and (id 3, hold
                // 2) sit at ActivityEffcs[3][1] and ActivityEffcs[3][2], and a repeated pair keeps
                // the later row.
                if (!ActivityEffcs.ContainsKey(item.id))
                {
                    ActivityEffcs[item.id] = new Dictionary<int, ActivityEffc>();
                }
                ActivityEffcs[item.id][item.hold] = item;
            }
            );
            yield return null;

            //校庆活动计算1
            ActivityCalc1s.Clear();
            LoadConf("Config/activity_calc1", delegate (Hashtable table)
            {
                var item = new ActivityCalc1(table);
                // Both activity calc tables are append-only lists in asset order.
                ActivityCalc1s.Add(item);
            }
            );
            yield return null;

            //校庆活动计算2
            ActivityCalc2s.Clear();
            LoadConf("Config/activity_calc2", delegate (Hashtable table)
            {
                var item = new ActivityCalc2(table);
                ActivityCalc2s.Add(item);
            }
            );
            yield return null;

            //机构类别表
            CollegeKinds.Clear();
            LoadConf("Config/college_kind", delegate (Hashtable table)
            {
                var item = new CollegeKind(table);
                // CollegeKinds, CollegeItems and CollegeLevels are flat indexes keyed by kind, id
                // and level respectively.
                CollegeKinds[item.kind] = item;
            }
            );
            yield return null;

            //机构项目表
            CollegeItems.Clear();
            LoadConf("Config/college_item", delegate (Hashtable table)
            {
                var item = new CollegeItem(table);
                CollegeItems[item.id] = item;
            }
            );
            yield return null;

            //机构等级表
            CollegeLevels.Clear();
            LoadConf("Config/college_level", delegate (Hashtable table)
            {
                var item = new CollegeLevel(table);
                CollegeLevels[item.level] = item;
            }
            );
            yield return null;

            //机构条件表
            CollegeConds.Clear();
            LoadConf("Config/college_cond", delegate (Hashtable table)
            {
                var item = new CollegeCond(table);

                // Same level-then-id layout as SchoolConds, so CollegeConds[level] holds every
                // condition row for that level.
                if (!CollegeConds.ContainsKey(item.level))
                {
                    CollegeConds[item.level] = new Dictionary<int, CollegeCond>();
                }
                CollegeConds[item.level][item.id] = item;
            }
            );
            yield return null;

            //学生类别表
            StudentKinds.Clear();
            LoadConf("Config/student_kind", delegate (Hashtable table)
            {
                var item = new StudentKind(table);
                // Keyed by kind; StudentGrades below uses kind as its outer key.
                StudentKinds[item.kind] = item;
            }
            );
            yield return null;

            //学生等级表
            StudentLevels.Clear();
            LoadConf("Config/student_level", delegate (Hashtable table)
            {
                var item = new StudentLevel(table);
                StudentLevels[item.level] = item;
            }
            );
            yield return null;

            //学生年级表
            StudentGrades.Clear();
            LoadConf("Config/student_grade", delegate (Hashtable table)
            {
                var item = new StudentGrade(table);

                // Outer key kind, inner key grade. For example, StudentGrades[1][3] is the row for
                // kind 1 and grade 3, and a repeated pair keeps the later row.
                if (!StudentGrades.ContainsKey(item.kind))
                {
                    StudentGrades[item.kind] = new Dictionary<int, StudentGrade>();
                }
                StudentGrades[item.kind][item.grade] = item;
            }
            );
            yield return null;

            //学生成长表
            StudentGrows.Clear();
            LoadConf("Config/student_grow", delegate (Hashtable table)
            {
                var item = new StudentGrow(table);
                // The grow table and the three student calc tables are append-only lists kept in
                // asset order.
                StudentGrows.Add(item);
            }
            );
            yield return null;

            //学生计算1
            StudentCalc1s.Clear();
            LoadConf("Config/student_calc1", delegate (Hashtable table)
            {
                var item = new StudentCalc1(table);
                StudentCalc1s.Add(item);
            }
            );
            yield return null;

            //学生计算2
            StudentCalc2s.Clear();
            LoadConf("Config/student_calc2", delegate (Hashtable table)
            {
                var item = new StudentCalc2(table);
                StudentCalc2s.Add(item);
            }
            );
            yield return null;

            //学生计算3
            StudentCalc3s.Clear();
            LoadConf("Config/student_calc3", delegate (Hashtable table)
            {
                var item = new StudentCalc3(table);
                StudentCalc3s.Add(item);
            }
            );
            yield return null;

            //教师等级表
            TeacherLevels.Clear();
            LoadConf("Config/teacher_level", delegate (Hashtable table)
            {
                var item = new TeacherLevel(table);
                // Keyed by level; each level value keeps the last row read for it.
                TeacherLevels[item.level] = item;
            }
            );
            yield return null;

            //教师技能表
            TeacherSkill1s.Clear();
            TeacherSkill2s.Clear();
            LoadConf("Config/teacher_skill", delegate (Hashtable table)
            {
                var item = new TeacherSkill(table);
                // TeacherSkill2s groups skills by college into a List, while TeacherSkill1s
                // indexes them by id. A row whose id repeats is appended twice to its college list
                // but kept only once, as the later row, in TeacherSkill1s.
                if (!TeacherSkill2s.ContainsKey(item.college))
                {
                    TeacherSkill2s[item.college] = new List<TeacherSkill>();
                }
                TeacherSkill1s[item.id] = item;
                TeacherSkill2s[item.college].Add(item);
            }
            );
            yield return null;

            //教师姓名表
            TeacherNames.Clear();
            LoadConf("Config/teacher_name", delegate (Hashtable table)
            {
                var item = new TeacherName(table);
                // Every name row is appended in asset order; nothing here combines the rows into
                // names.
                TeacherNames.Add(item);
            }
            );
            yield return null;

            //教师薪资表
            TeacherWages.Clear();
            LoadConf("Config/teacher_wage", delegate (Hashtable table)
            {
                var item = new TeacherWage(table);
                // Outer key tch_lv, inner key colg_lv. For example, TeacherWages[3][2] is the row
                // for teacher level 3 and college level 2; each pair holds one row.
                if (!TeacherWages.ContainsKey(item.tch_lv))
                {
                    TeacherWages[item.tch_lv] = new Dictionary<int, TeacherWage>();
                }
                TeacherWages[item.tch_lv][item.colg_lv] = item;
            }
            );
            yield return null;

            //教师成长表
            TeacherGrows.Clear();
            LoadConf("Config/teacher_grow", delegate (Hashtable table)
            {
                var item = new TeacherGrow(table);
                // Appended in asset order like StudentGrows.
                TeacherGrows.Add(item);
            }
            );
            yield return null;

            //论文级别表
            ArticleLevels.Clear();
            LoadConf("Config/article_level", delegate (Hashtable table)
            {
                var item = new ArticleLevel(table);
                // Article, patent and awards levels are three separate flat indexes keyed by
                // level, each from its own asset.
                ArticleLevels[item.level] = item;
            }
            );
            yield return null;

            //专利级别表
            PatentLevels.Clear();
            LoadConf("Config/patent_level", delegate (Hashtable table)
            {
                var item = new PatentLevel(table);
                PatentLevels[item.level] = item;
            }
            );
            yield return null;

            //大赛级别表
            AwardsLevels.Clear();
            LoadConf("Config/awards_level", delegate (Hashtable table)
            {
                var item = new AwardsLevel(table);
                AwardsLevels[item.level] = item;
            }
            );
            yield return null;

            //大赛项目表
            AwardsItem1s.Clear();
            AwardsItem2s.Clear();
            LoadConf("Config/awards_item", delegate (Hashtable table)
            {
                var item = new AwardsItem(table);
                // Dual index by id and by college then id; the electiv, subject, cbuild and
                // project item tables below repeat this shape.
                if (!AwardsItem2s.ContainsKey(item.college))
                {
                    AwardsItem2s[item.college] = new Dictionary<int, AwardsItem>();
                }
                AwardsItem1s[item.id] = item;
                AwardsItem2s[item.college][item.id] = item;
            }
            );
            yield return null;

            //选修项目表
            ElectivItem1s.Clear();
            ElectivItem2s.Clear();
            LoadConf("Config/electiv_item", delegate (Hashtable table)
            {
                var item = new ElectivItem(table);
                // The same shape as AwardsItems: ElectivItem1s by id, ElectivItem2s by college
                // then id, with shared row objects.
                if (!ElectivItem2s.ContainsKey(item.college))
                {
                    ElectivItem2s[item.college] = new Dictionary<int, ElectivItem>();
                }
                ElectivItem1s[item.id] = item;
                ElectivItem2s[item.college][item.id] = item;
            }
            );
            yield return null;

            //选修项目计算1
            ElectivCalc1s.Clear();
            LoadConf("Config/electiv_calc1", delegate (Hashtable table)
            {
                var item = new ElectivCalc1(table);
                // Both electiv calc tables are append-only lists.
                ElectivCalc1s.Add(item);
            }
            );
            yield return null;

            //选修项目计算2
            ElectivCalc2s.Clear();
            LoadConf("Config/electiv_calc2", delegate (Hashtable table)
            {
                var item = new ElectivCalc2(table);
                ElectivCalc2s.Add(item);
            }
            );
            yield return null;

            //课题项目表
            SubjectItem1s.Clear();
            SubjectItem2s.Clear();
            LoadConf("Config/subject_item", delegate (Hashtable table)
            {
                var item = new SubjectItem(table);
                // Dual index by id and by college then id, as with the other college-grouped item
                // tables.
                if (!SubjectItem2s.ContainsKey(item.college))
                {
                    SubjectItem2s[item.college] = new Dictionary<int, SubjectItem>();
                }
                SubjectItem1s[item.id] = item;
                SubjectItem2s[item.college][item.id] = item;
            }
            );
            yield return null;

            //建设项目表
            CbuildItem1s.Clear();
            CbuildItem2s.Clear();
            LoadConf("Config/cbuild_item", delegate (Hashtable table)
            {
                var item = new CbuildItem(table);
                // Dual index by id and by college then id; CbuildLevels below adds per-level rows
                // for these ids.
                if (!CbuildItem2s.ContainsKey(item.college))
                {
                    CbuildItem2s[item.college] = new Dictionary<int, CbuildItem>();
                }
                CbuildItem1s[item.id] = item;
                CbuildItem2s[item.college][item.id] = item;
            }
            );
            yield return null;

            //建设项目表
            CbuildLevels.Clear();
            LoadConf("Config/cbuild_level", delegate (Hashtable table)
            {
                var item = new CbuildLevel(table);
                // Outer key id, inner key level, so CbuildLevels[id][level] finds one row.
                if (!CbuildLevels.ContainsKey(item.id))
                {
                    CbuildLevels[item.id] = new Dictionary<int, CbuildLevel>();
                }
                CbuildLevels[item.id][item.level] = item;
            }
            );
            yield return null;

            //竞赛级别表
            ProjectLevels.Clear();
            LoadConf("Config/project_level", delegate (Hashtable table)
            {
                var item = new ProjectLevel(table);
                // Keyed by level; a duplicate level keeps the later row.
                ProjectLevels[item.level] = item;
            }
            );
            yield return null;

            //竞赛类型表
            ProjectKind1s.Clear();
            ProjectKind2s.Clear();
            LoadConf("Config/project_kind", delegate (Hashtable table)
            {
                var item = new ProjectKind(table);
                // Keyed by kind rather than id. ProjectKind1s holds one row per kind across all
                // colleges, so if two colleges share kind 4, ProjectKind1s[4] keeps whichever row
                // was read last, while ProjectKind2s keeps both.
                if (!ProjectKind2s.ContainsKey(item.college))
                {
                    ProjectKind2s[item.college] = new Dictionary<int, ProjectKind>();
                }
                ProjectKind1s[item.kind] = item;
                ProjectKind2s[item.college][item.kind] = item;
            }
            );
            yield return null;

            //竞赛项目表
            ProjectItem1s.Clear();
            ProjectItem2s.Clear();
            LoadConf("Config/project_item", delegate (Hashtable table)
            {
                var item = new ProjectItem(table);
                // Dual index by id and by college then id, like the awards items.
                if (!ProjectItem2s.ContainsKey(item.college))
                {
                    ProjectItem2s[item.college] = new Dictionary<int, ProjectItem>();
                }
                ProjectItem1s[item.id] = item;
                ProjectItem2s[item.college][item.id] = item;
            }
            );
            yield return null;

            //通知消费表
            ProjectApplys.Clear();
            LoadConf("Config/project_apply", delegate (Hashtable table)
            {
                var item = new ProjectApply(table);
                // Outer key colg_lv, inner key proj_lv; ProjectApplys[colg_lv][proj_lv] holds
                // exactly one row per pair.
                if (!ProjectApplys.ContainsKey(item.colg_lv))
                {
                    ProjectApplys[item.colg_lv] = new Dictionary<int, ProjectApply>();
                }
                ProjectApplys[item.colg_lv][item.proj_lv] = item;
            }
            );
            yield return null;

            //获奖隐藏表
            ProjectPrizes.Clear();
            LoadConf("Config/project_prize", delegate (Hashtable table)
            {
                var item = new ProjectPrize(table);

                // Two lazily built levels, college then awards_id, ending in a List that keeps
                // every matching row in asset order.
                if (!ProjectPrizes.ContainsKey(item.college))
                {
                    ProjectPrizes[item.college] = new Dictionary<int, List<ProjectPrize>>();
                }
                if (!ProjectPrizes[item.college].ContainsKey(item.awards_id))
                {
                    ProjectPrizes[item.college][item.awards_id] = new List<ProjectPrize>();
                }
                ProjectPrizes[item.college][item.awards_id].Add(item);
            }
            );
            yield return null;

            //招聘类别表
            RecruitKinds.Clear();
            LoadConf("Config/recruit_kind", delegate (Hashtable table)
            {
                var item = new RecruitKind(table);
                // Keyed by kind; RecruitCalcs below uses kind as its outer key.
                RecruitKinds[item.kind] = item;
            }
            );
            yield return null;

            //招聘计算表
            RecruitCalcs.Clear();
            LoadConf("Config/recruit_calc", delegate (Hashtable table)
            {
                var item = new RecruitCalc(table);
                // Lists sit under kind and college_lv, so several rows can share both values. For
                // example, two rows with kind 1 and college_lv 2 both end up in
                // RecruitCalcs[1][2].
                if (!RecruitCalcs.ContainsKey(item.kind))
                {
                    RecruitCalcs[item.kind] = new Dictionary<int, List<RecruitCalc>>();
                }
                if (!RecruitCalcs[item.kind].ContainsKey(item.college_lv))
                {
                    RecruitCalcs[item.kind][item.college_lv] = new List<RecruitCalc>();
                }
                RecruitCalcs[item.kind][item.college_lv].Add(item);
            }
            );
            yield return null;

            //招生计算1
            EnrollBdCalcs.Clear();
            LoadConf("Config/enroll_bdcalc", delegate (Hashtable table)
            {
                var item = new EnrollBdCalc(table);
                // Grouped by level into lists; the md and dd tables below use the same layout with
                // their own row types.
                if (!EnrollBdCalcs.ContainsKey(item.level) )
                {
                    EnrollBdCalcs[item.level] = new List<EnrollBdCalc>();
                }                
                EnrollBdCalcs[item.level].Add(item);
            }
            );
            yield return null;

            //招生计算2
            EnrollMdCalcs.Clear();
            LoadConf("Config/enroll_mdcalc", delegate (Hashtable table)
            {
                var item = new EnrollMdCalc(table);
                // Same level-keyed list layout as EnrollBdCalcs.
                if (!EnrollMdCalcs.ContainsKey(item.level))
                {
                    EnrollMdCalcs[item.level] = new List<EnrollMdCalc>();
                }
                EnrollMdCalcs[item.level].Add(item);
            }
            );
            yield return null;

            //招生计算3
            EnrollDdCalcs.Clear();
            LoadConf("Config/enroll_ddcalc", delegate (Hashtable table)
            {
                var item = new EnrollDdCalc(table);
                // Same level-keyed list layout as EnrollBdCalcs.
                if (!EnrollDdCalcs.ContainsKey(item.level))
                {
                    EnrollDdCalcs[item.level] = new List<EnrollDdCalc>();
                }
                EnrollDdCalcs[item.level].Add(item);
            }
            );
            yield return null;

            //学费及推动表
            EnrollSchfees.Clear();
            LoadConf("Config/enroll_schfee", delegate (Hashtable table)
            {
                var item = new EnrollSchfee(table);
                // A plain list in asset order with no key.
                EnrollSchfees.Add(item);
            }
            );
            yield return null;

            //招生项目表
            EnrollBdPubs.Clear();
            LoadConf("Config/enroll_bdpub", delegate (Hashtable table)
            {
                var item = new EnrollBdPub(table);
                // Keyed by id; a repeated id keeps the later row.
                EnrollBdPubs[item.id] = item;
            }
            );
            yield return null;

            //绩效计算1
            DepartCalc1s.Clear();
            LoadConf("Config/depart_calc1", delegate (Hashtable table)
            {
                var item = new DepartCalc1(table);
                // Each level of the clevel, skind and slevel nesting is created on demand, so a
                // missing clevel or skind has no container, and a lookup must check each level
                // before indexing.
                if (!DepartCalc1s.ContainsKey(item.clevel))
                {
                    DepartCalc1s[item.clevel] = new Dictionary<int, Dictionary<int, DepartCalc1>>();
                }
                if (!DepartCalc1s[item.clevel].ContainsKey(item.skind))
                {
                    DepartCalc1s[item.clevel][item.skind] = new Dictionary<int, DepartCalc1>();
                }
                DepartCalc1s[item.clevel][item.skind][item.slevel] = item;                
            }
            );
            yield return null;

            //绩效计算2
            DepartCalc2s.Clear();
            LoadConf("Config/depart_calc2", delegate (Hashtable table)
            {
                var item = new DepartCalc2(table);
                // Grouped by slevel into lists; rows sharing an slevel are all kept in asset
                // order.
                if (!DepartCalc2s.ContainsKey(item.slevel))
                {
                    DepartCalc2s[item.slevel] = new List<DepartCalc2>();
                }
                DepartCalc2s[item.slevel].Add(item);
            }
            );
            yield return null;

            //警告类别表
            WarningKinds.Clear();
            LoadConf("Config/warning_kind", delegate (Hashtable table)
            {
                var item = new WarningKind(table);
                // Keyed by kind; WarningFines below nests its rows under the same kind values.
                WarningKinds[item.kind] = item;
            }
            );
            yield return null;

            //警告界线表
            WarningFines.Clear();
            LoadConf("Config/warning_fine", delegate (Hashtable table)
            {
                var item = new WarningFine(table);

                // Outer key kind, inner key level; each pair keeps one row, the last read.
                if (!WarningFines.ContainsKey(item.kind))
                {
                    WarningFines[item.kind] = new Dictionary<int, WarningFine>();
                }
                WarningFines[item.kind][item.level] = item;
            }
            );
            yield return null;

            //实习类别表
            BusinessKinds.Clear();
            LoadConf("Config/business_kind", delegate (Hashtable table)
            {
                var item = new BusinessKind(table);
                // Keyed by kind, with a repeated kind replacing the earlier row.
                BusinessKinds[item.kind] = item;
            }
            );
            yield return null;

            //实习名称表
            BusinessNames.Clear();
            LoadConf("Config/business_name", delegate (Hashtable table)
            {
                var item = new BusinessName(table);
                // Keyed by id.
                BusinessNames[item.id] = item;
            }
            );
            yield return null;

            //实习领域表
            BusinessFields.Clear();
            LoadConf("Config/business_field", delegate (Hashtable table)
            {
                var item = new BusinessField(table);
                // Keyed by the row's field value, not by id.
                BusinessFields[item.field] = item;
            }
            );
            // Because of this final yield, end runs one frame after the last table is filled
            // rather than in the same frame.
            yield return null;

            // end is optional; when it is given, it runs inside the coroutine after every table
            // has been loaded. It is skipped if a parse error or a stopped coroutine ended the
            // load earlier.
            if (null != end)
            {
                end();
            }
        }

        //载入配置
        delegate void OnConfLoad(Hashtable table);
        /// <summary>
        /// Works synchronously within the current frame: it reads the asset, decodes it and hands
        /// every row to the handler before returning, so only the yields in LoadConfs spread the
        /// work over frames.
        /// </summary>
        private void LoadConf(string path, OnConfLoad handler)
        {
            // path is a Resources-relative asset name without extension. The decoded root must be
            // a JSON array, because the as-cast turns any other result into null.
            ArrayList json = MiniJson.jsonDecode(Resources.Load<TextAsset>(path).text) as ArrayList;
            // When the root is not an array, no rows are delivered, and the table that LoadConfs
            // just cleared stays empty without any error.
            if (null != json)
            {
                foreach (object one in json)
                {
                    // Rows reach the handler in asset order, and each element is passed on as a
                    // Hashtable whose columns the handler reads by name; in keyed tables this
                    // order is what makes the last duplicate win.
                    handler(one as Hashtable);
                }
            }
        }
    }
}
