/*
 * Sets up the start screen: it hides the active forms under ShowPanel, fills in the localized
 * start and health texts, and opens the save-file panel right away.
 */
using SchoolMaster.Conf;
using UnityEngine;
using UnityEngine.UI;

public class StartManager : MonoBehaviour
{
    public static StartManager Instance;

    public Text StartText;
    public Text HealthText;
    public OnfileControl OnfileControl;
    
    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// The order is hide, fill texts, then open the file panel, so the panel opens on a cleared
    /// screen.
    /// </summary>
    public void Init()
    {
        ResetPanel();

        Refresh();

        OnStartClick();
    }

    public void OnStartClick()
    {
        OnfileControl.Open(null, null);
    }

    public void OnDebugClick()
    {
        DebugControl.Instance.Change();
    }

    private void Refresh()
    {
        ConfManager conf = ConfManager.Instance;

        StartText.text = LanguageTool.Get(conf.GetShowDesc("StartDesc"));
        HealthText.text = LanguageTool.Get(conf.GetShowDesc("HealthNotice"));
    }

    /// <summary>
    /// Needs a child named ShowPanel. GetComponentsInChildren with false returns only active forms,
    /// so inactive ones are not touched.
    /// </summary>
    private void ResetPanel()
    {
        Transform trans = transform.Find("ShowPanel");
        GameObject obj = trans.gameObject;
        FormControl[] comps = obj.GetComponentsInChildren<FormControl>(false);
        
        foreach (FormControl comp in comps)
        {
            comp.Hide();
        }
    }

}
