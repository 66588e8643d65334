/*
 * Keeps a college's teaching staff. TeacherAttr stores the shared feel and knowledge values, and
 * TeacherMgr counts ordinary teachers per level in a StorageDict while keeping NPC teachers in a
 * separate collection. Each day TeacherAttr grows both values from school and college effects,
 * with knowledge also depending on the student-to-capacity ratio. TeacherMgr answers counts,
 * wages, score and teaching capacity, fires teachers for money and a feel penalty, and promotes
 * teachers by spending pooled knowledge in weighted random draws. Its cached total must be
 * refreshed with CalcCount after counts change.
 */
using System.Collections;
using System.Collections.Generic;
using SchoolMaster.Conf;
using SchoolMaster.Base;

namespace SchoolMaster.Data {
    //教师属性
    public class TeacherAttr : StorageData {
        private CollegeData colg;//所属学院
        //教师的情感度,默认0
        private float feel;
        //学识度 //教师所拥有的学识
        private float study;

        /// <summary>
        /// Every write is saved at once, so code that adjusts Feel, such as firing, persists it
        /// without a separate call.
        /// </summary>
        public float Feel { get { return feel; } set {
            feel = value;
            Save(false);
        }}
        public float Study { get { return study; } set {
            study = value;
            Save(false);
        }}
        public TeacherAttr(SchoolData school, string root, CollegeData colg) : base(school, root) {
            feel = 0;
            study = 0;
            this.colg = colg;
        }
        //计算成长
        private void CalcGrow() {
            // Both values use base plus base times ratio over 10000. Feel then subtracts the
            // school level's tfeel_balance and may fall. Knowledge adds the point from CalcStudy
            // to the base before the ratio is applied. The fields are changed directly and saved
            // once at the end.
            var conf = ConfManager.Instance;
            // 计算情感
            float eff = root.GetEffect(colg.Attr.Ident, EffectType.TeacherFeel);
            eff += colg.GetEffect(EffectType.TeacherFeel);
            float effR = root.GetEffect(colg.Attr.Ident, EffectType.TeacherFeelR);
            effR += colg.GetEffect(EffectType.TeacherFeelR);
            eff += eff/10000f*effR;
            // 计算平衡
            eff -= conf.SchoolLevels[root.Attr.Level.Value].tfeel_balance;
            feel += eff;

            // 计算学识
            eff = root.GetEffect(colg.Attr.Ident, EffectType.TeacherStudy);
            eff += colg.GetEffect(EffectType.TeacherStudy) + CalcStudy();
            effR = root.GetEffect(colg.Attr.Ident, EffectType.TeacherStudyR);
            effR += colg.GetEffect(EffectType.TeacherStudyR);
            eff += eff/10000f*effR;
            study += eff;
            
            Save(false);
        }
        //学识成长通过师生比决定
        private float CalcStudy() {
            // Capacity is the sum of MaxTeach over all student kinds, and with no capacity this
            // returns 0. The ratio is students per teaching place, and the first TeacherGrows band
            // with ratio_dw <= ratio <= ratio_up gives the point. Example: 300 students and
            // capacity 200 give 1.5; if no band matches, the result is 0.
            float point = 0;
            float total = 0;
            foreach (StudentKind v in ConfManager.Instance.StudentKinds.Values) {
                total += colg.TeacherMgr.MaxTeach(v.kind);
            }
            if (total == 0) {
                return 0;
            }
            float ratio = colg.StudentMgr.GetCount()/total;
            foreach (TeacherGrow k in ConfManager.Instance.TeacherGrows) {
                if (ratio <= k.ratio_up && ratio >= k.ratio_dw) {
                    point = k.study_point;
                    break;
                }
            }
            return point;
        }
        //天处理
        protected override void DayHandle() {
            // Nothing grows while root.Attr.Teach is 0.
            if (root.Attr.Teach == 0) {
                return ;
            }
            CalcGrow();
        }

