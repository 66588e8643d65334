/*
 * Keeps a lazily created singleton set of blocked words and checks text against it. AsyncLoad
 * fills the set from an encrypted cache file, or from the bundled word resource when there is no
 * cache file. It then downloads the list from a URL unless the cache is newer than the given
 * number of days. Downloaded words are added to the set and written back to the cache, and the end
 * callback runs at most once per load.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using UnityEngine.Events;
using UnityEngine.UI;

/// 自定义屏蔽词
public class WordManager
{
    private static WordManager _instance;
    public static WordManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new WordManager();
            }
            return _instance;
        }
    }

    private UnityAction _end_call;
    private int _upd_day;
    private string _upd_url;
    private string _save_key;
    private string _file_path;

    private HashSet<string> _word_set;
    private WordManager()
    {
        _word_set = new HashSet<string>();
        _file_path = StorageTool.DefaultPath() + "Word.txt";
    }

    public bool CheckWord(string info , out string word)
    {
        word = string.Empty;

        foreach (string item in _word_set)
        {
            // Matches by substring in HashSet order, so when several words hit, which one is
            // returned is not fixed; an empty set always gives false.
            if (info.Contains(item))
            {
                word = item;
                return true;
            }
        }

        return false;
    }

    public void AsyncLoad(MonoBehaviour mb , string url , int day , string key , UnityAction end)
    {
        _upd_day = day;
        _upd_url = url;
        _save_key = key;
        _end_call = end;

        if (File.Exists(_file_path))
        {
            StreamReader sr = File.OpenText(_file_path);
            string text = sr.ReadToEnd();
            sr.Close();

            // ParseText returns false only for a readable cache younger than _upd_day days; that
            // skips the download and ends the load here.
            if (!ParseText(text))
            {
                DoEndCall();
                return;
            }
        }
        else
        {
            TextAsset ta = Resources.Load<TextAsset>("word");
            if (null != ta && !ParseText(ta.text))
            {
                DoEndCall();
                return;
            }
        }

        // Words parsed above stay in the set, and Callback ends the load even when the download
        // fails.
        NetworkTool.AsyncGet(mb , _upd_url , Callback);
    }

    private void DoEndCall()
    {
        if (_end_call != null)
        {
            _end_call();
            _end_call = null;
        }
    }

    private void Callback(bool flag , string data)
    {
        if (flag)
        {
            ParseData(data);
        }

        DoEndCall();
    }

    // 解析本地数据
    private bool ParseText(string text)
    {
        // Expects a date and the encrypted text separated by one space; any other shape, or an
        // exception, returns true and so asks for a download. For example, with _upd_day 7 and a
        // cache written 3 days ago, 3 >= 7 is false, so no download happens.
        try
        {
            string[] arr = text.Split(' ');
            if (arr.Length != 2)
            {
                return true;
            }
            DateTime dt;
            if (!DateTime.TryParse(arr[0] , out dt))
            {
                return true;
            }
            byte[] bs = Convert.FromBase64String(SecretTool.RijndaelDecrypt(arr[1] , _save_key));
            foreach (string item in Encoding.UTF8.GetString(bs).Split('|'))
            {
                if (item != string.Empty)
                {
                    _word_set.Add(item);
                }
            }
            return (DateTime.Now - dt).TotalDays >= _upd_day;
        }
        catch (Exception e)
        {
            Debug.LogError(e.StackTrace);
            return true;
        }
    }

    // 解析网络数据
    private bool ParseData(string data)
    {
        try
        {
            // Cuts out the text between data":" and the first "}. In {"data":"abcd"}, st is 2 and
            // becomes 9 after adding the 7-character marker, ed is 13, so msg is abcd.
            int st = data.IndexOf("data\":\"");
            int ed = data.IndexOf("\"}");
            if (st < 0 || ed < 0 || st >= ed)
            {
                return false;
            }

            st += 7;
            string msg = data.Substring(st , ed - st);
            // Undoes the JSON escaped slash before the Base64 decode.
            msg = msg.Replace("\\/" , "/");
            byte[] bs = Convert.FromBase64String(msg);

            foreach (string item in Encoding.UTF8.GetString(bs).Split('|'))
            {
                if (item != string.Empty)
                {
                    _word_set.Add(item);
                }
            }

            // The cache holds today's short date, one space and the encrypted Base64 text, which
            // is the format ParseText reads back.
            StreamWriter sw = File.CreateText(_file_path);
            sw.Write(DateTime.Now.ToShortDateString());
            sw.Write(" ");
            sw.Write(SecretTool.RijndaelEncrypt(msg , _save_key));
            sw.Flush();
            sw.Close();
            sw.Dispose();
            return true;
        }
        catch (Exception e)
        {
            Debug.LogError(e.StackTrace);
            return false;
        }
    }
}
