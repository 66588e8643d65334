/*
 * Base for managers that hold id-keyed data objects in memory on top of StorageData. GetData
 * returns default(T) when an id is absent. Remove and Reset only change the in-memory dictionary
 * and write nothing.
 */
using System.Collections.Generic;

namespace SchoolMaster.Data
{
    /// <summary>
    /// 存储管理器
    /// </summary>
    public abstract class StorageMgr<T> : StorageData where T : Base.NotifyData
    {
        protected Dictionary<int, T> datas;          /// 数据集合

        /// 获取数据集合
        public Dictionary<int, T> Datas { get { return datas; } }

        public StorageMgr(SchoolData school, string key) : base(school, key)
        {
            datas = new Dictionary<int, T>();
        }

        /// <summary>
        /// 获取数据
        /// </summary>
        public virtual T GetData(int id)
        {
            if (!datas.ContainsKey(id)) { return default(T); }
            return datas[id];
        }

        /// <summary>
        /// 移除
        /// </summary>
        public virtual void Remove(int id)
        {
            // Removing an absent id is a no-op.
            datas.Remove(id);
        }

        /////////////////
        /// 父类继承方法

        /// <summary>
        /// 重置
        /// </summary>
        public override void Reset()
        {
            datas.Clear();
        }
    }
}
