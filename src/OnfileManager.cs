/*
 * Reads save-slot details from PlayerPrefs through one lazily created instance, using keys made of
 * the slot number and a suffix such as "_keys", "_attr" or "_time".
 */
using System;
using System.Collections;
using UnityEngine;
using SchoolMaster.Data;

public class OnfileManager {
    private static OnfileManager _instance;
    public static OnfileManager Instance {
        get {
            if (null == _instance) {
                _instance = new OnfileManager();
            }
            return _instance;
        }
    }

    private OnfileManager() {}

    public bool CheckData(int index) {
        // A slot counts as saved when its "_keys" entry exists, whatever that entry holds.
        return PlayerPrefs.HasKey(index + "_keys");
    }

    public string GetName(int index) {
        string str = PlayerPrefs.GetString(index + "_attr", string.Empty);

        // Missing or malformed attribute JSON falls into the catch, so the name comes back empty
        // instead of throwing.
        try {
            string key = "name";
            Hashtable tab = MiniJson.jsonDecode(str) as Hashtable;
            if (!tab.ContainsKey(key)) {
                return string.Empty;
            }
            return tab[key].ToString();
        } catch (Exception) {
            return string.Empty;
        }
    }

    public int GetTime(int index) {
        // An unsaved slot reads as time 0.
        return PlayerPrefs.GetInt(index + "_time", 0);
    }
}
