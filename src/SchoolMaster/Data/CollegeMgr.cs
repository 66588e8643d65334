/*
 * Aggregates and drives every built college of a school. Most queries sum or test one per-college
 * value across the inherited datas dictionary, which is keyed by college id. Colleges enter that
 * dictionary in two ways: DoBuild validates with CanBuild and records the placement in the
 * persisted map, and Load rebuilds only colleges whose storage key already exists. Periodic steps
 * such as upgrades, retirement, enrollment, admission and growth are passed to each college, and
 * the results are collected per college Ident. Effects on student or teacher counts are spread one
 * unit at a time over randomly chosen colleges by RandOperate.
 */
using System.Collections.Generic;
using UnityEngine;

using SchoolMaster.Base;

using ConfManager = SchoolMaster.Conf.ConfManager;
using BuildItem = SchoolMaster.Conf.BuildItem;
using EffectType = SchoolMaster.Conf.EffectType;
using CollegeItem = SchoolMaster.Conf.CollegeItem;
using CollegeCond = SchoolMaster.Conf.CollegeCond;
using ElectivCalc2 = SchoolMaster.Conf.ElectivCalc2;
using StudentGrade = SchoolMaster.Conf.StudentGrade;
using CondObject = SchoolMaster.Conf.CondObject;
using CondType = SchoolMaster.Conf.CondType;
using Value1_IDType = SchoolMaster.Conf.Value1_IDType;

namespace SchoolMaster.Data
{
	// 学院存储管理器
	public class CollegeMgr : StorageMgrEx<CollegeData>
	{
		// 建造地图
		private StorageDict map;
		/// <summary>
		/// Persisted building placement, filled by DoBuild with the map slot as key and the college
		/// id as value.
		/// </summary>
		public StorageDict Map
		{
			get { return map; }
		}
		
		public CollegeMgr(SchoolData school, string root)
			: base(school, root)
		{
			// The map is stored under this manager's key plus "_map", separate from the
			// per-college keys, which are this key plus the college id.
			map = new StorageDict(school, key + "_map");
		}
		
		// 选修加成
		public float ElecEffect(EffectType type)
		{
			// 统计选修人数
			int e_cnt = 0;
			// Sums the elective entries of every college, so the bonus band depends on the
			// school-wide total rather than on any single college.
			foreach(CollegeData college in datas.Values)
			{
				e_cnt += college.ElectivMgr.Info.Datas.Count;
			}
			// 查询选修加成
			foreach(ElectivCalc2 e_calc in ConfManager.Instance.ElectivCalc2s)
			{
				// Bands are inclusive at both ends and the first match wins; a total of 12 selects
				// a band with count_dw 10 and count_up 19.
				if(e_cnt <= e_calc.count_up && e_cnt >= e_calc.count_dw)
				{
					return e_calc.GetEffect((int)type);
				}
			}
			// A total outside every band yields no bonus.
			return 0;
		}
		
		// 增加效果
		public void AddEffect(Value1_IDType type, int operate, int value)
		{
			// Types not listed in this switch are ignored.
			switch(type)
			{
			case Value1_IDType.声望:
			case Value1_IDType.名声:
			case Value1_IDType.学生看法:
			case Value1_IDType.学生学习:
			case Value1_IDType.学生素质:
			case Value1_IDType.学生压力:
			case Value1_IDType.学生动力:
			case Value1_IDType.教师看法:
			case Value1_IDType.教师学习:
				// These types are applied with the full value to every college.
				foreach(CollegeData college in datas.Values)
				{
					college.AddEffect(type, operate, value);
				}
				break;
			case Value1_IDType.学生数量:
				// Count-type effects are not given to every college; the value is split into
				// single units placed on random colleges.
				RandOperate(type, operate, value);
				break;
			case Value1_IDType.教师数量:
				RandOperate(type, operate, value);
				break;
			}
		}
		
		// 学院条件
		public int CondValue(CondObject cond)
		{
			ConfManager mgr = ConfManager.Instance;
			CondType type = (CondType)cond.lmt_type;
			switch(type)
			{
			case CondType.学院等级:
				// Counts colleges whose level reaches lmt_args1, so the result is a number of
				// colleges, not a level; with levels 1, 3 and 4 and lmt_args1 of 3 it returns 2.
				int count = 0;
				foreach(CollegeData college in datas.Values)
				{
					if(college.Attr.Level.Value >= cond.lmt_args1)
					{
						count++;
					}
				}
				return count;
			case CondType.累计升学:
			case CondType.累计毕业:
			case CondType.学院教师:
				// For these condition types each college reports its own figure and the figures
				// are added together.
				int result = 0;
				foreach(CollegeData college in datas.Values)
				{
					result += college.CondValue(cond);
				}
				return result;
			}
			// Any other condition type scores 0.
			return 0;
		}
		
