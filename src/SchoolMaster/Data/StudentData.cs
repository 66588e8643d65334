/*
 * Tracks one cohort of a college's students by level, from enrollment through graduation, and
 * stores it via StorageData together with a StudentAttr kept under the same key plus "_attr".
 * SetInfos, Upgrade, Dwgrade and ReduceCount move students between levels; count is the sum over
 * all levels, rebuilt by CalcCount rather than packed. Graduate sets depart, rolls each student
 * against ConfManager tables to count further study and employment, and fixes the wage figures
 * scaled by the quality bonus; from then on GetCount reports 0. GetStudyR and GetQualtR sum the
 * configured bonuses for the bands that ratios or attribute values fall in.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SchoolMaster.Base;
using SchoolMaster.Conf;
using SchoolMaster.Data;

namespace SchoolMaster.Data
{
    /// <summary>
    /// 学生数据类
    /// </summary>
    public class StudentData : StorageData
    {
        private CollegeData colg;               /// 学院
        private StudentAttr attr;               /// 属性
        private int kind;                       /// 类型
        private int grade;                      /// 年级

        private int count;                      /// 数量
        private int depart;                     /// 毕业
        private int study_fee;                  /// 学费
        private int up_count;                   /// 升学
        private int out_count;                  /// 出国
        private int work_count;                 /// 就业
        private int min_wage;                   /// 最低工资
        private int max_wage;                   /// 最高工资
        private int avg_wage;                   /// 平均工资

        private Dictionary<int, int> levels;    /// 各级学生
        private Dictionary<int, int> up_infos;  /// 升学信息

        //接口数据获取一区
        public CollegeData Colg { get { return colg; } }
        public StudentAttr Attr { get { return attr; } }
        public int Grade { get { return grade; } }
        public int Depart { get { return depart; } }
        public int StudyFee { get { return study_fee; } }
        public int AllCount { get { return count; } }
        public int UpCount { get { return up_count; } }
        public int OutCount { get { return out_count; } }
        public int WorkCount { get { return work_count; } }
        public int MinWage { get { return min_wage; } }
        public int MaxWage { get { return max_wage; } }
        public int AvgWage { get { return avg_wage; } }
        
        //接口数据获取二区
        public Dictionary<int, int> Levels { get { return levels; } }
        public Dictionary<int, int> UpInfos { get { return up_infos; } }
        public float NfreeRate
        {
            get
            {
                float all = work_count + up_count + out_count;
                if (all == 0f) { return 0f; }
                // Graduates who work, study further or go abroad, as a percentage of the cohort.
                // Example: 30 of 50 gives 60.
                return all * 100f / count;
            }
        }
        
        //接口数据获取三区
        public float WorkRate
        {
            get
            {
                if (work_count == 0) { return 0f; }
                // Multiplies before dividing so that integer counts give a fractional percentage.
                // Example: 7 of 20 gives 35.
                return (float)(work_count * 100) / (float)count;
            }
        }

        //接口数据获取四区
        public float UpRate
        {
            get
            {
                if (up_count == 0) { return 0f; }
                return (float)(up_count * 100) / (float)count;
            }
        }

        /// <summary>
        /// 构造方法
        /// </summary>
        public StudentData(SchoolData school, string root, CollegeData colg, int kind, int grade) : base(school, root)
        {
            this.kind = kind;
            this.colg = colg;
            this.grade = grade;
            count = 0;
            depart = 0;
            study_fee = 0;
            up_count = 0;
            out_count = 0;
            work_count = 0;
            min_wage = 0;
            max_wage = 0;
            avg_wage = 0;

            levels = new Dictionary<int, int>();
            up_infos = new Dictionary<int, int>();
            // key is inherited from StorageData, so the attributes are stored under this group's
            // key with "_attr" appended.
            attr = new StudentAttr(school, key + "_attr", this);
        }

        /// <summary>
        /// 加参数
        /// </summary>
        public void AddValue(int type, float value)
        {
            // Goes through the attribute setters, so Press and Power are clamped after adding and
            // each change is saved; other effect types are ignored.
            switch ((EffectType)type)
            {
                case EffectType.StudentFeel: attr.Feel += value; break;
                case EffectType.StudentStudy: attr.Study += value; break;
                case EffectType.StudentQualt: attr.Qualt += value; break;
                case EffectType.StudentPress: attr.Press += value; break;
                case EffectType.StudentPower: attr.Power += value; break;
                default: break;
            }
        }

        /// <summary>
        /// 存在学生
        /// </summary>
        public bool ExistStu()
        {
            // True once any level key exists, even if that level's count has dropped to zero.
            return levels.Count > 0;
        }
        
        /// <summary>
        /// 设置
        /// </summary>
        public void SetInfos(Dictionary<int, int> levels, int fee)
        {
            foreach (var item in levels)
            {
                // Only positive counts are copied; levels already present here but absent or zero
                // in the argument keep their old count.
                if (item.Value > 0) { this.levels[item.Key] = item.Value; }
            }
            study_fee = fee;
            CalcCount();
            Save(false);
        }

        /// <summary>
        /// 升级
        /// </summary>
        public void Upgrade(Dictionary<int, int> levels)
        {
            int level;
            foreach (var item in levels)
            {
                level = item.Key + 1;
                // Each key in the argument must already exist here or the indexer throws. The
                // moved students go to the next level, which is created if needed. Example: {1:4}
                // on {1:10} gives {1:6, 2:4}. A level left at zero stays in the dictionary.
                this.levels[item.Key] -= item.Value;
                if (this.levels.ContainsKey(level))
                {
                    this.levels[level] += item.Value;
                }
                else
                {
                    this.levels[level] = item.Value;
                }
            }
            Save(false);
        }

        /// <summary>
        /// 降级
        /// </summary>
        public void Dwgrade(Dictionary<int, int> levels)
        {
            int level;
            foreach (var item in levels)
            {
                // Mirror of Upgrade, moving students one level down.
                level = item.Key - 1;
                this.levels[item.Key] -= item.Value;
                if (this.levels.ContainsKey(level))
                {
                    this.levels[level] += item.Value;
                }
                else
                {
                    this.levels[level] = item.Value;
                }
            }
            Save(false);
        }

        public int GetCount()
        {
            // Once graduated, the group counts as empty for all callers.
            if (depart != 0) { return 0; }
            return count;
        }

        /// <summary>
        /// 取得数量
        /// </summary>
        public int GetCount(int level)
        {
            if (depart != 0) { return 0; }
            if (!levels.ContainsKey(level)) { return 0; }
            return levels[level];
        }

        /// <summary>
        /// 毕业
        /// </summary>
        public void Graduate()
        {
            // Marks the group as graduated; afterwards both GetCount overloads return 0, and
            // StudentAttr.Add adds no growth.
            depart = 1;
            DepartCalc1 conf1;
            DepartCalc2 conf2;
            long wage = 0;
            int num, up, level;
            float study = attr.Study;
            var mgr = ConfManager.Instance;
            // The outcome table is chosen by the college's level and this group's kind, then
            // indexed by student level; a level missing from it throws.
            var conf = mgr.DepartCalc1s[colg.Attr.Level.Value][kind];
            foreach (var item in levels)
            {
                conf2 = null;
                conf1 = conf[item.Key];
                if (mgr.DepartCalc2s.ContainsKey(item.Key))
                {
                    foreach (var item2 in mgr.DepartCalc2s[item.Key])
                    {
                        // Picks the first DepartCalc2 band, in configured order, whose study range
                        // contains the group's Study value. With no match, conf2 stays null and no
                        // student of that level can be counted as going up.
                        if (study >= item2.study_dw && study <= item2.study_up)
                        {
                            conf2 = item2;
                            break;
                        }
                    }
                }

                for (int i = 0; i < item.Value; ++i)
                {
                    // One roll per student. Values below up_weight mean further study when conf2
                    // exists; otherwise up_weight is subtracted, and values below work_weight mean
                    // employment.
                    num = CommonTool.Random(0, 10000);
                    if (num < conf1.up_weight && conf2 != null)
                    {
                        num = CommonTool.Random(0, 100);
                        // Walks up_school as cumulative weights. Example: with {3:30, 5:70}, a
                        // roll of 45 skips 3 because 45 ≥ 30, leaves 15 and picks 5. A roll past
                        // the total picks no school but still counts toward up_count.
                        foreach (var item2 in conf2.up_school)
                        {
                            if (num < item2.Value)
                            {
                                if (up_infos.ContainsKey(item2.Key)) { up_infos[item2.Key] += 1; }
                                else { up_infos[item2.Key] = 1; }
                                break;
                            }
                            num -= item2.Value;
                        }
                        up_count++;
                    }
                    else
                    {
                        num -= conf1.up_weight;
                        if (num < conf1.work_weight)
                        {
                            up = CommonTool.Random(conf1.wage_dw, conf1.wage_up + 1);
                            // min_wage starts at 0, so the first employed student always sets it.
                            if(up < min_wage || min_wage <= 0){ min_wage = up; }
                            if(up > max_wage){ max_wage = up; }
                            wage += up;
                            work_count++;
                        }
                    }
                }
            }

            if (work_count > 0)
            {
                // GetWageR gives a ratio in ten-thousandths. Example: 1500 gives a rate of 0.15,
                // and an average of 4000 over the workers becomes 4600. The max and min are raised
                // by the same rate, truncated to int.
                float rate = GetWageR() / 10000f;
                float avg = (float)wage / (float)work_count;
                avg_wage = (int)(avg + avg * rate);
                max_wage += (int)(max_wage * rate);
                min_wage += (int)(min_wage * rate);
            }
            Save(false);
        }

        /// <summary>
        /// 取得学习率加成
        /// </summary>
        public float GetStudyR(float teach_count)
        {
            float ret = 0f;
            float S_count = count;
            if(S_count == 0){ return ret; }
            var mgr = ConfManager.Instance;
            // Teachers per student. Example: 5 teachers for 50 students gives 0.1, which is
            // matched against the first StudentGrows band containing it.
            var ratio = teach_count / S_count;
            int point;
            foreach (var conf in mgr.StudentGrows)
            {
                if (ratio <= conf.ratio_up && ratio >= conf.ratio_dw)
                {
                    ret += conf.study_ratio;
                    break;
                }
            }
            // Press and Power are truncated to int before matching their bands, and each table
            // adds only the first band that matches.
            point = (int)attr.Press;
            foreach (var conf in mgr.StudentCalc1s)
            {
                if (point <= conf.point_up && point >= conf.point_dw)
                {
                    ret += conf.study_ratio;
                    break;
                }
            }
            point = (int)attr.Power;
            foreach (var conf in mgr.StudentCalc2s)
            {
                if (point <= conf.point_up && point >= conf.point_dw)
                {
                    ret += conf.study_ratio;
                    break;
                }
            }
            return ret;
        }

        /// <summary>
        /// 获取素质加成
        /// </summary>
        public float GetQualtR()
        {
            float ret = 0f;
            var mgr = ConfManager.Instance;
            // Uses the same Press and Power bands as GetStudyR, but sums qualt_ratio instead.
            var point = (int)attr.Press;
            foreach (var conf in mgr.StudentCalc1s)
            {
                if (point <= conf.point_up && point >= conf.point_dw)
                {
                    ret += conf.qualt_ratio;
                    break;
                }
            }
            point = (int)attr.Power;
            foreach (var conf in mgr.StudentCalc2s)
            {
                if (point <= conf.point_up && point >= conf.point_dw)
                {
                    ret += conf.qualt_ratio;
                    break;
                }
            }
            return ret;
        }

        /// <summary>
        /// 削减人数
        /// </summary>
        public bool ReduceCount(int count)
        {
            int level = -1;
            foreach (var item in levels)
            {
                // Keeps the last level in enumeration order that has at least count students, so
                // only one level is reduced. Example: {1:5, 2:3} with count 4 picks level 1,
                // leaving 1; with count 6 nothing changes and false is returned.
                if (item.Value >= count) { level = item.Key; }
            }
            if(level < 0){ return false; }
            levels[level] -= count; 
            // count must be rebuilt after a level changes, since the properties and rate getters
            // read it directly.
            CalcCount(); 
            Save(false);
            return true;
        }

        //重写Load
        protected override void Load()
        {
            // The attribute object then runs its own Init, since it is stored under a separate
            // entry; Create below does the same.
            base.Load();
            attr.Init();
        }

        //重写Create
        protected override void Create()
        {
            base.Create();
            attr.Init();
        }

        /// <summary>
        /// 获取工资加成
        /// </summary>
        protected int GetWageR()
        {
            // Qualt is matched as a float against StudentCalc3s; the first band containing it
            // gives wage_ratio, and no match gives 0.
            float point = attr.Qualt;
            var mgr = ConfManager.Instance;
            foreach (var conf in mgr.StudentCalc3s)
            {
                if (point <= conf.point_up && point >= conf.point_dw)
                {
                    return conf.wage_ratio;
                }
            }
            return 0;
        }

        /// <summary>
        /// 计算数量
        /// </summary>
        private void CalcCount()
        {
            count = 0;
            foreach (var item in levels.Values)
            {
                count += item;
            }
        }


        ////////////////////
        /// 父类继承方法

        /// <summary>
        /// 重置
        /// </summary>
        public override void Reset()
        {
            // The identity fields kind, grade and colg, and the attr object, are not touched here.
            count = 0;
            depart = 0;
            study_fee = 0;
            up_count = 0;
            out_count = 0;
            work_count = 0;
            min_wage = 0;
            max_wage = 0;
            avg_wage = 0;
            levels.Clear();
            up_infos.Clear();
        }

        /// <summary>
        /// 初始化
        /// </summary>
        protected override void Init(Hashtable table)
        {
            DataParseTool.Parse(table, "depart", ref depart);
            DataParseTool.Parse(table, "study_fee", ref study_fee);
            DataParseTool.Parse(table, "up_count", ref up_count);
            DataParseTool.Parse(table, "out_count", ref out_count);
            DataParseTool.Parse(table, "work_count", ref work_count);
            DataParseTool.Parse(table, "min_wage", ref min_wage);
            DataParseTool.Parse(table, "max_wage", ref max_wage);
            DataParseTool.Parse(table, "avg_wage", ref avg_wage);
            DataParseTool.Parse(table, "levels", levels);
            DataParseTool.Parse(table, "up_infos", up_infos);
            // count is not stored, so it is rebuilt from the loaded levels.
            CalcCount();
        }

        /// <summary>
        /// 打包
        /// </summary>
        protected override Hashtable Pack()
        {
            return new Hashtable
            {
                ["depart"] = depart,
                ["study_fee"] = study_fee,
                ["up_count"] = up_count,
                ["out_count"] = out_count,
                ["work_count"] = work_count,
                ["min_wage"] = min_wage,
                ["max_wage"] = max_wage,
                ["avg_wage"] = avg_wage,
                ["levels"] = DataCodeTool.Encode(levels),
                ["up_infos"] = DataCodeTool.Encode(up_infos),
            };
        }
    }
}
