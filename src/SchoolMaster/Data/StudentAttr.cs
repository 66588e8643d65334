/*
 * Holds one student group's five attributes and per-level growth points, saving after each change
 * through StorageData. Press and Power are kept within 0 to 100 by their setters and by Add, while
 * Feel, Study and Qualt are unbounded. Add also feeds growth points for every configured student
 * level, scaled by how many students of that level the owning StudentData reports. Pack and
 * Init(Hashtable) share key names, so a packed table reads back into the same fields.
 */
using System.Collections;
using System.Collections.Generic;
using SchoolMaster.Conf;
using SchoolMaster.Base;

namespace SchoolMaster.Data
{
	/// <summary>
	/// 学生属性类
	/// </summary>
	public class StudentAttr : StorageData
	{
        private float feel;                                         /// 热情
        private float study;                                        /// 学习
        private float qualt;                                        /// 素质
        private float press;                                        /// 压力
        private float power;                                        /// 精力

        private Dictionary<int, float> grows;                       /// 成长点
        private StudentData grade;                                  /// 年级

        public float Feel { get { return feel; } set { feel = value; Save(false); } }
        public float Study { get { return study; } set { study = value; Save(false); } }
        public float Qualt { get { return qualt; } set { qualt = value; Save(false); } }
        /// <summary>
        /// The clamp works on the value assigned, so callers using += such as StudentData.AddValue
        /// get the summed value bounded.
        /// </summary>
        public float Press { get { return press; } set { press = value; press = press < 0f ? 0f : press; press = press > 100 ? 100 : press; Save(false); } }
        public float Power { get { return power; } set { power = value; power = power < 0f ? 0f : power; power = power > 100 ? 100 : power; Save(false); } }
        
        /// <summary>
        /// 构造方法
        /// </summary>
        public StudentAttr(SchoolData school, string root, StudentData grade) : base(school, root)
        {
            feel = 0f;
            study = 0f;
            qualt = 0f;
            press = 0f;
            power = 0f;

            this.grade = grade;
            grows = new Dictionary<int, float>();
        }


        /// <summary>
        /// 初始化
        /// </summary>
        public void Init(float press, float power, float study, float qualt)
        {
            // Writes the fields directly rather than through the properties, so no clamping
            // happens and only one save is made; feel keeps its value.
            this.press = press;
            this.power = power;
            this.study = study;
            this.qualt = qualt;
            Save(false);
        }

        /// <summary>
        /// 追加
        /// </summary>
        public void Add(float feel_grow, float press_grow, float power_grow, float study_grow, float qualt_grow)
        {
            feel += feel_grow;
            press += press_grow;
            power += power_grow;
            study += study_grow;
            qualt += qualt_grow;

            press = press < 0f ? 0f : press;
            press = press > 100 ? 100 : press;
            power = power < 0f ? 0f : power;
            power = power > 100 ? 100 : power;

            var mgr = ConfManager.Instance;
            // On the first call, or after Reset, a zero entry is created for each configured level
            // so that the += below has a key to add to.
            if (grows.Count == 0) {
                foreach (var item in mgr.StudentLevels.Values)
                {
                    grows[item.level] = 0f;
                }
            }
            foreach (var item in mgr.StudentLevels.Values)
            {
                // Example: study_grow 2, study_rate 0.5, study_balance 0.2 and 10 students of that
                // level add (1 - 0.2) * 10 = 8 points. Once the group has graduated, GetCount
                // returns 0 and nothing is added.
                grows[item.level] += (study_grow * item.study_rate - item.study_balance) * grade.GetCount(item.level);
            }
            Save(false);
        }

        /// <summary>
        /// 获取成长点
        /// </summary>
        public float GetGrow(int level)
        {
            // Throws KeyNotFoundException for a level with no entry, which is every level before
            // the first Add or after Reset unless a loaded table supplied them.
            return grows[level];
        }

        /// <summary>
        /// 修改成长点
        /// </summary>
        public void ChgGrow(int level, float value)
        {
            grows[level] += value;
            Save(false);
        }

        ////////////////////
        /// 父类继承方法

        /// <summary>
        /// 重置
        /// </summary>
        public override void Reset()
        {
            feel = 0f;
            study = 0f;
            qualt = 0f;
            press = 0f;
            power = 0f;
            grows.Clear();
        }

        /// <summary>
        /// 初始化
        /// </summary>
        protected override void Init(Hashtable table)
        {
            DataParseTool.Parse(table, "feel", ref feel);
            DataParseTool.Parse(table, "study", ref study);
            DataParseTool.Parse(table, "qualt", ref qualt);
            DataParseTool.Parse(table, "press", ref press);
            DataParseTool.Parse(table, "power", ref power);
            DataParseTool.Parse(table, "grows", grows);
        }

        /// <summary>
        /// 打包
        /// </summary>
        protected override Hashtable Pack()
        {
            return new Hashtable
            {
                ["feel"] = feel,
                ["study"] = study,
                ["qualt"] = qualt,
                ["press"] = press,
                ["power"] = power,
                ["grows"] = DataCodeTool.Encode(grows),
            };
        }
    }
}
