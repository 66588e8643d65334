/*
 * Keeps a singleton that, on first run, saves the ProjIcon sprite's texture as icon.png under the
 * default storage path; IconPath returns that path only while the file exists, otherwise an empty
 * string.
 */
using UnityEngine;
using System.IO;

public class ProjControl : MonoBehaviour
{
    public static ProjControl Instance;

    public Sprite ProjIcon;

    private string _icon_path;
    public string IconPath
    {
        get
        {
            if (!File.Exists(_icon_path))
            {
                return string.Empty;
            }
            return _icon_path;
        }
    }

    void Awake()
    {
        Instance = this;
        _icon_path = StorageTool.DefaultPath() + "icon.png";
    }

    void Start()
    {
        if (!File.Exists(_icon_path))
        {
            StorageTool.SavePngCopy(_icon_path , ProjIcon.texture);
        }
    }
}
