/*
 * Keeps the current display language in PlayerPrefs under the key "Language". Init restores a
 * saved choice and Set replaces and saves it. Get maps a key to its text in that language.
 */
using UnityEngine;
using SchoolMaster.Conf;

public class LanguageTool
{
    static string _save = "Language";
    static LanguageKind _kind = LanguageKind.SChinese;

    public static void Init()
    {
        if ( PlayerPrefs.HasKey(_save) )
        {
            _kind = (LanguageKind)PlayerPrefs.GetInt(_save);
        }
    }

    public static void Set( LanguageKind kind )
    {
        _kind = kind;
        PlayerPrefs.SetInt(_save, (int)kind);
        PlayerPrefs.Save();
    }

    public static string Get( string info )
    {
        ConfManager confMgr = ConfManager.Instance;
        // Unknown keys come back unchanged, so plain text can be passed through Get.
        if ( !confMgr.LangInfos.ContainsKey(info) )
        {
            return info;
        }

        switch ( _kind )
        {
            case LanguageKind.SChinese:
                return confMgr.LangInfos[info].schinese;
            case LanguageKind.TChinese:
                return confMgr.LangInfos[info].tchinese;
            default:
                return info;
        }
    }
}