        /// <summary>
        /// Zeroes the fields directly, bypassing the saving setters.
        /// </summary>
        public override void Reset() {
            feel = 0;
            study = 0;
        }
        protected override void Init(Hashtable table) {
            DataParseTool.Parse(table, "feel", ref feel);
            DataParseTool.Parse(table, "study", ref study);
        }
        protected override Hashtable Pack() {
            return new Hashtable {
                {"feel", feel},
                {"study", study},
            };
        }
    }
    //教师管理
    public class TeacherMgr : StorageData {   
        //总老师人数
        private int count;
        private CollegeData colg;
        private TeacherAttr attr;
        //老师数据,[等级, 数量]
        private StorageDict stat;
        //老师数据,[等级, npc]
        private TeacherNpcs npcs;
        //获得学校分数
        public int Score {
            // Weights each configured level's score by its head count from GetCount(level).
            get {
                int score = 0;
                foreach (TeacherLevel v in ConfManager.Instance.TeacherLevels.Values) {
                    score += v.score * GetCount(v.level);
                }
                return score;
            }
        }
        public CollegeData Colg {
            get { return colg; }
        }
        public TeacherAttr Attr {
            get { return attr; }
        }
        public StorageDict Stat {
            get { return stat; }
        }
        public TeacherNpcs Npcs {
            get { return npcs; }
        }
        public TeacherMgr(SchoolData school, string root, CollegeData colg) : base(school, root) {
            // Sub-stores take keys derived from this manager's key with the _attr, _stat and _npcs
            // suffixes. They are initialised only by Load or Create.
            count = 0;
            this.colg = colg; 
            attr = new TeacherAttr(school, key+"_attr", colg);
            stat = new StorageDict(school, key+"_stat");
            npcs = new TeacherNpcs(school, key+"_npcs", colg);
        }
        //统计数量
        public void CalcCount() {
            // Adds every NPC teacher to every ordinary level's count in stat. GetCount() returns
            // this cached value.
            count = npcs.TotalCount();
            foreach (int c in stat.Datas.Values) {
                count += c;
            }
        }
        //获取老师总数
        public int GetCount() { return count; }
        //获取级别数量
        public int GetCount(int level) {
            var conf = ConfManager.Instance;
            // Every level flagged npc in config reports the total number of NPC teachers, not a
            // per-level count. Other levels read stat and give 0 when the level is absent. The
            // level must exist in config.
            TeacherLevel lvItem = conf.TeacherLevels[level];
            if (lvItem.npc > 0) {
                return npcs.TotalCount();
            }
            if (!stat.Datas.ContainsKey(level)) {
                return 0;
            }
            return stat.Datas[level];
        } 
        //计算总工资
        public int GetWage() {
            TeacherLevel item;
            // NPC wages are each NPC's own Wage; ordinary teachers cost head count times the
            // level's configured wage.
            int wage = npcs.TotalWage();
            var conf = ConfManager.Instance;
            foreach (KeyValuePair<int, int> kvp in stat.Datas) {
                item = conf.TeacherLevels[kvp.Key];
                wage += kvp.Value*item.wage;
            }
            return wage;
        }
        //计算级别工资
        public int GetWage(int level) {
            var conf = ConfManager.Instance;
            TeacherLevel item = conf.TeacherLevels[level];
            // Same split as GetWage(): an npc level returns the wages of all NPCs.
            if (item.npc > 0) {
                return npcs.TotalWage();
            }
            if (!stat.Datas.ContainsKey(level)) {
                return 0;
            }
            return stat.Datas[level] * item.wage;
        }
        //计算指定课程的可授课人数
        public int MaxTeach(int kind) {
            // Example: 3 teachers at a level that can teach 20 of this kind, plus 1 at a level
            // that can teach 50, give 110.
            int total = 0;
            foreach (TeacherLevel item in ConfManager.Instance.TeacherLevels.Values) {
                total += GetCount(item.level) * item.GetCount(kind);    
            }
            return total;
        }
        //获得指定npc的课程
        public ProjectData GetProj(TeacherNpc npc) {
            if (npc == null) {
                return null;
            }
            // Projects are looked up by the NPC's Ident; the result is null when there is no NPC
            // or no project.
            var projs = colg.ProjectMgr.GetTchDatas();
            if (!projs.ContainsKey(npc.Ident)) {
                return null;
            }
            return projs[npc.Ident];
        }
        //获得空闲的npc
        public List<TeacherNpc> GetFreeNpcs() {
            var list = new List<TeacherNpc>();
            // An NPC counts as free when no project is keyed by its Ident.
            var projs = colg.ProjectMgr.GetTchDatas();
            foreach (TeacherNpc npc in npcs.Datas.Values) {
                if (!projs.ContainsKey(npc.Ident)) {
                    list.Add(npc);
                }
            }
            return list;
        }

