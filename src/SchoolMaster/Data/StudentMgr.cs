/*
 * Tracks a college's students as cohorts, with one StudentData per student kind and entry year,
 * and drives their daily and level changes. Cohorts are stored under the manager's key plus kind,
 * an underscore and the entry year. NewGrade adds the current year's cohort, and Load rebuilds
 * every stored cohort for years 1 up to the school's current year. Lookups by grade turn a
 * configured grade into an entry year by adding that grade's year value to root.Syear. DayHandle
 * feeds school and college effects into each active cohort's attributes, and CalcGrow and CalcDown
 * then move students between levels using the accumulated values.
 */
using System.Collections;
using System.Collections.Generic;
using SchoolMaster.Conf;
using SchoolMaster.Base;

namespace SchoolMaster.Data {
    // 学生管理
    public class StudentMgr : StorageData {
        /// <summary>
        /// Cached total, zeroed by Reset and rebuilt only by CalcCount. GetCount() returns it
        /// without recounting, so code that adds cohorts or moves students must call CalcCount to
        /// refresh it.
        /// </summary>
        private int count;//总学生数
        private CollegeData colg;
        //[学生的类型，[入学年限，学生数据]]
        private Dictionary<int, Dictionary<int, StudentData>> datas;
        public CollegeData Colg { get { return colg; }}
        public Dictionary<int, Dictionary<int, StudentData>> Datas { get { return datas; }}

        public StudentMgr(SchoolData school, string root, CollegeData colg) : base(school, root) {
            count = 0;
            this.colg = colg;
            datas = new Dictionary<int, Dictionary<int, StudentData>>();
        }

        //获得某种类型某部的格子
        public StudentData GetData(int kind, int grade) {
            // Returns null when either the kind or the entry year has no cohort, so callers must
            // null-check. The second argument is an entry year, not a grade.
            if (!datas.ContainsKey(kind)) {
                return null;
            }
            if (!datas[kind].ContainsKey(grade)) {
                return null;
            }
            return datas[kind][grade];
        }
        //按年级获得某种类型的格子
        public StudentData GetDataEx(int kind, int grade) {
            // Unlike GetData, this indexes the grade configuration directly with no existence
            // check, so kind and grade must both be configured. Example: Syear 5 and a grade whose
            // year value is -2 select the cohort stored under entry year 3.
            StudentGrade gradeItem = ConfManager.Instance.StudentGrades[kind][grade];
            return GetData(kind, root.Syear+gradeItem.year);
        }
        //获得学费
        public long GetFee() {
            // Multiplies count by StudyFee for every configured kind and grade that maps to an
            // existing cohort. Both factors are widened to long before multiplying, so large
            // products don't overflow int. Depart is not checked here, so departed cohorts are
            // included.
            long fee = 0;
            int currYear = root.Syear;
            ConfManager cm = ConfManager.Instance;
            foreach (StudentKind kindItem in cm.StudentKinds.Values) {
                foreach (StudentGrade gradeItem in cm.StudentGrades[kindItem.kind].Values) {
                    var stu = GetData(kindItem.kind, currYear+gradeItem.year);
                    if (stu != null) {
                        fee += (long)stu.GetCount()*(long)stu.StudyFee;
                    }
                }
            }
            return fee;
        }
        //计算总数
        public void CalcCount() {
            // Rebuilds the cached total from GetCount(kind) over every configured kind. Load calls
            // it after restoring cohorts.
            count = 0;
            foreach (StudentKind k in ConfManager.Instance.StudentKinds.Values) {
                count += GetCount(k.kind); 
            }
        }
        //获取总数
        public int GetCount() { 
            return count; 
        }
        //获得类型的数量
        public int GetCount(int kind) {
            // Counts only cohorts reachable from this kind's configured grades, so cohorts of
            // entry years that no grade maps to are left out. The local count hides the cached
            // field.
            int count = 0;
            var conf = ConfManager.Instance;
            int currYear = root.Syear;
            foreach (StudentGrade grade in conf.StudentGrades[kind].Values) {
                var stu = GetData(kind, currYear+grade.year);
                if (stu != null) {
                    count += stu.GetCount();
                }
            }
            return count;
        }
        //获得种类的级别数量
        public int GetCount(int kind, int grade) { 
            // Takes a grade, not an entry year, and gives 0 when no cohort sits at that grade.
            var data = GetDataEx(kind, grade);
            if (data != null) {
                return data.GetCount();
            }
            return 0;
        }
        //获得种类的级别数量
        public int GetCount(int kind, int grade, int level) {
            // Works like the two-argument overload but counts only students at the given level,
            // through StudentData.GetCount(level).
            var data = GetDataEx(kind, grade);
            if (data != null) {
                return data.GetCount(level);
            }
            return 0;
        }
        //获取派出学生数量
        public int GetDcount() {
            // Totals departed students over all configured kinds.
            int count = 0;
            foreach (StudentKind v in ConfManager.Instance.StudentKinds.Values) {
                count += GetDcount(v.kind);
            }
            return count;
        }
        public int GetDcount(int kind) {
            int count = 0;
            // Unlike GetCount(kind), this scans every stored cohort of the kind regardless of
            // grade and adds AllCount for each one whose Depart is positive. An unknown kind gives
            // 0.
            if (!datas.ContainsKey(kind)) {
                return count;
            }
            foreach (StudentData v in datas[kind].Values) {
                if (v.Depart > 0) {
                    count += v.AllCount;
                }
            }
            return count;
        }
        //获取派遣数据
        public StudentData GetDepart(int kind) {
            var conf = ConfManager.Instance;
            // The grade used for departure comes from the kind's own configuration, so the result
            // is null when no cohort currently sits at that grade.
            int grade = conf.StudentKinds[kind].grade;
            return GetDataEx(kind, grade);
        }
        //毕业
        public void Graduate(int kind) {
            var conf = ConfManager.Instance;
            // Uses the same configured grade as GetDepart. When no cohort is at that grade,
            // nothing happens.
            var data = GetDataEx(kind, conf.StudentKinds[kind].grade);
            if (data != null) {
                data.Graduate();
            }
        }
        //新增一个年级
        public StudentData NewGrade(int kind) {
            // The key must follow the same kind, underscore, year pattern that Load probes, or the
            // cohort won't be found after a reload. An existing cohort for the same kind and year
            // is replaced in datas. Init runs before the keys are saved, and the cached total is
            // not refreshed here.
            int currYear = root.Syear;
            var data = new StudentData(root, key+kind+"_"+currYear, colg, kind, currYear);
            if (!datas.ContainsKey(kind)) {
                datas[kind] = new Dictionary<int, StudentData>();
            }
            datas[kind][currYear] = data;
            data.Init();
            root.StorageMgr.SaveKeys();
            return data;
        }

