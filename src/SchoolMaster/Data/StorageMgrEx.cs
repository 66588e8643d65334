/*
 * Manager whose items are each stored under their own entries. Removing an id first has the item
 * delete its stored data, then drops it from the dictionary; an unknown id does nothing. Its own
 * Init(Hashtable) reads nothing and Pack returns null.
 */
using System.Collections;
using System.Collections.Generic;

namespace SchoolMaster.Data
{
    /// <summary>
    /// 存储管理器
    /// </summary>
    public abstract class StorageMgrEx<T> : StorageMgr<T> where T : StorageData
    {
        public StorageMgrEx(SchoolData school, string key) : base(school, key) { }

        /// <summary>
        /// 移除
        /// </summary>
        public override void Remove(int id)
        {
            var item = GetData(id);
            if (item == null) { return; }
            item.Delete();
            datas.Remove(id);
        }

        /////////////////
        /// 父类继承方法

        /// <summary>
        /// 初始化
        /// </summary>
        protected override void Init(Hashtable table) { }
        
        /// <summary>
        /// 打包
        /// </summary>
        protected override Hashtable Pack() { return null; }
    }
}
