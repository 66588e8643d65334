/*
 * Stores one encrypted string under a key, in PlayerPrefs and, when the file flag is set, also in
 * a text file named after the key under StorageTool's default path. Load prefers the PlayerPrefs
 * copy and falls back to the file before decrypting; Save encrypts and writes both copies; Check
 * and Delete look at or clear both places.
 */
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class DataHandler
{
    string _data_key;

    string _data_path;

    bool _file_flag;

    protected string DataPath
    {
        get
        {
            return (_data_path + _data_key + ".txt");
        }
    }

    public DataHandler(string data_key, bool file_flag = true)
    {
        this._data_key = data_key;

        this._file_flag = file_flag;

        this._data_path = StorageTool.DefaultPath();
    }

    /// <summary>
    /// Changes key and file flag but keeps the directory chosen in the constructor.
    /// </summary>
    public void SetInfo(string data_key, bool file_flag = true)
    {
        this._data_key = data_key;

        this._file_flag = file_flag;
    }

    public bool Check()
    {
        bool flag = PlayerPrefs.HasKey(this._data_key);

        if(false == flag && this._file_flag)
        {
            flag = File.Exists(this.DataPath);
        }

        return flag;
    }

    public void Delete()
    {
        PlayerPrefs.DeleteKey(this._data_key);

        PlayerPrefs.Save();

        if(this._file_flag && File.Exists(this.DataPath))
        {
            File.Delete(this.DataPath);
        }
    }

    public string Load()
    {
        string data = null;

        if(PlayerPrefs.HasKey(this._data_key))
        {
            data = PlayerPrefs.GetString(this._data_key);
        }
        else if(this._file_flag && File.Exists(this.DataPath))
        {
            StreamReader reader = File.OpenText(this.DataPath);

            data = reader.ReadToEnd();

            reader.Close();
        }

        // With nothing stored in either place, null is returned without a decrypt attempt.
        if(null == data)
        {
            return null;
        }

        data = SecretTool.RijndaelDecrypt(data, ConfigDefine.PasswordKey);

        return data;
    }

    public void Save(string data)
    {
        data = SecretTool.RijndaelEncrypt(data, "YOUR_SECRET_KEY");

        PlayerPrefs.SetString(this._data_key, data);

        PlayerPrefs.Save();

        if(this._file_flag)
        {
            // CreateText replaces any existing file contents.
            StreamWriter writer = File.CreateText(this.DataPath);

            writer.Write(data);

            writer.Flush();

            writer.Close();

            writer.Dispose();
        }
    }
}
