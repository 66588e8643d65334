/*
 * Aggregates everything about one college: its attribute record, its own construction state,
 * article and award counts, and nine managers for enrolment, facilities, patents, electives,
 * subjects, research, hiring, students and teachers. It sums their scores, upkeep and effects, and
 * applies config effects and condition values by switching on enum types. It also answers counts
 * and checks across the managers. Load and Create only initialise the children in a fixed order.
 * Each day it rolls for research awards, each month it warns when teachers are short, and when its
 * building reaches Normal it seeds the starting teachers.
 */
using SchoolMaster.Base;
using SchoolMaster.Conf;
using System.Collections;
using System.Collections.Generic;

namespace SchoolMaster.Data
{
    public class CollegeData : StorageData
    {
        private CollegeAttr attr;           //学院属性
        private StorageBuild build;         //学院建造数据
        private StorageDict article;        //文章数量映射（id对应数量）
        private StorageDict awards;         //学科奖项映射（id对应数量）

        private EnrollMgr enroll_mgr;       //招生管理器
        private CbuildMgr cbuild_mgr;       //学校建筑管理器
        private PatentMgr patent_mgr;       //专利管理器
        private ElectivMgr electiv_mgr;     //选修管理器
        private SubjectMgr subject_mgr;     //学科管理器
        private ProjectMgr project_mgr;     //科研管理器
        private RecruitMgr recruit_mgr;     //就聘管理器
        private StudentMgr student_mgr;     //学生管理器
        private TeacherMgr teacher_mgr;     //教师管理器

        /// <summary>
        /// Article and award scores plus the scores of six managers; the enroll, recruit and
        /// student managers add nothing here.
        /// </summary>
        public int Score
        {
            get { return ArticleScore + AwardsScore + cbuild_mgr.Score + 
                    patent_mgr.Score + electiv_mgr.Score + subject_mgr.Score + 
                    project_mgr.Score + teacher_mgr.Score; }
        }

        public CollegeAttr Attr { get { return attr; } }
        public StorageBuild Build { get { return build; } }

        public StorageDict Article { get { return article; } }
        public StorageDict Awards { get { return awards; } }

        public EnrollMgr EnrollMgr { get { return enroll_mgr; } }
        public CbuildMgr CbuildMgr { get { return cbuild_mgr; } }
        public PatentMgr PatentMgr { get { return patent_mgr; } }
        public ElectivMgr ElectivMgr { get { return electiv_mgr; } }
        public SubjectMgr SubjectMgr { get { return subject_mgr; } }
        public ProjectMgr ProjectMgr { get { return project_mgr; } }
        public RecruitMgr RecruitMgr { get { return recruit_mgr; } }
        public StudentMgr StudentMgr { get { return student_mgr; } }
        public TeacherMgr TeacherMgr { get { return teacher_mgr; } }

        /// <summary>
        /// Each article id is looked up directly in ArticleLevels and weighted by its count; for
        /// example, two articles whose row scores 5 add 10.
        /// </summary>
        public int ArticleScore
        {
            get
            {
                int score = 0;
                ConfManager conf = ConfManager.Instance;
                foreach (KeyValuePair<int, int> pair in article.Datas)
                {
                    score += conf.ArticleLevels[pair.Key].score * pair.Value;
                }
                return score;
            }
        }
        /// <summary>
        /// Awards take one more step: the award's AwardsItem1s row gives a level, and that level's
        /// AwardsLevels score is multiplied by the count.
        /// </summary>
        public int AwardsScore
        {
            get
            {
                int score = 0;
                ConfManager conf = ConfManager.Instance;
                foreach (KeyValuePair<int, int> pair in awards.Datas)
                {
                    score += conf.AwardsLevels[conf.AwardsItem1s[pair.Key].level].score * pair.Value;
                }
                return score;
            }
        }