		// 处理升级
		public List<int> HandleUpg()
		{
			List<int> result = new List<int>();
			ConfManager mgr = ConfManager.Instance;
			foreach(CollegeData college in datas.Values)
			{
				// A college advances at most one level per call, even if it already meets the
				// conditions of several later levels.
				int next = college.Attr.Level.Value + 1;
				// With no condition set for the next level, the college stays at its current
				// level, which is how the top level holds.
				if(mgr.CollegeConds.ContainsKey(next))
				{
					bool resolve = true;
					foreach(CollegeCond cond in mgr.CollegeConds[next].Values)
					{
						// Every condition of the next level must reach its lmt_value, and the
						// first one that falls short stops the check; needing 5 with only 4 leaves
						// the college unchanged.
						if(college.CondValue((CondObject)cond) < cond.lmt_value)
						{
							resolve = false;
							break;
						}
					}
					if(resolve)
					{
						college.Attr.Level.Update(next);
						// The returned list holds the idents of colleges that levelled up in this
						// call and is empty when none did.
						result.Add(college.Attr.Ident);
					}
				}
			}
			return result;
		}
		
		// 处理退休
		public Dictionary<int, List<TeacherNpc>> HandleRet()
		{
			Dictionary<int, List<TeacherNpc>> result
				= new Dictionary<int, List<TeacherNpc>>();
			foreach(CollegeData college in datas.Values)
			{
				// Colleges with no retirees are left out of the result rather than stored with
				// empty lists.
				List<TeacherNpc> list = college.HandleRet();
				if(list.Count > 0)
				{
					result[college.Attr.Ident] = list;
				}
			}
			// The teacher-change notification is raised once after all colleges are processed,
			// even when nobody retired.
			root.DoTeacherChange();
			return result;
		}
		
		// 建造处理
		public ConfigType.ErrorCode DoBuild(int map, int id)
		{
			// Validation comes first; on any failure nothing is created or recorded and the error
			// code is returned.
			ConfigType.ErrorCode code = CanBuild(id);
			if(code != ConfigType.ErrorCode.正确) return code;
			
			BuildItem conf = ConfManager.Instance.BuildItem1s[id];
			// The storage key is this manager's key plus the id, the same form that Load looks
			// for.
			CollegeData data = new CollegeData(root, key + id, id);
			data.Init();
			data.Build.Build();
			
			this.map.Update(map, id);
			// Keys are saved after the college and the map entry exist; Load later rebuilds only
			// colleges whose key root.StorageMgr.Contain finds.
			root.StorageMgr.SaveKeys();
			datas[id] = data;
			return code;
		}
		
		// 能否建造
		public ConfigType.ErrorCode CanBuild(int id)
		{
			// Checks run in a fixed order and the first failure is reported: duplicate, missing
			// config, school level, year, then money.
			if(datas.ContainsKey(id))
			{
				return ConfigType.ErrorCode.已经创建了;
			}
			
			ConfManager mgr = ConfManager.Instance;
			if(!mgr.BuildItem1s.ContainsKey(id))
			{
				return ConfigType.ErrorCode.没有该配置;
			}
			
			BuildItem conf = mgr.BuildItem1s[id];
			if(conf.level_limit > root.Attr.Level.Value)
			{
				return ConfigType.ErrorCode.等级不够;
			}
			if(conf.year_limit > root.TimeMgr.CurrentYear)
			{
				return ConfigType.ErrorCode.没有到时间;
			}
			// Money.Check is given the negative build cost, which is the change the build would
			// apply.
			if(!root.Attr.Money.Check(-conf.build_cost))
			{
				return ConfigType.ErrorCode.货币不够;
			}
			return ConfigType.ErrorCode.正确;
		}
		
		// 能否招生
		public bool CanEnroll(int kind)
		{
			foreach(CollegeData college in datas.Values)
			{
				// Returns true as soon as one college accepts this kind, and false when there are
				// no colleges.
				if(college.CanEnroll(kind))
					return true;
			}
			return false;
		}
		
		// 能否分科
		public bool CanDepart(int kind)
		{
			foreach(CollegeData college in datas.Values)
			{
				if(college.CanDepart(kind))
					return true;
			}
			return false;
		}
		
		// 招生列表
		public List<CollegeData> EnrollList(int kind)
		{
			// Unlike CanEnroll, this collects every qualifying college, in dictionary iteration
			// order.
			List<CollegeData> result = new List<CollegeData>();
			foreach(CollegeData college in datas.Values)
			{
				if(college.CanEnroll(kind))
				{
					result.Add(college);
				}
			}
			return result;
		}
		
