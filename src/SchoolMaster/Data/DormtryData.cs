/*
 * Stores one dormitory's level, capacity and construction progress, and saves them as a Hashtable
 * through Pack and Init. Upgrade and Expend charge money up front and set a state and a day count;
 * DayHandle counts the days down and applies the result when the count reaches zero. The ident
 * decides whether capacity is compared with the school's student total or its teacher total, both
 * for the monthly shortage notice and for the ratio bonus in CountEffect.
 */
using System.Collections;
using UnityEngine;

using ConfManager = SchoolMaster.Conf.ConfManager;
using DormtryItem = SchoolMaster.Conf.DormtryItem;
using DormtryLevel = SchoolMaster.Conf.DormtryLevel;
using DormtryCalc1 = SchoolMaster.Conf.DormtryCalc1;
using DormtryCalc2 = SchoolMaster.Conf.DormtryCalc2;
using EffectType = SchoolMaster.Conf.EffectType;
using DormtryIdent = SchoolMaster.Conf.DormtryIdent;
using OperateType = SchoolMaster.Conf.OperateType;
using Value3_IDType = SchoolMaster.Conf.Value3_IDType;

namespace SchoolMaster.Data
{
	// 宿舍数据
	public class DormtryData : StorageData
	{
		// 标识
		private int ident;
		public int Ident
		{
			get { return ident; }
		}
		
		// 天数
		private int days;
		public int Days
		{
			get { return days; }
		}
		
		// 等级
		private int level;
		public int Level
		{
			get { return level; }
		}
		
		// 收支
		private int expend;
		// 容量
		private int capacity;
		public int Capacity
		{
			get { return capacity; }
		}
		
		// 状态
		private BuildState state;
		public BuildState State
		{
			get { return state; }
		}
		
		public DormtryData(SchoolData school, string root, int ident)
			: base(school, root)
		{
			this.ident = ident;
			this.days = 0;
			this.level = 0;
			this.expend = 0;
			this.capacity = 0;
			this.state = BuildState.Normal;
		}

		// 是否充足
		public bool Enough()
		{
			// Unknown idents are never enough.
			DormtryIdent ident = (DormtryIdent)this.ident;
			switch(ident)
			{
			case DormtryIdent.学生宿舍:
				return capacity >= root.CollegeMgr.GetStuCount();
			case DormtryIdent.教师宿舍:
				return capacity >= root.CollegeMgr.GetTchCount();
			default:
				return false;
			}
		}
		
		// 条件数值
		public int CondValue(Value3_IDType type)
		{
			switch(type)
			{
			case Value3_IDType.等级:
				return level;
			case Value3_IDType.容量:
				return capacity;
			}
			return 0;
		}
		
		// 增加效果
		public void AddEffect(Value3_IDType type, int operate, int value)
		{
			switch(type)
			{
			case Value3_IDType.等级:
				OperateType optype = (OperateType)operate;
				switch(optype)
				{
				// A level effect only starts an upgrade, and only when CanUpgrade allows it; the
				// money is charged as for a manual upgrade.
				case OperateType.升级:
					if(CanUpgrade() == ConfigType.ErrorCode.正确)
					{
						Upgrade();
					}
					break;
				}
				break;
			case Value3_IDType.容量:
				switch((OperateType)operate)
				{
				// Add, subtract and set change capacity at once with no cost or delay, unlike 扩容,
				// which goes through Expend.
				case OperateType.加:
					this.capacity += value; break;
				case OperateType.减:
					this.capacity -= value; break;
				case OperateType.等于:
					this.capacity = value; break;
				case OperateType.扩容:
					if(CanExpend(value) == ConfigType.ErrorCode.正确)
					{
						Expend(value);
					}
					break;
				}
				break;
			}
		}

		// 改变
		public void Change(BuildState state, int days)
		{
			this.days = days;
			this.state = state;
			Save(false);
		}
		
		// 升级
		public void Upgrade()
		{
			ConfManager mgr = ConfManager.Instance;
			DormtryLevel conf = mgr.DormtryLevels[ident][level];
			// Time and cost scale with current capacity, and days round up; a next_days of 0.1
			// with a capacity of 25 gives 3 days. The level itself rises only when DayHandle
			// finishes.
			this.days = Mathf.CeilToInt(conf.next_days * this.capacity);
			this.state = BuildState.Upgrade;
			root.Attr.Money.Change(-conf.next_cost * this.capacity);
			Save(false);
		}
		
		// 扩容
		public void Expend(int capacity)
		{
			ConfManager mgr = ConfManager.Instance;
			DormtryLevel conf = mgr.DormtryLevels[ident][level];
			// Time and cost scale with the added capacity; the amount is held in expend and added
			// only when the work ends.
			this.days = Mathf.CeilToInt(conf.expend_days * capacity);
			this.state = BuildState.Expend;
			this.expend = capacity;
			root.Attr.Money.Change(-conf.expend_cost * capacity);
			Save(false);
		}
		