        //辞退统计数据
        public ConfigType.ErrorCode FireStat(int level, int count) {
            // 数据不存在
            var conf = ConfManager.Instance;
            // All checks come before any change, so a failed call leaves counts, feel and money
            // untouched. Example: wage 100, fire_cost 3 and count 2 give a cost of -600, and feel
            // drops by fire_feel times 2. Only ordinary teachers in stat are handled, and the
            // cached count is not recalculated here.
            if (!conf.TeacherLevels.ContainsKey(level)) {
                return ConfigType.ErrorCode.没有该配置;
            }
            if (stat.Value(level) < count) {
                return ConfigType.ErrorCode.数量不够;
            }
            TeacherLevel levelItem = conf.TeacherLevels[level];
            int cost = -levelItem.wage*levelItem.fire_cost*count;
            if (!root.Attr.Money.Check(cost)) {
                return ConfigType.ErrorCode.货币不够;
            }
            attr.Feel -= levelItem.fire_feel*count;
            stat.Append(level, -count);
            root.Attr.Money.Change(cost);
            root.DoTeacherChange();
            return ConfigType.ErrorCode.正确;
        }
        //辞退npc
        public ConfigType.ErrorCode FireNpc(int id) {
            TeacherNpc npc = npcs.GetData(id);
            if (npc == null) {
                return ConfigType.ErrorCode.没有该数据;
            }
            var conf = ConfManager.Instance;
            if (!conf.TeacherLevels.ContainsKey(npc.Level)) {
                return ConfigType.ErrorCode.没有该配置;
            }
            TeacherLevel levelItem = conf.TeacherLevels[npc.Level];
            // The cost uses the NPC's own Wage times the level's fire_cost, not the level's
            // configured wage.
            int cost = -npc.Wage*levelItem.fire_cost;
            if (!root.Attr.Money.Check(cost)) {
                return ConfigType.ErrorCode.货币不够;
            }
            // 顺便移除对应的课程
            var proj = GetProj(npc);
            // The project is paused rather than removed, with NoTeacher as the reason.
            if (proj != null) {
                proj.Pause(ProjectPause.NoTeacher);
            }
            attr.Feel -= levelItem.fire_feel;
            npcs.RemoveNpc(id);
            root.Attr.Money.Change(cost);
            root.DoTeacherChange();
            return ConfigType.ErrorCode.正确;
        }
        //计算成长
        public Dictionary<int, int> CalcGrow() {
            // Promotes ordinary teachers by spending pooled knowledge. count is the number of
            // teachers in levels with up_point > 0, and the pool is attr.Study times count. Each
            // level that can afford one promotion gets a weight of head count times up_weight, and
            // each draw picks a level with a chance in proportion to its weight.
            var conf = ConfManager.Instance;
            int total = 0;
            int count = 0;
            int res = 0;
            var tmp = new Dictionary<int, int>();
            var ret = new Dictionary<int, int>();
            TeacherLevel level;
            foreach (KeyValuePair<int, int> kvp in stat.Datas) {
                if (kvp.Value > 0) {
                    level = conf.TeacherLevels[kvp.Key];
                    if (level.up_point > 0) {
                        count += kvp.Value;
                    }
                }
            }
            float value = attr.Study*count;
            foreach (KeyValuePair<int, int> kvp in stat.Datas) {
                if (kvp.Value > 0) {
                    level = conf.TeacherLevels[kvp.Key];
                    if (level.up_point > 0 && value >= level.up_point) {
                        ret[kvp.Key] = 0;
                        tmp[kvp.Key] = kvp.Value*level.up_weight;
                        total += tmp[kvp.Key];
                    }
                }
            }
            // Each draw promotes one teacher from the chosen level, spends its up_point from the
            // pool and lowers its weight by up_weight. Drawing stops when the weights run out or
            // the drawn level costs more than what is left. Example: Study 50 and 4 teachers give
            // 200; with up_point 80 and 3 teachers at weight 1, two are promoted, 40 remains and
            // Study becomes 10.
            while (true) {
                if (total == 0) {
                    if (res > 0) {
                        attr.Study = value/count;
                        int key;
                        // 做数据转移
                        var data = new Dictionary<int, int>(stat.Datas);
                        foreach (KeyValuePair<int, int> kvp in ret) {
                            if (kvp.Value > 0) {
                                key = kvp.Key+1;
                                data[kvp.Key] -= kvp.Value;
                                if (conf.TeacherLevels[key].npc > 0) {
                                    npcs.CreateNpcs(key, kvp.Value);
                                } else {
                                    if (data.ContainsKey(key)) {
                                        data[key] += kvp.Value;
                                    } else {
                                        data[key] = kvp.Value;
                                    }
                                }
                            }
                        }
                        stat.Reset(data);
                        root.DoMoneyWarning();
                    } else {
                        // With no promotion the result is empty. Otherwise it maps each eligible
                        // level to its promoted count, zeros included.
                        ret.Clear();
                    }
                    return ret; 
                }
                // 获得这一次抽取为谁升级
                int tmp1, tmp2;
                tmp1 = -1;
                tmp2 = CommonTool.Random(0, total);
                foreach (KeyValuePair<int, int> kvp in tmp) {
                    if (tmp2 < kvp.Value) {
                        tmp1 = kvp.Key; break;
                    }
                    tmp2 -= kvp.Value;
                }
                if (tmp1 < 0) {
                    total = 0;
                } else {
                    level = conf.TeacherLevels[tmp1];
                    if (value < level.up_point) {
                        total = 0;
                    } else {
                        res++;
                        ret[tmp1]++;
                        value -= level.up_point;
                        tmp[tmp1] = tmp[tmp1] - level.up_weight;
                        total -= level.up_weight;
                    }
                }
            }
        }
        //从数量足够的级别中减少n个
        public bool ReduceCount(int count) {
            int level = -1;
            // Picks the last level, in stat.Datas order, that holds at least count teachers, and
            // takes all of them from that one level. NPCs are never reduced. Returns false when no
            // level has enough.
            foreach (KeyValuePair<int, int> kvp in stat.Datas) {
                if (kvp.Value >= count) {
                    level = kvp.Key; 
                }
            }
            if (level < 0) {
                return false;
            }
            stat.Append(level, -count);
            CalcCount();
            return true;
        }
        protected override void Load() {
            // Load and Create both initialise the three sub-stores before counting, so the cached
            // total reflects their data.
            attr.Init();
            stat.Init();
            npcs.Init();
            CalcCount();
        }
        protected override void Create() { 
            attr.Init();
            stat.Init();
            npcs.Init();
            CalcCount();
        }
        /// <summary>
        /// Only the cached total is zeroed; the sub-stores are not touched here.
        /// </summary>
        public override void Reset() {
            count = 0;
        }
        /// <summary>
        /// The manager packs nothing of its own; its data lives in the three sub-stores.
        /// </summary>
        protected override void Init(Hashtable table) {}
        protected override Hashtable Pack() { return null;}
    }
}