        //计算成长,返回各类型的升级人数
        public Dictionary<int, int> CalcGrow() {
            StudentData stu;
            int currYear = root.Syear;
            int res;
            var conf = ConfManager.Instance;
            var ret = new Dictionary<int, int>();

            // Only cohorts that sit at a configured grade, are not departed (Depart <= 0) and
            // still have students are processed. The result maps each kind to its promoted
            // students and leaves out kinds with none, so an empty dictionary means nothing
            // changed.
            foreach (StudentKind kind in conf.StudentKinds.Values) {
                res = 0;
                foreach (StudentGrade grade in conf.StudentGrades[kind.kind].Values) {
                    stu = GetData(kind.kind, currYear+grade.year);
                    if (stu != null && stu.Depart <= 0 && stu.ExistStu()) {                   
                        res += CalcGrow(stu);
                    }
                }
                if (res > 0) {
                    ret[kind.kind] = res;
                }
            }
            return ret;
        }
        //计算衰减
        public Dictionary<int, int> CalcDown() {
            StudentData stu;
            int currYear = root.Syear;
            int res;
            var conf = ConfManager.Instance;
            var ret = new Dictionary<int, int>();
            // Mirrors the public CalcGrow with the same cohort filter, mapping each kind to its
            // total of demoted students.
            foreach (StudentKind kind in conf.StudentKinds.Values) {
                res = 0;
                foreach (StudentGrade grade in conf.StudentGrades[kind.kind].Values) {
                    stu = GetData(kind.kind, currYear+grade.year);
                    if (stu != null && stu.Depart <= 0 && stu.ExistStu()) {                   
                        res += CalcDown(stu);
                    }
                }
                if (res > 0) {
                    ret[kind.kind] = res;
                }
            }
            return ret;
        }
        //计算成长返回升级数据
        private int CalcGrow(StudentData data) {
            // Looks at each level that holds students and whose config has up_next > 0; the
            // accumulated value for that level pays for whole promotions. once is the floor of
            // grow / up_limit, capped at the number of students there, and once * up_limit is
            // taken back. Example: up_limit 100, grow 350 and 2 students give once 3, capped to 2,
            // which leaves 150.
            float grow;
            int count = 0;
            int once;
            StudentLevel level;
            var conf = ConfManager.Instance;
            var record = new Dictionary<int, int>();
            foreach (KeyValuePair<int, int> kvp in data.Levels) {
                if (kvp.Value > 0) {
                    level = conf.StudentLevels[kvp.Key];
                    grow = data.Attr.GetGrow(level.level);
                    if (level.up_next > 0 && grow >= level.up_limit) {
                        once = (int)(grow/level.up_limit);
                        if (once > kvp.Value) {
                            once = kvp.Value;
                        }
                        count += once;
                        // Moves are collected in record and applied by a single Upgrade call after
                        // the loop over data.Levels has finished.
                        record[level.level] = once;
                        data.Attr.ChgGrow(level.level, -once*level.up_limit);
                    }
                }
            }
            if (count > 0) {
                data.Upgrade(record);
            }
            return count;
        }
        //计算衰减返回降级数据
        private int CalcDown(StudentData data) {
            // Works like the private CalcGrow but triggers when grow is at or below dw_limit and
            // dw_next > 0. Example: dw_limit -10 and grow -25 give once 2; ChgGrow then receives
            // +20 and grow ends at -5. The number of moved students is again capped at the level's
            // count.
            float grow;
            int count = 0;
            int once;
            StudentLevel level;
            var conf = ConfManager.Instance;
            var record = new Dictionary<int, int>();
            foreach (KeyValuePair<int, int> kvp in data.Levels) {
                if (kvp.Value > 0) {
                    level = conf.StudentLevels[kvp.Key];
                    grow = data.Attr.GetGrow(level.level);
                    if (level.dw_next > 0 && grow <= level.dw_limit) {
                        once = (int)(grow/level.dw_limit);
                        if (once > kvp.Value) {
                            once = kvp.Value;
                        }
                        count += once;
                        data.Attr.ChgGrow(level.level, -once*level.dw_limit);  
                        record[level.level] = once;                    
                    }
                }
            }
            if (count > 0) {
                data.Dwgrade(record);
            }
            return count;
        }
        protected override void Load() {
            string _key;
            StudentData data;
            int currYear = root.Syear;
            int _kind;
            int year;
            // Each configured kind gets a fresh inner dictionary even when it has no stored
            // cohorts. Every entry year from 1 to Syear is probed by storage key, and kinds
            // missing from the configuration are not loaded.
            foreach (StudentKind kind in ConfManager.Instance.StudentKinds.Values) {
                _kind = kind.kind;
                datas[_kind] = new Dictionary<int, StudentData>();
                for (year = 1; year <= currYear; year++) {
                    _key = key+_kind+"_"+year;
                    if (root.StorageMgr.Contain(_key)) {
                        data = new StudentData(root, _key, colg, _kind, year);
                        datas[_kind][year] = data;
                        data.Init();
                    }
                }
            }
            // 计算总学生数量
            CalcCount();
        }

