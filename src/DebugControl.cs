/*
 * Debug switch with an on-screen log. The flag is read once from PlayerPrefs key "DebugFlag" in
 * Awake; Open, Close and Change change it in memory only, each calling Setup to show or hide
 * PrintPanel. Print and Send do nothing while the flag is off and return the instance so calls can
 * be chained.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class DebugControl : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so the most recently awakened instance wins.
    /// </summary>
    public static DebugControl Instance;

    public Text PrintText;

    public GameObject PrintPanel;

    private int _debug_flag;

    private void Awake()
    {
        Instance = this;

        this._debug_flag = PlayerPrefs.GetInt("DebugFlag", 0);

        this.Setup();
    }

    public bool IsOpen()
    {
        return (this._debug_flag != 0);
    }

    public void Open()
    {
        this._debug_flag = 1;

        this.Setup();
    }

    public void Close()
    {
        this._debug_flag = 0;

        this.Setup();
    }

    public void Change()
    {
        if(this._debug_flag == 0)
        {
            this._debug_flag = 1;
        }
        else
        {
            this._debug_flag = 0;
        }

        this.Setup();
    }
    
    public DebugControl Print(object msg)
    {
        if(false == this.IsOpen())
        {
            return this;
        }
    
        if(null != this.PrintText)
        {
            // Messages are appended with no separator; callers supply their own line breaks.
            this.PrintText.text += msg.ToString();
        }
    
        return this;
    }

    public DebugControl Send(string info)
    {
        if(false == this.IsOpen())
        {
            return this;
        }

        // Sends the message plus the DeviceTool.UniqueCode() value as query parameters of a GET
        // request; the null callback means the reply is ignored.
        StringBuilder sb = new StringBuilder();

        sb.Append("http://game.example/debug.php");

        sb.Append("?plat_id=");

        sb.Append(1);

        sb.Append("&game_id=");

        sb.Append(10004);

        sb.Append("&debug_msg=");

        sb.Append(info);

        sb.Append("&user_key=");

        sb.Append(DeviceTool.UniqueCode());

        NetworkTool.AsyncGet(this, sb.ToString(), null);

        return this;
    }

    private void Setup()
    {
        if(null == this.PrintPanel)
        {
            return;
        }

        if(false == this.IsOpen())
        {
            this.PrintPanel.SetActive(false);
        }
        else
        {
            this.PrintPanel.SetActive(true);
        }
    }
}