        /// <summary>
        /// Each child gets this college's key plus its own suffix as storage key, and each manager
        /// also receives this college so it can read the attributes.
        /// </summary>
        public CollegeData(SchoolData school, string root, int ident) : base(school, root)
        {
            attr = new CollegeAttr(school, key + "_attr", ident);
            build = new StorageBuild(school, key + "_bud", ident);
            article = new StorageDict(school, key + "_art");
            awards = new StorageDict(school, key + "_awa");
            
            enroll_mgr = new EnrollMgr(school, key + "_enr", this);
            cbuild_mgr = new CbuildMgr(school, key + "_cbu", this);
            patent_mgr = new PatentMgr(school, key + "_pat", this);
            electiv_mgr = new ElectivMgr(school, key + "_ele", this);
            subject_mgr = new SubjectMgr(school, key + "_sub", this);
            project_mgr = new ProjectMgr(school, key + "_pro", this);
            recruit_mgr = new RecruitMgr(school, key + "_rec", this);
            student_mgr = new StudentMgr(school, key + "_stu", this);
            teacher_mgr = new TeacherMgr(school, key + "_tch", this);

            // Ties the end of construction to teacher seeding and the build event in
            // OnStateChange.
            build.OnStateChange += OnStateChange;
        }

        /// <summary>
        /// Reverse lookup in the school's college map: returns the first key whose value is this
        /// college's ident, or -1 when no entry holds it.
        /// </summary>
        public int GetMap()
        {
            int ident = attr.Ident;
            foreach (KeyValuePair<int, int> pair in root.CollegeMgr.Map.Datas)
            {
                if (pair.Value == ident)
                {
                    return pair.Key;
                }
            }
            return -1;
        }

        /// <summary>
        /// Upkeep is the facility upkeep from CbuildMgr alone.
        /// </summary>
        public int KeepCost()
        {
            int value = 0;
            value += cbuild_mgr.KeepCost();
            return value;
        }