		// 分科列表
		public List<CollegeData> DepartList(int kind)
		{
			List<CollegeData> result = new List<CollegeData>();
			foreach(CollegeData college in datas.Values)
			{
				if(college.CanDepart(kind))
				{
					result.Add(college);
				}
			}
			return result;
		}
		
		// 招生计划
		public int GetEnrollPlan(int kind)
		{
			int result = 0;
			foreach(CollegeData college in datas.Values)
			{
				// Plan, sign and real counts are kept per college, and each of these three methods
				// adds one of them across the school.
				result += college.EnrollMgr.GetPlan(kind);
			}
			return result;
		}
		
		// 招生预约
		public int GetEnrollSign(int kind)
		{
			int result = 0;
			foreach(CollegeData college in datas.Values)
			{
				result += college.EnrollMgr.GetSign(kind);
			}
			return result;
		}
		
		// 招生录取
		public int GetEnrollReal(int kind)
		{
			int result = 0;
			foreach(CollegeData college in datas.Values)
			{
				result += college.EnrollMgr.GetReal(kind);
			}
			return result;
		}
		
		// 毕业数量
		public int GetDepartCount(int kind)
		{
			int result = 0;
			foreach(CollegeData college in datas.Values)
			{
				// Colleges without a department record for this kind add nothing.
				StudentData student = college.StudentMgr.GetDepart(kind);
				if(student != null)
				{
					result += student.AllCount;
				}
			}
			return result;
		}
		
		// 毕业年数
		public int GetDepartGrade(int kind)
		{
			ConfManager mgr = ConfManager.Instance;
			// The kind's configured grade selects its StudentGrade entry, whose year is added to
			// root.Syear; Syear 2 and year 3 give 5.
			StudentGrade grade = mgr.StudentGrades[kind][mgr.StudentKinds[kind].grade];
			return root.Syear + grade.year;
		}
		
		// 发布招生
		public void EnrollPub(int kind, int id, float effect)
		{
			foreach(CollegeData college in datas.Values)
			{
				// The same publication id and effect are set on every college's enrollment data
				// for this kind.
				college.EnrollMgr.GetData(kind).SetPub(id, effect);
			}
		}
		
		// 学生录取
		public void StudentAdm(int kind)
		{
			foreach(CollegeData college in datas.Values)
			{
				college.EnrollMgr.GetData(kind).AdmWork();
			}
		}
		
		// 学生注册
		public void StudentReg()
		{
			foreach(CollegeData college in datas.Values)
			{
				// Registration is run per college without a kind, unlike admission, which is per
				// kind.
				college.EnrollMgr.RegWork();
			}
		}
		
		// 发展等级
		public Dictionary<int, Dictionary<int, int>> StudentGrow()
		{
			Dictionary<int, Dictionary<int, int>> result
				= new Dictionary<int, Dictionary<int, int>>();
			foreach(CollegeData college in datas.Values)
			{
				// Only colleges with a non-empty result appear, keyed by college Ident;
				// StudentDown and TeacherGrow follow the same pattern.
				Dictionary<int, int> dic = college.StudentMgr.CalcGrow();
				if(dic.Count > 0)
				{
					result[college.Attr.Ident] = dic;
				}
			}
			return result;
		}
		
		// 下降等级
		public Dictionary<int, Dictionary<int, int>> StudentDown()
		{
			Dictionary<int, Dictionary<int, int>> result
				= new Dictionary<int, Dictionary<int, int>>();
			foreach(CollegeData college in datas.Values)
			{
				Dictionary<int, int> dic = college.StudentMgr.CalcDown();
				if(dic.Count > 0)
				{
					result[college.Attr.Ident] = dic;
				}
			}
			return result;
		}
		
		// 教师等级
		public Dictionary<int, Dictionary<int, int>> TeacherGrow()
		{
			Dictionary<int, Dictionary<int, int>> result
				= new Dictionary<int, Dictionary<int, int>>();
			foreach(CollegeData college in datas.Values)
			{
				Dictionary<int, int> dic = college.TeacherMgr.CalcGrow();
				if(dic.Count > 0)
				{
					result[college.Attr.Ident] = dic;
				}
			}
			return result;
		}
		
		// 学生毕业
		public void Graduate(int kind)
		{
			foreach(CollegeData college in datas.Values)
			{
				college.StudentMgr.Graduate(kind);
			}
		}
		
		// 教师数量
		public int GetTchCount()
		{
			int result = 0;
			foreach(CollegeData college in datas.Values)
			{
				result += college.TeacherMgr.GetCount();
			}
			return result;
		}
		
		// 教师数量
		public int GetTchCount(int level)
		{
			int result = 0;
			foreach(CollegeData college in datas.Values)
			{
				result += college.TeacherMgr.GetCount(level);
			}
			return result;
		}
		
