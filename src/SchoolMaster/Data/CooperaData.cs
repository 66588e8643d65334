/*
 * Tracks one kind of cooperation partner for a school. Point gains build toward a randomly rolled
 * limit, and each time the limit is passed one eligible partner is unlocked into info. Unlocked
 * partners can be invited, either through DoInvite or automatically in DayHandle, and each
 * invitation waits in invt as a count of days until arrival. act records partners invited in the
 * current year and is cleared by YearHandle, while cd spaces automatic invitations apart.
 */
using System.Collections;
using System.Collections.Generic;

using SchoolMaster.Base;

using ConfManager = SchoolMaster.Conf.ConfManager;
using CooperaItem = SchoolMaster.Conf.CooperaItem;
using CooperaKind = SchoolMaster.Conf.CooperaKind;
using OperateType = SchoolMaster.Conf.OperateType;
using Value9_IDType = SchoolMaster.Conf.Value9_IDType;

namespace SchoolMaster.Data
{
	// 合作数据
	public class CooperaData : StorageData
	{
		// 类型
		private int kind;
		public int Kind
		{
			get { return kind; }
		}
		
		// 冷却
		private StorageInt cd;
		// 自动
		private StorageInt auto;
		// 动作
		private StorageSetI act;
		public StorageSetI Act
		{
			get { return act; }
		}
		// 信息
		private StorageDict info;
		public StorageDict Info
		{
			get { return info; }
		}
		// 邀请
		private StorageDict invt;
		// 点数
		private StorageInt point;
		// 上限
		private StorageInt limit;
		
		// 总分数
		public int Score
		{
			get
			{
				int result = 0;
				ConfManager mgr = ConfManager.Instance;
				// Adds the configured score of every unlocked partner; an empty info gives 0.
				foreach(int id in info.Datas.Keys)
				{
					result += mgr.CooperaItem1s[id].score;
				}
				return result;
			}
		}
		
		// 数量属性
		public int Count
		{
			get{ return info.Datas.Count; }
		}
		
		// 自动设置
		public StorageInt Auto
		{
			get{ return auto; }
		}
		
		// 进度属性
		public int Progress
		{
			// Integer percentage toward the next unlock; a point of 30 with a limit of 80 gives
			// 37.
			get{ return point.Value * 100 / limit.Value; }
		}
		
		public CooperaData(SchoolData school, string root, int kind)
			: base(school, root)
		{
			this.kind = kind;
			
			cd = new StorageInt(school, key + "_cd");
			auto = new StorageInt(school, key + "_auto");
			act = new StorageSetI(school, key + "_act");
			info = new StorageDict(school, key + "_info");
			invt = new StorageDict(school, key + "_invt");
			point = new StorageInt(school, key + "_point");
			limit = new StorageInt(school, key + "_limit");
		}

		// 条件数值
		public int CondValue(Value9_IDType type)
		{
			switch(type)
			{
			case Value9_IDType.数量:
				return info.Datas.Count;
			case Value9_IDType.点数:
				return point.Value;
			}
			return 0;
		}
		
		// 增加效果
		public void AddEffect(Value9_IDType type, int operate, int value)
		{
			switch(type)
			{
			case Value9_IDType.点数:
				// Only points accept effects here; other types are ignored.
				switch((OperateType)operate)
				{
				case OperateType.加:
					point.Value += value; break;
				case OperateType.减:
					point.Value -= value; break;
				case OperateType.等于:
					point.Value = value; break;
				}
				return;
			}
		}
		
		// 处理点数
		public void HandlePoint(int point)
		{
			// Below the limit the points are simply banked; a point of 50 plus 20 with a limit of
			// 80 stores 70.
			int tpoint = this.point.Value + point;
			if(tpoint < limit.Value)
			{
				this.point.Value = tpoint;
				return;
			}

			int level = root.Attr.Level.Value;
			ConfManager mgr = ConfManager.Instance;
			List<CooperaItem> list = new List<CooperaItem>();
			// Candidates are this kind's partners allowed at the school's level and not yet
			// unlocked.
			foreach(CooperaItem conf in mgr.CooperaItem2s[kind].Values)
			{
				if(conf.level_lmt <= level
				   && !info.Datas.ContainsKey(conf.id))
				{
					list.Add(conf);
				}
			}
			
			// When no partner is eligible, neither point nor limit changes, so the gained points
			// are not stored.
			if(list.Count > 0)
			{
				CooperaItem item = list[CommonTool.Random(0, list.Count)];
				CooperaKind ck = mgr.CooperaKinds[kind];
				info.Update(item.id, 0);
				root.DoCooperaUnlock(item.id);
				// The surplus carries over and a new limit is rolled; a point of 70 plus 20 with a
				// limit of 80 unlocks one partner and leaves 10. Only one partner is unlocked per
				// call, even if the surplus exceeds the new limit.
				this.point.Value = tpoint - limit.Value;
				limit.Value = CommonTool.Random(ck.limit_dw, ck.limit_up + 1);
			}
		}
		
