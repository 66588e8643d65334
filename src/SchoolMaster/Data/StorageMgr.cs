/*
 * Wraps Unity PlayerPrefs for one save slot. Init(index, create) sets the prefix "index_" so every
 * entry is stored as prefix plus key, and it either wipes the slot's old entries or loads the list
 * of names already written. Each Save* call writes the prefixed entry, flushes PlayerPrefs and
 * records the prefixed name in keys; that name list is itself stored as JSON under the prefixed
 * "keys" entry. Longs and tables travel as strings, with the tables encoded by MiniJson. With
 * create set, new names are only gathered in memory until SaveKeys is called.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SchoolMaster.Base;

namespace SchoolMaster.Data
{
    /// <summary>
    /// 存储管理器
    /// </summary>
    public class StorageMgr
    {
        private int index;                          /// 索引
        private string head;                        /// 前缀
        private HashSet<string> keys;               /// 关键字集合

        /// 获取索引
        public int Index { get { return index; } }

        /// <summary>
        /// 构造方法
        /// </summary>
        public StorageMgr()
        {
            index = 0;
            head = string.Empty;
            keys = new HashSet<string>();
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public void Init(int index, bool create)
        {
            // Clears the names from any earlier slot before switching prefix. With create, the
            // previous entries for this index are deleted and the name set starts empty; otherwise
            // the set is refilled from storage.
            keys.Clear();
            this.index = index;
            head = index + "_";
            if (create) { DelDatas(); return; }
            LoadKeys();
        }

        /// <summary>
        /// 删除数据
        /// </summary>
        public void Delete(string key)
        {
            PlayerPrefs.DeleteKey(head + key);
            PlayerPrefs.Save();
        }

        /// <summary>
        /// 是否包含关键字
        /// </summary>
        public bool Contain(string key)
        {
            foreach (var item in keys)
            {
                // Prefix match on prefixed names, so "colg1" is found by its parts ("1_colg1_attr")
                // and a manager by its children, while "attr" does not match "1_colg1_attr".
                if (item.StartsWith(head + key)) { return true; }
            }
            return false;
        }

        /// <summary>
        /// 取得数据
        /// </summary>
        public int LoadInt(string key)
        {
            return PlayerPrefs.GetInt(head + key, 0);
        }

        /// <summary>
        /// 获取数据
        /// </summary>
        public long LoadLong(string key)
        {
            // PlayerPrefs has no long type, so longs are kept as strings; an absent or unparsable
            // entry gives 0.
            long ret = 0;
            if (long.TryParse(LoadString(key), out ret))
            {
                return ret;
            }
            return 0;
        }

        /// <summary>
        /// 获取数据
        /// </summary>
        public float LoadFloat(string key)
        {
            return PlayerPrefs.GetFloat(head + key, 0f);
        }

        /// <summary>
        /// 获取数据
        /// </summary>
        public string LoadString(string key)
        {
            return PlayerPrefs.GetString(head + key, string.Empty);
        }

        /// <summary>
        /// 加载数据
        /// </summary>
        public Hashtable LoadTable(string key)
        {
            string content = LoadString(key);
            // An empty or malformed string, any exception while decoding, or a result that is not
            // a Hashtable all yield null.
            try
            {
                return MiniJson.jsonDecode(content) as Hashtable;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// 加载数组
        /// </summary>
        public ArrayList LoadArray(string key)
        {
            string content = LoadString(key);
            try
            {
                return MiniJson.jsonDecode(content) as ArrayList;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// 保存数据
        /// </summary>
        public void SaveInt(string key, int value, bool create = false)
        {
            // The prefixed name, not the bare key, goes to SaveKey, so the stored name list holds
            // full PlayerPrefs keys.
            key = head + key;
            PlayerPrefs.SetInt(key, value);
            PlayerPrefs.Save();
            SaveKey(key, create);
        }

        /// <summary>
        /// 保存数据
        /// </summary>
        public void SaveLong(string key, long value, bool create = false)
        {
            SaveString(key, value.ToString(), create);
        }

        /// <summary>
        /// 保存数据
        /// </summary>
        public void SaveFloat(string key, float value, bool create = false)
        {
            key = head + key;
            PlayerPrefs.SetFloat(key, value);
            PlayerPrefs.Save();
            SaveKey(key, create);
        }

        /// <summary>
        /// 保存数据
        /// </summary>
        public void SaveString(string key, string value, bool create = false)
        {
            key = head + key;
            PlayerPrefs.SetString(key, value);
            PlayerPrefs.Save();
            SaveKey(key, create);
        }

        /// <summary>
        /// 保存数据
        /// </summary>
        public void SaveTable(string key, Hashtable value, bool create = false)
        {
            // A null table is skipped without writing anything or recording a name.
            if (value == null) { return; }
            SaveString(key, MiniJson.jsonEncode(value), create);
        }

        /// <summary>
        /// 保存数组
        /// </summary>
        public void SaveArray(string key, ArrayList value, bool create = false)
        {
            if (value == null) { return; }
            SaveString(key, MiniJson.jsonEncode(value), create);
        }

        /// <summary>
        /// 保存关键字
        /// </summary>
        public void SaveKeys()
        {
            // The set is encoded with DataCodeTool and then MiniJson, the pair that LoadKeys
            // reverses through LoadArray and DataCodeTool.Decode.
            PlayerPrefs.SetString(head + "keys", MiniJson.jsonEncode(DataCodeTool.Encode(keys)));
            PlayerPrefs.Save();
        }

        //////////////////
        /// 内部方法

        /// <summary>
        /// 保存关键字
        /// </summary>
        private void SaveKey(string key, bool create = false)
        {
            // A name that is already known causes no write. For a new name the full list is
            // rewritten each time unless create is set, so with create several new names can be
            // collected and written by one later SaveKeys call.
            if (keys.Contains(key)) { return; }
            keys.Add(key);
            if (!create) { SaveKeys(); }
        }

        /// <summary>
        /// 加载关键字
        /// </summary>
        private void LoadKeys()
        {
            string key = "keys";
            var list = LoadArray(key);
            if (list == null) { return; }
            DataCodeTool.Decode(list, keys);
        }

        /// <summary>
        /// 删除数据
        /// </summary>
        private void DelDatas()
        {
            string key = "keys";
            var list = LoadArray(key);
            if (list == null) { return; }
            // Stored names already carry the prefix, so they are deleted as they are; the name
            // list entry goes last through Delete, which adds the prefix.
            foreach (var item in list)
            {
                PlayerPrefs.DeleteKey(item.ToString());
            }
            Delete(key);
        }
    }
}
