/*
 * Shows modal tip panels through the static nInstace set in Awake. One panel has a single button
 * and only shows text; the other has a yes button that calls a given callback with given data.
 * Requests for the two-button panel made while it is active are queued in nTips.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TipsPanel : MonoBehaviour
{
    public static TipsPanel nInstace;
    public GameObject onePanel;
    public GameObject twoPanel;

    private void Awake()
    {
        nInstace = this;
    }

    public List<TipClass> nTips = new List<TipClass>();

    public void ShowOnePanel(string nTitle, string nBody)
    {
        onePanel.transform.Find("Title").GetComponent<Text>().text = nTitle;
        onePanel.transform.Find("Scroll/Viewport/Body").GetComponent<Text>().text = nBody;

        UIAnima.ShowPanelAnima(onePanel.transform);
    }

    public void CloseOnePanel()
    {
        UIAnima.HidPanelAnima(onePanel.transform);
    }

    public void ShowTwoPanel(string nTitle, string nBody,itemBtn.ClickEvents backEvent=null,object nData=null)
    {
        // activeSelf stays true while the hide animation runs, because UIAnima deactivates the
        // panel only when the animation finishes, so requests made then are queued too.
        if (twoPanel.activeSelf)
        {
            TipClass data = new TipClass();
            data.title = nTitle;
            data.body = nBody;
            data.backEvent = backEvent;
            data.nData = nData;
            nTips.Add(data);
            return;
        }
        twoPanel.transform.Find("Title").GetComponent<Text>().text = nTitle;
        twoPanel.transform.Find("Body").GetComponent<Text>().text = nBody;
        twoPanel.transform.Find("YesBtn").GetComponent<itemBtn>().InitBtn(backEvent,nData);
        UIAnima.ShowPanelAnima(twoPanel.transform);
    }

    public void CloseTwoPanel()
    {
        UIAnima.HidPanelAnima(twoPanel.transform);
    }

    /// <summary>
    /// Shows the oldest queued request. If the panel is still active, ShowTwoPanel queues that
    /// request again at the end before the head is removed.
    /// </summary>
    public void CallShowTips()
    {
        if(nTips.Count>0)
        {
            TipClass data = nTips[0];
            ShowTwoPanel(data.title, data.body, data.backEvent, data.nData);
            nTips.RemoveAt(0);
        }
    }
}
public class TipClass
{
    public string title = "";
    public string body = "";
    public itemBtn.ClickEvents backEvent;
    public object nData;
}