        /// <summary>
        /// A new manager starts with no cohorts; they appear only through NewGrade.
        /// </summary>
        protected override void Create() {}
        protected override void DayHandle() {
            // Does nothing while root.Attr.Teach is 0. The five effect values are worked out once
            // per day for the whole college, and only the study and quality values are then scaled
            // per cohort.
            if (root.Attr.Teach == 0) {
                return ;
            }
            int year = root.Syear;
            StudentData data;
            float feel = CalcFeel();
            float press = CalcPress();
            float power = CalcPower();
            float study, ratio, value;
            int maxT;
            var conf = ConfManager.Instance;
            //为每个学生增加态势值
            CalcStudy(out study, out ratio);
            float qualt, qratio, vqualt;
            CalcQualt(out qualt, out qratio);
            foreach (StudentKind kind in conf.StudentKinds.Values) {
                // This kind's teaching capacity feeds each cohort's own study ratio through
                // GetStudyR.
                maxT = colg.TeacherMgr.MaxTeach(kind.kind);
                foreach (StudentGrade grade in conf.StudentGrades[kind.kind].Values) {
                    data = GetData(kind.kind, year+grade.year);
                    // Departed cohorts, empty cohorts and cohorts at no configured grade get no
                    // daily change.
                    if (data != null && data.Depart <= 0 && data.ExistStu()) {
                        //学生学习
                        value = study + study/10000f*(ratio+data.GetStudyR(maxT));
                        //素质
                        vqualt = qualt + qualt/10000f*(qratio+data.GetQualtR());
                        // Study and quality ratios are in units of 1/10000 of the base. Example:
                        // study 50, a college ratio of 2000 and a cohort ratio of 0 give 50 +
                        // 50/10000*2000 = 60.
                        data.Attr.Add(feel, press, power, value, vqualt);
                    }
                }
            }
        }
        //计算师生融合
        private float CalcFeel() {
            // Adds the school-wide effect for this college to the college's own, raises the sum by
            // its ratio in units of 1/10000, then subtracts the balance for the school's current
            // level, so the result can be negative. Example: base 30 and ratio 5000 give 45 before
            // the balance.
            float eff = root.GetEffect(colg.Attr.Ident, EffectType.StudentFeel);
                  eff += colg.GetEffect(EffectType.StudentFeel);
            float effR = root.GetEffect(colg.Attr.Ident, EffectType.StudentFeelR);
                  effR += colg.GetEffect(EffectType.StudentFeelR);
            eff = eff + eff/10000f*effR;
            // 计算平衡
            return eff - ConfManager.Instance.SchoolLevels[root.Attr.Level.Value].sfeel_balance;
        }
        //计算压迫
        private float CalcPress() {
            // Same shape as CalcFeel, but the balance is the StuPressBalance constant instead of a
            // per-level value.
            float eff = root.GetEffect(colg.Attr.Ident, EffectType.StudentPress);
                  eff += colg.GetEffect(EffectType.StudentPress);
            float effR = root.GetEffect(colg.Attr.Ident, EffectType.StudentPressR);
                  effR += colg.GetEffect(EffectType.StudentPressR);
            eff = eff + eff/10000f*effR;
            // 计算平衡
            return eff - ConfManager.Instance.GetConstInt("StuPressBalance");
        }
        //计算动力
        private float CalcPower() {
            // Same shape as CalcPress, using the StuPowerBalance constant.
            float eff = root.GetEffect(colg.Attr.Ident, EffectType.StudentPower);
                  eff += colg.GetEffect(EffectType.StudentPower);
            float effR = root.GetEffect(colg.Attr.Ident, EffectType.StudentPowerR);
                  effR += colg.GetEffect(EffectType.StudentPowerR);
            eff = eff + eff/10000f*effR;
            // 计算平衡
            return eff - ConfManager.Instance.GetConstInt("StuPowerBalance");
        }
        //计算学习
        private void CalcStudy(out float value, out float ratio) {
            // Returns the base and the ratio separately because DayHandle adds each cohort's own
            // ratio before applying it.
            value = root.GetEffect(colg.Attr.Ident, EffectType.StudentStudy);
            value = value + colg.GetEffect(EffectType.StudentStudy);
            ratio = root.GetEffect(colg.Attr.Ident, EffectType.StudentStudyR);
            ratio = ratio + colg.GetEffect(EffectType.StudentStudyR);
        }
        private void CalcQualt(out float value, out float ratio) {
            // Quality counterpart of CalcStudy; DayHandle combines its ratio with each cohort's
            // GetQualtR.
            value = root.GetEffect(colg.Attr.Ident, EffectType.StudentQualt);
            value = value + colg.GetEffect(EffectType.StudentQualt);
            ratio = root.GetEffect(colg.Attr.Ident, EffectType.StudentQualtR);
            ratio = ratio + colg.GetEffect(EffectType.StudentQualtR);
        }

        public override void Reset() {
            // Only the in-memory cohorts and the cached total are cleared here.
            count = 0;
            datas.Clear();
        }
        /// <summary>
        /// The manager packs nothing of its own; each StudentData is stored under its own key.
        /// </summary>
        protected override void Init(Hashtable table) {}
        protected override Hashtable Pack() { return null;}
    }
}
