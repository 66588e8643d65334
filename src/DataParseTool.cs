using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace ConfigData { }

/// <summary>
/// 表格解析: reads table[key] and converts it. The out overloads give the default when the key is
/// absent, the ref overloads leave the value alone, and the fill overloads add to the collection
/// passed in. Cells may be JSON numbers or numeric strings; lists are JSON arrays and int-keyed
/// dictionaries JSON objects (what DataCodeTool.Encode writes).
/// </summary>
public static class DataParseTool
{
    static bool TryGet(Hashtable table, string key, out object value)
    {
        value = null;
        if (table == null || !table.ContainsKey(key)) { return false; }
        value = table[key];
        return value != null;
    }

    static int ToInt(object value)
    {
        if (value is string s) { return (int)double.Parse(s, CultureInfo.InvariantCulture); }
        return Convert.ToInt32(value, CultureInfo.InvariantCulture);
    }

    static long ToLong(object value)
    {
        if (value is string s) { return (long)double.Parse(s, CultureInfo.InvariantCulture); }
        return Convert.ToInt64(value, CultureInfo.InvariantCulture);
    }

    static float ToFloat(object value)
    {
        if (value is string s) { return float.Parse(s, CultureInfo.InvariantCulture); }
        return Convert.ToSingle(value, CultureInfo.InvariantCulture);
    }

    public static void Parse(Hashtable table, string key, out int value, int def)
    {
        object cell;
        value = TryGet(table, key, out cell) ? ToInt(cell) : def;
    }

    public static void Parse(Hashtable table, string key, out long value, long def)
    {
        object cell;
        value = TryGet(table, key, out cell) ? ToLong(cell) : def;
    }

    public static void Parse(Hashtable table, string key, out float value, float def)
    {
        object cell;
        value = TryGet(table, key, out cell) ? ToFloat(cell) : def;
    }

    public static void Parse(Hashtable table, string key, out string value, string def)
    {
        object cell;
        value = TryGet(table, key, out cell) ? Convert.ToString(cell, CultureInfo.InvariantCulture) : def;
    }

    public static void Parse(Hashtable table, string key, ref int value)
    {
        object cell;
        if (TryGet(table, key, out cell)) { value = ToInt(cell); }
    }

    public static void Parse(Hashtable table, string key, ref long value)
    {
        object cell;
        if (TryGet(table, key, out cell)) { value = ToLong(cell); }
    }

    public static void Parse(Hashtable table, string key, ref float value)
    {
        object cell;
        if (TryGet(table, key, out cell)) { value = ToFloat(cell); }
    }

    public static void Parse(Hashtable table, string key, ref string value)
    {
        object cell;
        if (TryGet(table, key, out cell)) { value = Convert.ToString(cell, CultureInfo.InvariantCulture); }
    }

    /// <summary>A JSON array cell; null when absent.</summary>
    public static void Parse(Hashtable table, string key, out ArrayList value)
    {
        object cell;
        value = TryGet(table, key, out cell) ? cell as ArrayList : null;
    }

    /// <summary>A JSON array of ints; empty when absent.</summary>
    public static void Parse(Hashtable table, string key, out List<int> value)
    {
        value = new List<int>();
        object cell;
        if (TryGet(table, key, out cell) && cell is ArrayList list)
        {
            foreach (var one in list) { value.Add(ToInt(one)); }
        }
    }

    public static void Parse(Hashtable table, string key, out HashSet<int> value)
    {
        List<int> list;
        Parse(table, key, out list);
        value = new HashSet<int>(list);
    }

    public static void Parse(Hashtable table, string key, out Dictionary<int, int> value)
    {
        value = new Dictionary<int, int>();
        Parse(table, key, value);
    }

    /// <summary>Adds the entries of a JSON object cell {"id": value} to the dictionary.</summary>
    public static void Parse(Hashtable table, string key, Dictionary<int, int> value)
    {
        object cell;
        if (TryGet(table, key, out cell) && cell is Hashtable hash)
        {
            foreach (DictionaryEntry kv in hash) { value[ToInt(kv.Key)] = ToInt(kv.Value); }
        }
    }

    public static void Parse(Hashtable table, string key, Dictionary<int, float> value)
    {
        object cell;
        if (TryGet(table, key, out cell) && cell is Hashtable hash)
        {
            foreach (DictionaryEntry kv in hash) { value[ToInt(kv.Key)] = ToFloat(kv.Value); }
        }
    }
}