        /// <summary>
        /// Applies an effect amount to students or teachers. For student types, limit picks the
        /// targets: positive means grade 1 of each student kind, negative means each kind's
        /// departed group from GetDepart, and zero means every configured grade of every kind.
        /// Types outside these cases are ignored.
        /// </summary>
        public void AddValue(int type, float value, int limit)
        {
            ConfManager conf = ConfManager.Instance;
            EffectType etype = (EffectType)type;
            switch (etype)
            {
                case EffectType.StudentPress:
                case EffectType.StudentPower:
                case EffectType.StudentFeel:
                case EffectType.StudentQualt:
                case EffectType.StudentStudy:
                    if (limit > 0)
                    {
                        StudentData sdata;
                        foreach (int ident in conf.StudentKinds.Keys)
                        {
                            sdata = student_mgr.GetDataEx(ident, 1);
                            if (sdata != null)
                            {
                                sdata.AddValue(type, value);
                            }
                        }
                    }
                    else if (limit < 0)
                    {
                        foreach (int ident in conf.StudentKinds.Keys)
                        {
                            StudentData dpt = student_mgr.GetDepart(ident);
                            if (dpt != null)
                            {
                                dpt.AddValue(type, value);
                            }
                        }
                    }
                    else
                    {
                        StudentData sdata;
                        foreach (int ident in conf.StudentKinds.Keys)
                        {
                            foreach (StudentGrade grade in conf.StudentGrades[ident].Values)
                            {
                                sdata = student_mgr.GetDataEx(ident, grade.grade);
                                if (sdata != null)
                                {
                                    sdata.AddValue(type, value);
                                }
                            }
                        }
                    }
                    break;
                // Teacher effects ignore limit and add straight to the teacher manager's
                // attributes.
                case EffectType.TeacherFeel:
                    teacher_mgr.Attr.Feel += value;
                    break;
                case EffectType.TeacherStudy:
                    teacher_mgr.Attr.Study += value;
                    break;
            }
        }
        /// <summary>
        /// Applies one config effect. Impact and repute take add, subtract or set; student and
        /// teacher values take add or subtract only; student and teacher counts only subtract. Only
        /// the two count reductions can return false; every other path returns true, including
        /// operators no case handles.
        /// </summary>
        public bool AddEffect(Value1_IDType type, int operate, int value)
        {
            OperateType optype;
            switch (type)
            {
                case Value1_IDType.声望:
                    switch ((OperateType)operate)
                    {
                        case OperateType.加: attr.Impact.Change(value); break;
                        case OperateType.减: attr.Impact.Change(-value); break;
                        case OperateType.等于: attr.Impact.Update(value); break;
                    }
                    break;
                case Value1_IDType.名声:
                    switch ((OperateType)operate)
                    {
                        case OperateType.加: attr.Repute.Change(value); break;
                        case OperateType.减: attr.Repute.Change(-value); break;
                        case OperateType.等于: attr.Repute.Update(value); break;
                    }
                    break;
                // These cases pass the Value1_IDType number to AddValue, which reads it as an
                // EffectType, so the matching members of both enums must share numeric values.
                case Value1_IDType.学生看法:
                case Value1_IDType.学生学习:
                case Value1_IDType.学生素质:
                case Value1_IDType.学生压力:
                case Value1_IDType.学生动力:
                case Value1_IDType.教师看法:
                case Value1_IDType.教师学习:
                    switch ((OperateType)operate)
                    {
                        // A limit of 0 spreads the change over every grade of every student kind.
                        case OperateType.加:
                            AddValue((int)type, value, 0); break;
                        case OperateType.减:
                            AddValue((int)type, -value, 0); break;
                    }
                    break;
                case Value1_IDType.学生数量:
                    optype = (OperateType)operate;
                    if (optype == OperateType.减)
                    {
                        return ReduceScount(value);
                    }
                    break;
                case Value1_IDType.教师数量:
                    optype = (OperateType)operate;
                    if (optype == OperateType.减)
                    {
                        return ReduceTcount(value);
                    }
                    break;
            }
            return true;
        }
        /// <summary>
        /// Removes count students from student kind 1, trying grades in config order and using the
        /// first cohort holding strictly more than count. For example, removing 30 skips a cohort
        /// of exactly 30 and takes from the next one with 31 or more. Returns false if no cohort
        /// qualifies or kind 1 has no grade config.
        /// </summary>
        private bool ReduceScount(int count)
        {
            StudentData sdata; int skind = 1;
            ConfManager conf = ConfManager.Instance;
            if (!conf.StudentGrades.ContainsKey(skind))
            {
                return false;
            }
            foreach (StudentGrade grade in conf.StudentGrades[skind].Values)
            {
                sdata = student_mgr.GetDataEx(skind, grade.grade);
                if (sdata != null && sdata.GetCount() > count && sdata.ReduceCount(count))
                {
                    root.DoStudentChange();
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// The result is whatever TeacherMgr.ReduceCount returns, and only success fires the
        /// teacher change event.
        /// </summary>
        private bool ReduceTcount(int count)
        {
            bool check = teacher_mgr.ReduceCount(count);
            if (check)
            {
                root.DoTeacherChange();
            }
            return check;
        }

        /// <summary>
        /// Only facilities and subjects contribute to a college effect total.
        /// </summary>
        public float GetEffect(EffectType type)
        {
            float value = 0f;
            value += cbuild_mgr.GetEffect(type);
            value += subject_mgr.GetEffect(type);
            return value;
        }

        /// <summary>
        /// Returns the college's current value for one condition row. lmt_args1 serves as a minimum
        /// level or a student kind, depending on the type, and lmt_args2 as a threshold. Unlisted
        /// condition types give 0.
        /// </summary>
        public int CondValue(CondObject cond)
        {
            ConfManager conf = ConfManager.Instance;
            CondType ctype = (CondType)cond.lmt_type;
            switch (ctype)
            {
                case CondType.学院等级:
                    return attr.Level.Value;
                // Sums teacher counts for every configured level at or above lmt_args1; for
                // example, lmt_args1 2 with levels 1 to 3 adds the counts for 2 and 3.
                case CondType.学院教师:
                    int count1 = 0;
                    foreach (TeacherLevel sub in conf.TeacherLevels.Values)
                    {
                        if (sub.level >= cond.lmt_args1)
                        {
                            count1 += teacher_mgr.GetCount(sub.level);
                        }
                    }
                    return count1;
                // Article ids themselves are compared with lmt_args1, and the counts of ids at or
                // above it are summed.
                case CondType.学院文章:
                    int count2 = 0;
                    foreach (KeyValuePair<int, int> pair in article.Datas)
                    {
                        if (pair.Key >= cond.lmt_args1)
                        {
                            count2 += pair.Value;
                        }
                    }
                    return count2;
                case CondType.学院专利:
                    int count3 = 0;
                    foreach (PatentData pdata in patent_mgr.Datas.Values)
                    {
                        if (pdata.Level >= cond.lmt_args1)
                        {
                            count3 += pdata.Count;
                        }
                    }
                    return count3;
                // Compares each award's configured level; ids without an AwardsItem1s row are
                // skipped.
                case CondType.学院奖项:
                    int count4 = 0;
                    foreach (KeyValuePair<int, int> pair in awards.Datas)
                    {
                        if (conf.AwardsItem1s.ContainsKey(pair.Key) && conf.AwardsItem1s[pair.Key].level
                            >= cond.lmt_args1)
                        {
                            count4 += pair.Value;
                        }
                    }
                    return count4;
                // Counts facilities, not levels: each facility at or above lmt_args1 adds one.
                case CondType.学院设施:
                    int count5 = 0;
                    foreach (CbuildData cdate in cbuild_mgr.Datas.Values)
                    {
                        if (cdate.Level >= cond.lmt_args1)
                        {
                            count5++;
                        }
                    }
                    return count5;
                // Number of entries in the elective info, with no filter from the condition.
                case CondType.学院选修:
                    return electiv_mgr.Info.Datas.Count;
                // When lmt_args1 is a student kind present in the manager, only that kind's
                // departed cohorts (Depart > 0) are summed. Otherwise the total comes from
                // GetDcount.
                case CondType.累计毕业:
                    int count6 = 0;
                    if (student_mgr.Datas.ContainsKey(cond.lmt_args1))    //指定用户
                    {
                        foreach (StudentData sdata in student_mgr.Datas[cond.lmt_args1].Values)
                        {
                            if (sdata.Depart > 0)
                            {
                                count6 += sdata.AllCount;
                            }
                        }
                    }
                    else   //全部用户
                    {
                        count6 += student_mgr.GetDcount();
                    }
                    return count6;
                // Same split as the graduation count, but the all-kinds branch walks every cohort
                // instead of asking the manager for a total.
                case CondType.累计升学:
                    int count7 = 0;
                    if (student_mgr.Datas.ContainsKey(cond.lmt_args1))    //指定用户
                    {
                        foreach (StudentData sdata in student_mgr.Datas[cond.lmt_args1].Values)
                        {
                            if (sdata.Depart > 0)
                            {
                                count7 += sdata.UpCount;
                            }
                        }
                    }
                    else   //全部用户
                    {
                        foreach (Dictionary<int, StudentData> mdict in student_mgr.Datas.Values)
                        {
                            foreach (StudentData sdata in mdict.Values)
                            {
                                if (sdata.Depart > 0)
                                {
                                    count7 += sdata.UpCount;
                                }
                            }
                        }
                    }
                    return count7;
                case CondType.累计留学:
                    int count8 = 0;
                    if (student_mgr.Datas.ContainsKey(cond.lmt_args1))    //指定用户
                    {
                        foreach (StudentData sdata in student_mgr.Datas[cond.lmt_args1].Values)
                        {
                            if (sdata.Depart > 0)
                            {
                                count8 += sdata.OutCount;
                            }
                        }
                    }
                    else   //全部用户
                    {
                        foreach (Dictionary<int, StudentData> mdict in student_mgr.Datas.Values)
                        {
                            foreach (StudentData sdata in mdict.Values)
                            {
                                if (sdata.Depart > 0)
                                {
                                    count8 += sdata.OutCount;
                                }
                            }
                        }
                    }
                    return count8;
                // Counts finished projects whose configured level is at least lmt_args1.
                case CondType.学院科研:
                    int count9 = 0;
                    foreach (ProjectData pdata in project_mgr.Datas.Values)
                    {
                        if (pdata.State == ProjectState.Over && conf.ProjectItem1s[pdata.Ident].level >= cond.lmt_args1)
                        {
                            count9++;
                        }
                    }
                    return count9;
                // Counts subjects in the Opened state; lmt_args1 plays no part.
                case CondType.学院专业:
                    int count10 = 0;
                    foreach (SubjectData sdata in subject_mgr.Datas.Values)
                    {
                        if (sdata.State == SubjectState.Opened)
                        {
                            count10++;
                        }
                    }
                    return count10;
                // Counts consecutive years, walking back from root.Syear down to 1, whose departed
                // cohort of kind lmt_args1 has a rate at or above lmt_args2. Years with no cohort
                // or not yet departed are skipped without ending the streak; the first departed
                // year below the threshold ends it. Example: years 5, 4 and 3 departed with rates
                // 90, 85 and 70 against 80 give 2.
                case CondType.连续就业率:
                    int count11 = 0;
                    if (student_mgr.Datas.ContainsKey(cond.lmt_args1))    //指定用户
                    {
                        StudentData sdata; int year = root.Syear;
                        for(; year > 0; year--)
                        {
                            sdata = student_mgr.GetData(cond.lmt_args1, year);
                            if (sdata != null && sdata.Depart > 0)
                            {
                                if(sdata.NfreeRate >= cond.lmt_args2)
                                {
                                    count11++;
                                }
                                else
                                {
                                    break;
                                }
                            }
                        }
                    }
                    return count11;
                // Same streak rule applied to the further-study rate.
                case CondType.连续升学率:
                    int count12 = 0;
                    if (student_mgr.Datas.ContainsKey(cond.lmt_args1))    //指定用户
                    {
                        StudentData sdata; int year = root.Syear;
                        for (; year > 0; year--)
                        {
                            sdata = student_mgr.GetData(cond.lmt_args1, year);
                            if (sdata != null && sdata.Depart > 0)
                            {
                                if (sdata.UpRate >= cond.lmt_args2)
                                {
                                    count12++;
                                }
                                else
                                {
                                    break;
                                }
                            }
                        }
                    }
                    return count12;
                // Same streak rule applied to average wage.
                case CondType.连续平均工资:
                    int count13 = 0;
                    if (student_mgr.Datas.ContainsKey(cond.lmt_args1))    //指定用户
                    {
                        StudentData sdata; int year = root.Syear;
                        for (; year > 0; year--)
                        {
                            sdata = student_mgr.GetData(cond.lmt_args1, year);
                            if (sdata != null && sdata.Depart > 0)
                            {
                                if (sdata.AvgWage >= cond.lmt_args2)
                                {
                                    count13++;
                                }
                                else
                                {
                                    break;
                                }
                            }
                        }
                    }
                    return count13;
                default:
                    return 0;
            }
        }
        /// <summary>
        /// Plain attribute values for the level, impact and repute types; any other type reads as
        /// 0.
        /// </summary>
        public int CondValue(Value1_IDType type)
        {
            switch (type)
            {
                case Value1_IDType.等级:
                    return attr.Level.Value;
                case Value1_IDType.声望:
                    return attr.Impact.Value;
                case Value1_IDType.名声:
                    return attr.Repute.Value;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Retires each teacher at or over the TeacherRetAge constant, first pausing the project
        /// that teacher leads with NoTeacher. Removal waits until after the loop so the collection
        /// is not changed while being enumerated, and the caller receives the retired list.
        /// </summary>
        public List<TeacherNpc> HandleRet()
        {
            ProjectData pdata;
            List<TeacherNpc> fires = new List<TeacherNpc>();
            int retage = ConfManager.Instance.GetConstInt("TeacherRetAge");
            foreach(TeacherNpc npc in teacher_mgr.Npcs.Datas.Values)
            {
                if (npc.Age >= retage)
                {
                    pdata = teacher_mgr.GetProj(npc);
                    if (pdata != null)
                    {
                        pdata.Pause(ProjectPause.NoTeacher);
                    }
                    fires.Add(npc);
                }
            }
            if(fires.Count > 0)
            {
                teacher_mgr.Npcs.RemoveNpcs(fires);
            }
            return fires;
        }

        /// <summary>
        /// Enrolment needs the college building finished (Normal) and a positive flag for this kind
        /// in the current level's CollegeLevels row.
        /// </summary>
        public bool CanEnroll(int kind)
        {
            if(build.State != BuildState.Normal)
            {
                return false;
            }
            ConfManager conf = ConfManager.Instance;
            return conf.CollegeLevels[attr.Level.Value].GetFlag(kind) > 0;
        }

        /// <summary>
        /// True when the kind has a cohort at the grade that StudentKinds lists for it.
        /// </summary>
        public bool CanDepart(int kind)
        {
            ConfManager conf = ConfManager.Instance;
            int grade = conf.StudentKinds[kind].grade;
            StudentData sdata = student_mgr.GetDataEx(kind, grade);
            return sdata != null;
        }

        //计总文章
        public int TotalArticle()
        {
            int count = 0;
            foreach (KeyValuePair<int, int> pair in article.Datas)
            {
                count += pair.Value;
            }
            return count;
        }
        //计总专利
        public int TotalPatent()
        {
            int count = 0;
            foreach (PatentData data in patent_mgr.Datas.Values)
            {
                count += data.Count;
            }
            return count;
        }
        //计总奖项
        public int TotalAwards()
        {
            int count = 0;
            foreach (KeyValuePair<int, int> pair in awards.Datas)
            {
                count += pair.Value;
            }
            return count;
        }

        /// <summary>
        /// False as soon as a cohort of any kind holds more students than MaxTeach allows for that
        /// kind. A grade's cohort is found by school year plus the grade's year value, so with
        /// Syear 10 and year 2 the year-12 cohort is checked.
        /// </summary>
        public bool TeacherEnough()
        {
            StudentData sdata; int max = 0, syear = root.Syear;
            ConfManager conf = ConfManager.Instance;
            foreach (StudentKind skind in conf.StudentKinds.Values)
            {
                max = teacher_mgr.MaxTeach(skind.kind);
                foreach (StudentGrade grade in conf.StudentGrades[skind.kind].Values)
                {
                    sdata = student_mgr.GetData(skind.kind, syear + grade.year);
                    if (sdata != null && sdata.GetCount() > max)
                    {
                        return false;
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Same check for one kind, but it collects the grade numbers of every oversized cohort
        /// instead of stopping; an empty list means enough teachers.
        /// </summary>
        public List<int> TeacherEnough(int kind)
        {
            StudentData sdata; int syear = root.Syear;
            List<int> grades = new List<int>(); 
            ConfManager conf = ConfManager.Instance;
            int max = teacher_mgr.MaxTeach(kind);
            foreach (StudentGrade grade in conf.StudentGrades[kind].Values)
            {
                sdata = student_mgr.GetData(kind, syear + grade.year);
                if (sdata != null && sdata.GetCount() > max)
                {
                    grades.Add(grade.grade);
                }
            }
            return grades;
        }

        /// <summary>
        /// Only forwards Init to every child. attr comes first because the managers hold this
        /// college, and CbuildMgr reads Attr.Ident while loading.
        /// </summary>
        protected override void Load()
        {
            attr.Init();
            build.Init();
            article.Init();
            awards.Init();

            enroll_mgr.Init();
            cbuild_mgr.Init();
            patent_mgr.Init();
            electiv_mgr.Init();
            subject_mgr.Init();
            project_mgr.Init();
            recruit_mgr.Init();
            student_mgr.Init();
            teacher_mgr.Init();
        }

        /// <summary>
        /// Same calls in the same order as Load, so new and restored colleges initialise their
        /// children alike.
        /// </summary>
        protected override void Create()
        {
            attr.Init();
            build.Init();
            article.Init();
            awards.Init();

            enroll_mgr.Init();
            cbuild_mgr.Init();
            patent_mgr.Init();
            electiv_mgr.Init();
            subject_mgr.Init();
            project_mgr.Init();
            recruit_mgr.Init();
            student_mgr.Init();
            teacher_mgr.Init();
        }

        /// <summary>
        /// Rolls for research awards. Times are read as year * 10000 + month-day, so mmdd is the
        /// month-day part. An award listed for this college in ProjectPrizes is tried only in years
        /// divisible by its times value and only on its time day.
        /// </summary>
        protected override void DayHandle()
        {
            ConfManager conf = ConfManager.Instance;
            if (!conf.ProjectPrizes.ContainsKey(attr.Ident))
            {
                return;
            }
            int rate, year = root.TimeMgr.CurrentYear, mmdd = root.TimeMgr.CurrentTime % 10000;
            foreach(KeyValuePair<int, List<ProjectPrize>> pair in conf.ProjectPrizes[attr.Ident])
            {
                ProjectData pdata; ProjectItem item; AwardsItem award = conf.AwardsItem1s[pair.Key];
                if (year % award.times == 0 && mmdd == award.time)
                {
                    // Each listed project that is finished and has a master teacher adds its prize
                    // rate if it finished within the award's window. item keeps the highest-point
                    // project among them.
                    rate = 0; item = null;
                    foreach(ProjectPrize prize in pair.Value)
                    {
                        pdata = project_mgr.GetData(prize.proj_id);
                        if (pdata != null && pdata.State == ProjectState.Over && pdata.MasterNpc != null)
                        {
                            // Window example: times 2, current year 10, award day 601. A project
                            // with Otime 90315 finished earlier in its year than the award day, so
                            // 10 - 9 = 1 < 2 counts, while 80315 gives 2 and is out. One finished
                            // after the award day, such as 80701, uses <= and still counts at 2.
                            if (mmdd > pdata.Otime % 10000)  //当年生效
                            {
                                if (year - pdata.Otime / 10000 < award.times)
                                {
                                    rate += prize.rate;
                                    if(item == null || item.point < conf.ProjectItem1s[pdata.Ident].point)
                                    {
                                        item = conf.ProjectItem1s[pdata.Ident];
                                    }
                                }
                            }
                            else  //隔年生效
                            {
                                if (year - pdata.Otime / 10000 <= award.times)
                                {
                                    rate += prize.rate;
                                    if (item == null || item.point < conf.ProjectItem1s[pdata.Ident].point)
                                    {
                                        item = conf.ProjectItem1s[pdata.Ident];
                                    }
                                }
                            }
                        }
                    }
                    // The summed rate is compared against CommonTool.Random(0, 100). On success
                    // the award count rises by one, and DoProjectPrize reports the highest-point
                    // project.
                    if(CommonTool.Random(0, 100) < rate)
                    {
                        awards.Append(award.id, 1);
                        root.DoProjectPrize(item.id, award.id);
                    }
                }
            }
        }

        /// <summary>
        /// Warns only when the school's Teach attribute is non-zero and some cohort outnumbers its
        /// teachers. The message is the localized TeacherNotEnough text filled with the college
        /// name.
        /// </summary>
        protected override void MonthHandle()
        {
            if(root.Attr.Teach != 0 && !TeacherEnough())
            {
                CollegeItem conf = ConfManager.Instance.CollegeItems[attr.Ident];
                string mesg = string.Format(DescribeTool.GetShowDesc("TeacherNotEnough"), LanguageTool.Get(conf.name));
                root.DoSchoolNotify(mesg);
            }
        }

        /// <summary>
        /// Reaching Normal marks the college building as done, so the starting teachers are seeded
        /// and the build event fires.
        /// </summary>
        private void OnStateChange(BuildState info)
        {
            if(info == BuildState.Normal)
            {
                InitTeacher();
                root.DoCollegeBuild(attr.Ident);
            }
        }

        /// <summary>
        /// Seeds staff only when the college has no teachers yet. Levels whose row has npc &gt; 0
        /// get individual NPCs; the others are gathered in pairs and handed to Stat.Reset in one
        /// call, after which the teacher change event fires.
        /// </summary>
        private void InitTeacher()
        {
            if(teacher_mgr.GetCount() > 0)
            {
                return;
            }
            Dictionary<int, int> pairs = new Dictionary<int, int>();
            foreach (TeacherLevel sub in ConfManager.Instance.TeacherLevels.Values)
            {
                if (sub.init_count != 0)
                {
                    if (sub.npc > 0)
                    {
                        teacher_mgr.Npcs.CreateNpcs(sub.level, sub.init_count);
                    }
                    else
                    {
                        pairs[sub.level] = sub.init_count;
                    }
                }
            }
            teacher_mgr.Stat.Reset(pairs);
            root.DoTeacherChange();
        }

        /// <summary>
        /// The college's data lives in its child storages, so Reset and Init do nothing and Pack
        /// returns null.
        /// </summary>
        public override void Reset()
        {
          
        }

        protected override void Init(Hashtable table)
        {
            
        }

        protected override Hashtable Pack()
        {
            return null;
        }
    }
}