		// 邀请处理
		// < 0: 错误
		// > 0: 成功
		public int DoInvite(int id)
		{
			// A partner already invited this year is refused with -1.
			if(act.Datas.Contains(id))
				return -1;
			
			ConfManager mgr = ConfManager.Instance;
			int max = 0;
			CooperaKind conf = mgr.CooperaKinds[kind];
			foreach(KeyValuePair<int, int> kv in invt.Datas)
			{
				if(kv.Value > max) max = kv.Value;
			}
			// The new arrival is stacked after the longest pending invitation; with 3 and 5 days
			// pending and a roll of 2, the partner arrives in 7 days.
			max += CommonTool.Random(conf.invite_day[0], conf.invite_day[1] + 1);
			invt.Update(id, max);
			
			act.Append(id);
			return max;
		}
		
		protected override void Load()
		{
			cd.Init();
			auto.Init();
			act.Init();
			info.Init();
			invt.Init();
			point.Init();
			limit.Init();
		}
		
		protected override void Create()
		{
			ConfManager mgr = ConfManager.Instance;
			CooperaKind conf = mgr.CooperaKinds[kind];
			cd.Init(0);
			auto.Init(0);
			act.Init();
			info.Init();
			invt.Init();
			point.Init(0);
			// A fresh record starts with no points and a limit rolled from the kind's limit_dw to
			// limit_up range.
			limit.Init(CommonTool.Random(conf.limit_dw, conf.limit_up + 1));
		}
		
		protected override void DayHandle()
		{
			ConfManager mgr = ConfManager.Instance;
			CooperaKind conf = mgr.CooperaKinds[kind];
			// Kinds with an invite value of 0 never process invitations or cooldowns.
			if(conf.invite != 0)
			{
				if(invt.Datas.Count > 0)
				{
					Dictionary<int, int> dic = new Dictionary<int, int>();
					// Remaining days are decremented into a new dictionary that replaces invt
					// after the loop; entries at 1 or less are dropped as arrived.
					foreach(KeyValuePair<int, int> kv in invt.Datas)
					{
						if(kv.Value - 1 <= 0)
						{
							// An arriving partner gets its rolled arrive_add points only if it is
							// still in info.
							if(info.Datas.ContainsKey(kv.Key))
							{
								int point = CommonTool.Random(conf.arrive_add[0], conf.arrive_add[1] + 1);
								info.Append(kv.Key, point, 100, 0);
								root.DoCooperaArrive(kv.Key);
							}
						}
						else
						{
							dic[kv.Key] = kv.Value - 1;
						}
					}
					invt.Reset(dic);
					// Once the last pending invitation has arrived, a fresh cooldown is rolled
					// before automatic invitations can resume.
					if(dic.Count == 0)
					{
						this.cd.Value = CommonTool.Random(conf.invite_cd[0], conf.invite_cd[1] + 1);
					}
				}
				else
				{
					if(this.cd.Value > 0) this.cd.Value--;
					// Automatic invitations need auto switched on and an expired cooldown, and are
					// only considered while nothing is pending.
					if(this.auto.Value > 0 && this.cd.Value <= 0)
					{
						int id = RandInvite(conf);
						if(id > 0)
						{
							int day = CommonTool.Random(conf.invite_day[0], conf.invite_day[1] + 1);
							invt.Update(id, day);
							string desc = string.Format(LanguageTool.Get(conf.invite_desc), mgr.CooperaItem1s[id].name, day);
							root.DoSchoolPrompt(desc);
						}
						else
						{
							// With no partner left to invite, the cooldown restarts instead of
							// retrying the next day.
							this.cd.Value = CommonTool.Random(conf.invite_cd[0], conf.invite_cd[1] + 1);
						}
					}
				}
			}
		}

		protected override void YearHandle()
		{
			// Clearing act each year makes every unlocked partner invitable again.
			act.Clear();
		}
		
		// 随机邀请
		private int RandInvite(CooperaKind conf)
		{
			List<int> list = new List<int>();
			foreach(KeyValuePair<int, int> kv in info.Datas)
			{
				// Candidates are unlocked partners not yet invited this year; the chosen one is
				// marked in act, so it cannot be picked twice in a year.
				if(!act.Datas.Contains(kv.Key))
				{
					list.Add(kv.Key);
				}
			}
			
			if(list.Count == 0) return -1;
			
			int id = list[CommonTool.Random(0, list.Count)];
			act.Append(id);
			return id;
		}
		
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
