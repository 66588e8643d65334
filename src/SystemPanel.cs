/*
 * Drives a two-tab panel. InitUI fills the contact labels from values supplied by the server
 * singleton and opens the first tab. The copy methods put the raw stored values on the clipboard.
 * RankClick switches to the second tab and fills it from a JSON reply fetched asynchronously. The
 * tab methods show one page at a time and disable the button of the page that is showing.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using SchoolMaster.Base;
using SchoolMaster.Conf;
using UnityEngine.SceneManagement;
using SchoolMaster.Data;

public class SystemPanel : FormControl
{
    public Text dicVersionT;
    public Text newVersionT;
    public Text qqT;
    public Text wxT;
    public Text dyT;
    /// <summary>
    /// gdPanel and phPanel are shown one at a time; phParent holds the pre-built rank rows that
    /// RankClick fills in order.
    /// </summary>
    public Transform gdPanel;
    public Transform phPanel;
    public Transform phParent;

    /// <summary>
    /// Kept apart from the labels so the copy buttons copy only the value, without the localized
    /// prefix.
    /// </summary>
    private string qqValue, wxValue, dyValue;

    public void InitUI()
    {
        qqValue = ServerSDK.CallServer.Instance.QqGroup;
        dyValue = ServerSDK.CallServer.Instance.DyNumber;
        wxValue = ServerSDK.CallServer.Instance.WxPublic;

        qqT.text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("contactDesc1")) + qqValue;
        wxT.text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("contactDesc2")) + wxValue;
        dyT.text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("contactDesc3")) + dyValue;
        // Opening on the first tab also sets the tab buttons' interactable state.
        GDClick();
    }

    public void CopyQQ()
    {
        CopyControy.OnClickCopyText(qqValue);
        PanelAnima.nInstace.ShowText1(LanguageTool.Get(ConfManager.Instance.GetShowDesc("CopyDesc")));
    }
    public void CopyWX()
    {
        CopyControy.OnClickCopyText(wxValue);
        PanelAnima.nInstace.ShowText1(LanguageTool.Get(ConfManager.Instance.GetShowDesc("CopyDesc")));
    }
    public void CopyDY()
    {
        CopyControy.OnClickCopyText(dyValue);
        PanelAnima.nInstace.ShowText1(LanguageTool.Get(ConfManager.Instance.GetShowDesc("CopyDesc")));
    }

    
    public void UpdateClick()
    {
        ServerSDK.CallServer.Instance.ShowVersion();
    }

    public void GDClick()
    {
        gdPanel.gameObject.SetActive(true);
        phPanel.gameObject.SetActive(false);

        // The active tab's button is disabled so it can't be pressed again; the names passed to
        // Find must match child objects, or Find returns null.
        transform.Find("phsBtn").GetComponent<Button>().interactable = true;
        transform.Find("gdBtn").GetComponent<Button>().interactable = false;
    }

    public void RankClick()
    {
        gdPanel.gameObject.SetActive(false);
        phPanel.gameObject.SetActive(true);

        transform.Find("phsBtn").GetComponent<Button>().interactable = false;
        transform.Find("gdBtn").GetComponent<Button>().interactable = true;

        // The callback runs later, after the tab has already switched; a failed request shows a
        // tip and leaves the rows as they were.
        NetworkTool.AsyncGet(this, StageManager.Instance.SaveUrl(0),
            (isTrue, data) =>
            {
                if (!isTrue)
                {
                    PanelAnima.nInstace.ShowText1(LanguageTool.Get(ConfManager.Instance.GetShowDesc("TipsDesc16")));
                    return;
                }
                Hashtable table = MiniJson.jsonDecode(data) as Hashtable;
                // The reply needs "rank" for the player's own position and "ranks" for the list of
                // entries.
                string dicScore = table["rank"].ToString();
                ArrayList dicData = table["ranks"] as ArrayList;
                phPanel.Find("Text").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("rankDesc")) + dicScore;
                // At most phParent.childCount entries are shown, so with 10 rows and 15 entries,
                // entries 11 to 15 are skipped. Only rows that get data are activated here.
                for (int i = 0; i < dicData.Count; i++)
                {
                    if (i >= phParent.childCount)
                        break;

                    Hashtable itemTable = dicData[i] as Hashtable;
                    Transform nItem = phParent.GetChild(i);
                    nItem.gameObject.SetActive(true);
                    nItem.Find("nameT").GetComponent<Text>().text = itemTable["name"].ToString() + LanguageTool.Get(ConfManager.Instance.GetShowDesc("SchoolDesc"));
                    nItem.Find("rankT").GetComponent<Text>().text = (i + 1).ToString();
                    int nHour;
                    int nMin;
                    int nSce;
                    // The stored time is one integer, split into hours, minutes and seconds for
                    // the TimeDesc format.
                    CommonTool.IntToTime(int.Parse(itemTable["time"].ToString()), out nHour, out nMin, out nSce);
                    nItem.Find("timeT").GetComponent<Text>().text = string.Format(LanguageTool.Get(ConfManager.Instance.GetShowDesc("TimeDesc")), nHour, nMin, nSce);
                    nItem.Find("scoreT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("scoreDesc")) + itemTable["score"].ToString();
                    int level = int.Parse(itemTable["level"].ToString());
                    // The level from the reply is used as a key into SchoolLevels.
                    nItem.Find("levelT").GetComponent<Text>().text = ConfManager.Instance.SchoolLevels[level].name;
                }
            });
    }

    public void RecommendClick()
    {
        ServerSDK.CallServer.Instance.ShowGameList();
    }

    public void ReturnClick()
    {
        SceneManager.LoadScene("main");
    }

    public void ForumClick()
    {
        PanelAnima.nInstace.ShowText1("暂未开放!");
    }
}
