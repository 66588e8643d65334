using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// 数据编码: turns the typed collections of the save into Hashtable/ArrayList for MiniJson, and
/// back into the collection given. Dictionary keys become strings, as JSON object keys are.
/// </summary>
public static class DataCodeTool
{
    public static Hashtable Encode(Dictionary<int, int> datas)
    {
        var table = new Hashtable();
        foreach (var kv in datas) { table[kv.Key.ToString(CultureInfo.InvariantCulture)] = kv.Value; }
        return table;
    }

    public static Hashtable Encode(Dictionary<int, float> datas)
    {
        var table = new Hashtable();
        foreach (var kv in datas) { table[kv.Key.ToString(CultureInfo.InvariantCulture)] = kv.Value; }
        return table;
    }

    public static ArrayList Encode(HashSet<int> datas)
    {
        return new ArrayList(new List<int>(datas));
    }

    public static ArrayList Encode(HashSet<string> datas)
    {
        return new ArrayList(new List<string>(datas));
    }

    public static void Decode(Hashtable table, Dictionary<int, int> datas)
    {
        if (table == null) { return; }
        foreach (DictionaryEntry kv in table)
        {
            datas[Convert.ToInt32(kv.Key, CultureInfo.InvariantCulture)] = Convert.ToInt32(kv.Value, CultureInfo.InvariantCulture);
        }
    }

    public static void Decode(ArrayList list, HashSet<int> datas)
    {
        if (list == null) { return; }
        foreach (var one in list) { datas.Add(Convert.ToInt32(one, CultureInfo.InvariantCulture)); }
    }

    public static void Decode(ArrayList list, HashSet<string> datas)
    {
        if (list == null) { return; }
        foreach (var one in list) { if (one != null) { datas.Add(one.ToString()); } }
    }
}