		// 能否升级
		public ConfigType.ErrorCode CanUpgrade()
		{
			// Only an idle dormitory can start work, so upgrades and expansions never overlap.
			if(state != BuildState.Normal)
			{
				return ConfigType.ErrorCode.不能升级;
			}
			ConfManager mgr = ConfManager.Instance;
			DormtryLevel conf = mgr.DormtryLevels[ident][level];
			// A next_level of 0 or less marks the top level.
			if(conf.next_level <= 0)
			{
				return ConfigType.ErrorCode.已最高等级;
			}
			if(!root.Attr.Money.Check(-conf.next_cost * this.capacity))
			{
				return ConfigType.ErrorCode.货币不够;
			}
			return ConfigType.ErrorCode.正确;
		}
		
		// 能否扩容
		public ConfigType.ErrorCode CanExpend(int capacity)
		{
			if(state != BuildState.Normal)
			{
				return ConfigType.ErrorCode.不能扩容;
			}
			ConfManager mgr = ConfManager.Instance;
			DormtryLevel conf = mgr.DormtryLevels[ident][level];
			if(!root.Attr.Money.Check(-conf.expend_cost * capacity))
			{
				return ConfigType.ErrorCode.货币不够;
			}
			return ConfigType.ErrorCode.正确;
		}
		
		// 宿舍加成
		public float CountEffect(EffectType type)
		{
			ConfManager mgr = ConfManager.Instance;
			// capacity is held as a float, so the ratios below use fractional division.
			float count = capacity;
			DormtryIdent ident = (DormtryIdent)this.ident;
			switch(ident)
			{
			case DormtryIdent.学生宿舍:
				// The occupancy ratio selects the band; 120 students in 100 places give 1.2, which
				// matches a band from 1.0 to 1.5. Bands are inclusive and the first match wins.
				float ratio1 = root.CollegeMgr.GetStuCount() / count;
				foreach(DormtryCalc1 conf in mgr.DormtryCalc1s)
				{
					if(conf.ratio_dw <= ratio1 && conf.ratio_up >= ratio1)
					{
						return conf.GetEffect((int)type);
					}
				}
				// No matching band gives no bonus.
				return 0;
			case DormtryIdent.教师宿舍:
				float ratio2 = root.CollegeMgr.GetTchCount() / count;
				foreach(DormtryCalc2 conf in mgr.DormtryCalc2s)
				{
					if(conf.ratio_dw <= ratio2 && conf.ratio_up >= ratio2)
					{
						return conf.GetEffect((int)type);
					}
				}
				return 0;
			}
			return 0;
		}
		
		protected override void Create() 
		{
			ConfManager mgr = ConfManager.Instance;
			DormtryItem conf = mgr.DormtryItems[ident];
			// The starting level and capacity come from the dormitory's config entry.
			this.level = conf.init_level;
			this.capacity = conf.init_capacity;
			Save(true);
		}
		
		protected override void DayHandle()
		{
			// Idle dormitories are skipped without saving.
			if(this.days <= 0) return;
			
			this.days--;
			// Completion happens on the call that brings the counter to 0; a count of 3 completes
			// on the third call.
			if(this.days == 0)
			{
				switch(state)
				{
				case BuildState.Build:
					this.state = BuildState.Normal;
					this.level++;
					break;
				case BuildState.Upgrade:
					this.state = BuildState.Normal;
					this.level++;
					root.DoDormtryUpgrade(ident);
					break;
				case BuildState.Expend:
					this.state = BuildState.Normal;
					// The expansion amount held in expend is added now.
					this.capacity += this.expend;
					root.DoDormtryExpend(ident);
					break;
				}
				// A money warning check follows every completed job.
				root.DoMoneyWarning();
			}
			Save(false);
		}
		
		protected override void MonthHandle()
		{
			// The shortage notice is sent only when Attr.Teach is non-zero, and its text key ends
			// with the ident.
			if(root.Attr.Teach != 0)
			{
				if(!Enough())
				{
					root.DoSchoolNotify(DescribeTool.GetShowDesc("DormtryNotEnough" + ident));
				}
			}
		}
		
		private void OnValueChange(int old, int now)
		{
			Save(false);
		}
		
		public override void Reset()
		{
			// ident is kept, so the record still knows which dormitory it is.
			this.days = 0;
			this.level = 0;
			this.expend = 0;
			this.capacity = 0;
			this.state = BuildState.Normal;
		}
		
		protected override void Init(Hashtable table)
		{
			// state is stored as an int and cast back to BuildState after parsing.
			int state = 0;
			DataParseTool.Parse(table, "ident", ref ident);
			DataParseTool.Parse(table, "days", ref days);
			DataParseTool.Parse(table, "level", ref level);
			DataParseTool.Parse(table, "expend", ref expend);
			DataParseTool.Parse(table, "capacity", ref capacity);
			DataParseTool.Parse(table, "state", ref state);
			this.state = (BuildState)state;
		}
		
		protected override Hashtable Pack()
		{
			return new Hashtable
			{
				{"ident", ident},
				{"days", days},
				{"level", level},
				{"expend", expend},
				{"capacity", capacity},
				{"state", (int)state}
			};
		}
	}
}
