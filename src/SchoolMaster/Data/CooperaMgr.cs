/*
 * Holds one CooperaData per configured cooperation kind, keyed by kind. It adds values across all
 * kinds or routes point gains to one kind. Load and Create both build every kind from config, so a
 * record exists for each configured kind after either path.
 */
using ConfManager = SchoolMaster.Conf.ConfManager;
using CooperaType = SchoolMaster.Conf.CooperaType;
using CooperaKind = SchoolMaster.Conf.CooperaKind;
using CooperaCalc1 = SchoolMaster.Conf.CooperaCalc1;
using CooperaCalc2 = SchoolMaster.Conf.CooperaCalc2;
using CooperaCalc3 = SchoolMaster.Conf.CooperaCalc3;

namespace SchoolMaster.Data
{
	// 合作存储管理器
	public class CooperaMgr : StorageMgrEx<CooperaData>
	{
		// 总分数
		public int Score
		{
			get
			{
				int result = 0;
				// Sum of the unlocked partners' scores across all kinds.
				foreach(CooperaData data in datas.Values)
				{
					result += data.Score;
				}
				return result;
			}
		}
		
		public CooperaMgr(SchoolData school, string root)
			: base(school, root)
		{
		}
		
		// 数量加成
		public float CountEffect(int kind)
		{
			ConfManager mgr = ConfManager.Instance;
			// The kind chooses the table, and the number of unlocked partners of that kind is
			// matched against its inclusive bands; the first match wins.
			int count = root.CooperaMgr.GetData(kind).Count;
			switch((CooperaType)kind)
			{
			case CooperaType.Highsch:
				foreach(CooperaCalc1 conf in mgr.CooperaCalc1s)
				{
					if(count >= conf.count_dw
					   && count <= conf.count_up)
					{
						return conf.level;
					}
				}
				// Highsch yields a level, or 0 when no band matches.
				return 0;
			case CooperaType.Univsch:
				foreach(CooperaCalc2 conf in mgr.CooperaCalc2s)
				{
					if(count >= conf.count_dw
					   && count <= conf.count_up)
					{
						return conf.ratio;
					}
				}
				// Univsch and Company yield a ratio, falling back to 1 when no band matches.
				return 1;
			case CooperaType.Company:
				foreach(CooperaCalc3 conf in mgr.CooperaCalc3s)
				{
					if(count >= conf.count_dw
					   && count <= conf.count_up)
					{
						return conf.ratio;
					}
				}
				return 1;
			}
			// Any other kind gives 0.
			return 0;
		}
		
		// 处理点数
		public void HandlePoint(int kind, int point)
		{
			// Zero or negative gains are ignored, and a kind for which GetData returns null is
			// skipped.
			if(point <= 0) return;
			
			CooperaData data = GetData(kind);
			if(data != null)
			{
				data.HandlePoint(point);
			}
		}
		
		protected override void Load() 
		{
			foreach(CooperaKind conf in ConfManager.Instance.CooperaKinds.Values)
			{
				CooperaData data = new CooperaData(root, key + conf.kind, conf.kind);
				datas[conf.kind] = data;
				data.Init();
			}
		}
		
		protected override void Create() 
		{
			foreach(CooperaKind conf in ConfManager.Instance.CooperaKinds.Values)
			{
				CooperaData data = new CooperaData(root, key + conf.kind, conf.kind);
				datas[conf.kind] = data;
				data.Init();
			}
		}
	}
}
