/*
 * Lists the activities the school can hold, each with an open and a close button. InitUI copies
 * the committed activity set into saveClick, and OpenClick and CloseClick change only that copy.
 * YesClick closes the panel and passes the copy to Activity.Reset, so toggles made before it are
 * not applied.
 */
using SchoolMaster.Conf;
using SchoolMaster.Data;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ActivityPanel : FormControl
{
    public Transform itemParent;
    /// <summary>
    /// Pending selection of activity IDs, edited by the buttons and committed only in YesClick.
    /// </summary>
    HashSet<int> saveClick = new HashSet<int>();

    public void InitUI()
    {
        ConfManager confMgr = ConfManager.Instance;
        Dictionary<int, ActivityItem> activityConf = confMgr.ActivityItems;
        int i = 0;
        GovernMgr governMgr = StageManager.Instance.School.GovernMgr;
        int year = governMgr.Root.TimeMgr.CurrentYear;
        int lv = StageManager.Instance.School.Attr.Level.Value;
        // A copy, so toggling does not touch governMgr data until YesClick.
        saveClick = new HashSet<int>(governMgr.Activity.Datas);
        // Activities that cannot be held are skipped and take no row. Rows beyond the count used
        // are hidden after the loop.
        foreach (KeyValuePair<int, ActivityItem> kv in activityConf)
        {
            ActivityItem a = kv.Value;
            if ( !governMgr.CanHold(a) )
            {
                continue;
            }
            Transform t = null;
            if (i < itemParent.childCount)
            {
                t = itemParent.GetChild(i);
            }
            else
            {
                t = GameObject.Instantiate(itemParent.GetChild(0).gameObject).transform;
                t.SetParent(itemParent);
                t.localScale = new Vector3(1f, 1f, 1f);
            }
            t.gameObject.SetActive(true);
            t.Find("nameT").GetComponent<Text>().text = a.name;
            // Cost is looked up first by the school's level and then by activity ID, so both must
            // exist in ActivityCosts.
            t.Find("coinT").GetComponent<Text>().text = LanguageTool.Get(confMgr.GetShowDesc("SpendDesc")) + DescribeTool.ValueAddUnit(confMgr.ActivityCosts[lv][a.id].cost);
            // The year shown is offset from the current year; for example, current year 5 with
            // add_year 1 shows year 6.
            t.Find("timeT").GetComponent<Text>().text = string.Format(LanguageTool.Get(confMgr.GetShowDesc("TimeDesc")), year + a.add_year, a.hold_month, a.hold_day);
            t.Find("descT").GetComponent<Text>().text = a.desc;

            // Committed and pending sets are equal here, so checking the committed data sets the
            // same initial button state.
            if ( governMgr.Activity.Datas.Contains(a.id) )
            {
                t.Find("Panel/openBtn").gameObject.SetActive(false);
                t.Find("Panel/closeBtn").gameObject.SetActive(true);
            }
            else
            {
                t.Find("Panel/openBtn").gameObject.SetActive(true);
                t.Find("Panel/closeBtn").gameObject.SetActive(false);
            }

            // Both buttons are rebound on every fill and carry the activity ID for the click
            // handlers.
            t.Find("Panel/openBtn").GetComponent<itemBtn>().InitBtn(OpenClick, a.id);
            t.Find("Panel/closeBtn").GetComponent<itemBtn>().InitBtn(CloseClick, a.id);
            i++;
        }
        for (int j = i; j < itemParent.childCount; j++)
        {
            itemParent.GetChild(j).gameObject.SetActive(false);
        }
    }

    public void OpenClick(itemBtn btn)
    {
        int id = (int)btn.nData;
        // The button's parent is the "Panel" node that holds both buttons, so the swap uses the
        // short paths.
        Transform t = btn.transform.parent;
        t.Find("openBtn").gameObject.SetActive(false);
        t.Find("closeBtn").gameObject.SetActive(true);
        saveClick.Add(id);
    }
    public void CloseClick(itemBtn btn)
    {
        int id = (int)btn.nData;
        Transform t = btn.transform.parent;
        t.Find("openBtn").gameObject.SetActive(true);
        t.Find("closeBtn").gameObject.SetActive(false);
        saveClick.Remove(id);
    }

    public void YesClick()
    {
        Close();
        // Commits the whole pending set in one call rather than adding and removing IDs one at a
        // time.
        StageManager.Instance.School.GovernMgr.Activity.Reset(saveClick);
    }
}