		// 教师费用
		public int GetTchWage()
		{
			int result = 0;
			foreach(CollegeData college in datas.Values)
			{
				result += college.TeacherMgr.GetWage();
			}
			return result;
		}
		
		// 教师费用
		public int GetTchWage(int level)
		{
			int result = 0;
			foreach(CollegeData college in datas.Values)
			{
				result += college.TeacherMgr.GetWage(level);
			}
			return result;
		}
		
		// 学生费用
		public long GetStuFee()
		{
			// Fees are summed into a long, unlike the int counts around them.
			long result = 0;
			foreach(CollegeData college in datas.Values)
			{
				result += college.StudentMgr.GetFee();
			}
			return result;
		}
		
		// 学生数量
		public int GetStuCount()
		{
			int result = 0;
			foreach(CollegeData college in datas.Values)
			{
				result += college.StudentMgr.GetCount();
			}
			return result;
		}
		
		// 学生数量
		public int GetStuCount(int kind)
		{
			int result = 0;
			foreach(CollegeData college in datas.Values)
			{
				result += college.StudentMgr.GetCount(kind);
			}
			return result;
		}
		
		// 学生数量
		public int GetStuCount(int kind, int grade)
		{
			int result = 0;
			foreach(CollegeData college in datas.Values)
			{
				result += college.StudentMgr.GetCount(kind, grade);
			}
			return result;
		}
		
		// 学生数量
		public int GetStuCount(int kind, int grade, int level)
		{
			int result = 0;
			foreach(CollegeData college in datas.Values)
			{
				result += college.StudentMgr.GetCount(kind, grade, level);
			}
			return result;
		}
		
		// 学生毕业
		public int GetStuDcount()
		{
			int result = 0;
			foreach(CollegeData college in datas.Values)
			{
				result += college.StudentMgr.GetDcount();
			}
			return result;
		}
		
		// 学生毕业
		public int GetStuDcount(int kind)
		{
			int result = 0;
			foreach(CollegeData college in datas.Values)
			{
				result += college.StudentMgr.GetDcount(kind);
			}
			return result;
		}
		
		// 总文章数
		public int TotalArticle()
		{
			int sum = 0;
			foreach(CollegeData college in datas.Values)
			{
				// Article, patent and award totals are plain sums over all colleges.
				sum += college.TotalArticle();
			}
			return sum;
		}
		
		// 总专利数
		public int TotalPatent()
		{
			int sum = 0;
			foreach(CollegeData college in datas.Values)
			{
				sum += college.TotalPatent();
			}
			return sum;
		}
		
		// 总获奖数
		public int TotalAwards()
		{
			int sum = 0;
			foreach(CollegeData college in datas.Values)
			{
				sum += college.TotalAwards();
			}
			return sum;
		}
		
		// 教师充足
		public bool TeacherEnough()
		{
			// Every college must have enough teachers; with no colleges the answer is true.
			foreach(CollegeData college in datas.Values)
			{
				if(!college.TeacherEnough())
				{
					return false;
				}
			}
			return true;
		}
		
		protected override void Load()
		{
			// The map is restored first, then colleges are looked up from the college config
			// rather than from a stored list.
			map.Init();
			foreach(CollegeItem conf in ConfManager.Instance.CollegeItems.Values)
			{
				string key = this.key + conf.id;
				// Only configured colleges with existing saved data are rebuilt, so unbuilt ones
				// stay absent from datas.
				if(root.StorageMgr.Contain(key))
				{
					CollegeData data = new CollegeData(root, key, conf.id);
					// The college is placed in datas before its Init runs.
					datas[conf.id] = data;
					data.Init();
				}
			}
		}
		
		protected override void Create()
		{
			// A new school starts with an empty map and no colleges; only DoBuild adds colleges.
			map.Init();
		}
		
		public void RandOperate(Value1_IDType type, int operate, int value)
		{
			int index;
			// Works on a copy of the colleges, so candidates can be dropped without touching
			// datas.
			List<CollegeData> list = new List<CollegeData>(datas.Values);
			int count = 1;
			// count starts at 1 and rises only on success, so the loop places exactly value single
			// units unless the candidates run out; for a value of 3 it needs three successful
			// calls.
			while(count <= value)
			{
				if(list.Count == 0) break;
				
				// The same college can be drawn again and receive several units.
				index = CommonTool.Random(0, list.Count);
				CollegeData college = list[index];
				Debug.LogError(11);
				
				if(college.AddEffect(type, operate, 1))
				{
					Debug.LogError(22);
					count++;
				}
				else
				{
					// A college that rejects a unit leaves the candidate list, so the loop ends
					// once every college has refused.
					list.RemoveAt(index);
				}
			}
		}
	}
}
