/*
 * Keeps an int-to-int table in memory and mirrors it to the school's StorageMgr under one key.
 * Every method that changes the table re-encodes the whole dictionary through DataCodeTool and
 * saves it at once. The override Init() fills the table from the stored Hashtable. Init(dict)
 * merges the given values and saves with the create flag on, while the other changes save with it
 * off. Lookups of absent ids give 0 instead of throwing.
 */
using System.Collections.Generic;
using SchoolMaster.Base;

namespace SchoolMaster.Data
{
    /// <summary>
    /// 存储字典类
    /// </summary>
	public class StorageDict : ElementData<SchoolData>
	{
        protected string key;                /// 关键字
        protected Dictionary<int, int> datas;          /// 数据集合
        
        //数据获取接口一
        public Dictionary<int, int> Datas { get { return datas; } }

        public StorageDict(SchoolData school, string key) : base(school)
		{
            this.key = key;
			datas = new Dictionary<int, int>();
		}

        /// <summary>
        /// Missing ids read as 0, so callers cannot tell an absent entry from a stored zero.
        /// </summary>
        public int Value(int id)
        {
            if (!datas.ContainsKey(id)) { return 0; }
            return datas[id];
        }

        /// <summary>
        /// 更新数据
        /// </summary>
		public void Update(int id, int value)
		{
			datas[id] = value;
			Save(false);
		}

		/// <summary>
		/// 获取数据
		/// </summary>
		public int Get(int id)
		{
			if (datas.ContainsKey(id))
			{
				return datas[id];
			}
			return 0;
		}

		/// <summary>
		/// 追加数据
		/// </summary>
		public void Append(int id, int value)
		{
			if (!datas.ContainsKey(id))
			{
				datas[id] = value;
			}
			else
			{
				datas[id] += value;
			}
			Save(false);
		}

        /// <summary>
        /// 追加数据(限制上限和下限)
        /// </summary>
        public void Append(int id, int value, int up_limit, int dw_limit = 0)
        {
            // Adds to the current value, or starts from value, then clamps; the lower bound is
            // applied last, so it wins when up_limit is below dw_limit. Example: stored 8, value 5
            // and up_limit 10 give 13, which is clamped to 10.
            if (!datas.ContainsKey(id))
            {
                datas[id] = value;
            }
            else
            {
                datas[id] += value;
            }
            if (datas[id] > up_limit)
            {
                datas[id] = up_limit;
            }
            if (datas[id] < dw_limit)
            {
                datas[id] = dw_limit;
            }
            Save(false);
        }

		/// <summary>
		/// 移除数据
		/// </summary>
		public void Remove(int id)
		{
			if (!datas.ContainsKey(id)) { return; }
			datas.Remove(id);
			Save(false);
		}

		/// <summary>
		/// 重置
		/// </summary>
		public void Reset(Dictionary<int, int> dict)
		{
			// Replaces the contents rather than merging them; dict must not be null, since the
			// loop enumerates it.
			datas.Clear();
            foreach (var item in dict)
            {
                datas[item.Key] = item.Value;
            }
			Save(false);
		}
		
		/// <summary>
		/// 清理
		/// </summary>
		public void Clear()
		{
			datas.Clear();
			Save(false);
		}

		/// <summary>
		/// 初始化
		/// </summary>
		public void Init(Dictionary<int, int> dict)
		{
			if(dict == null){ return; }
			foreach(var item in dict)
			{
				datas[item.Key] = item.Value;
			}
			Save(true);
		}

		////////////////////////
		/// 基类继承方法

		/// <summary>
		/// 初始化
		/// </summary>
		public override void Init() 
		{
            DataCodeTool.Decode(root.StorageMgr.LoadTable(key), datas);
        }

        /// <summary>
        /// 重置
        /// </summary>
        public override void Reset() 
		{
			datas.Clear();
		}

		/// <summary>
		/// 保存
		/// </summary>
		protected virtual void Save(bool create)
		{
            root.StorageMgr.SaveTable(key, DataCodeTool.Encode(datas), create);
		}
	}
}
