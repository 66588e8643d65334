/*
 * Lists the school's business plots and handles three actions: expanding with a new plot, closing
 * a shop and searching for a tenant. InitUI writes the summary figures and one row per plot. A
 * plot with a shop shows its name, popularity, profit and a close button. An empty plot shows its
 * search cost and a search button. Each action changes BusinessMgr and then calls InitUI again so
 * the rows match the new state. Buttons carry the plot's dictionary key in itemBtn.nData.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SchoolMaster.Data;
using SchoolMaster.Conf;

public class BusinessPanel : FormControl
{
    public Transform itemParent;
    void Awake()
    {
        // The help text is set once in Awake, not on each refresh.
        transform.Find("desc").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("BusinessHelpDesc"));
    }
    public void InitUI()
    {
        var bm = StageManager.Instance.School.BusinessMgr;
        var data = bm.Datas;
        transform.Find("UpkeepText").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("mMaintainDesc")) + DescribeTool.ValueAddUnit(bm.KeepCost());
        transform.Find("ProfitT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("ProfitDesc1")) + DescribeTool.ValueAddUnit(bm.GetProfit());
        transform.Find("bPriceT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("SpendDesc1")) + DescribeTool.ValueAddUnit(bm.ExpendCost());
        transform.Find("StoreT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("BusinessNumber")) + DescribeTool.ValueAddUnit(data.Count);
        int count = 0;
        foreach (var item in data)
        {
            Transform itemObj = null;
            // Existing rows are reused in order and missing ones are cloned from the first child,
            // which must exist.
            if (count < itemParent.childCount)
            {
                itemObj = itemParent.GetChild(count);
            }
            else
            {
                itemObj = GameObject.Instantiate(itemParent.GetChild(0).gameObject).transform;
                itemObj.SetParent(itemParent);
                itemObj.localScale = new Vector3(1, 1, 1);
            }
            itemObj.gameObject.SetActive(true);

            var dataBs = item.Value;
            if (dataBs.HasShop())
            {
                itemObj.Find("nameT").GetComponent<Text>().text = dataBs.ShopName();
                itemObj.Find("rqT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("MoodDesc")) + dataBs.Popular.Intv;
                itemObj.Find("syT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("ProfitDesc")) + dataBs.Profit;
                // Cleared because a reused row may still show the search cost from an earlier
                // empty-plot state. The empty-plot branch clears the shop fields for the same
                // reason.
                itemObj.Find("xhT").GetComponent<Text>().text = "";

                itemObj.Find("zzBtn").gameObject.SetActive(true);
                itemObj.Find("zsBtn").gameObject.SetActive(false);
                // The plot key is stored on the button so StopClick can look the plot up, and
                // StopClick casts it back to int.
                itemObj.Find("zzBtn").GetComponent<itemBtn>().InitBtn(StopClick, item.Key);
            }
            else
            {
                itemObj.Find("nameT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("TipsDesc13"));
                itemObj.Find("rqT").GetComponent<Text>().text = "";
                itemObj.Find("syT").GetComponent<Text>().text = "";
                itemObj.Find("xhT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("TipsDesc15")) + DescribeTool.ValueAddUnit(dataBs.FindCost());

                itemObj.Find("zzBtn").gameObject.SetActive(false);
                itemObj.Find("zsBtn").gameObject.SetActive(true);
                itemObj.Find("zsBtn").GetComponent<itemBtn>().InitBtn(FindClick, item.Key);
            }
            count++;
        }
    }

    /// <summary>
    /// The expansion goes through CanExpend first. Only the 正确 code leads to a confirmation showing
    /// the cost, and YesBuild does the work. Any other code is shown through ShowErorrCode.
    /// </summary>
    public void BuildBtn()
    {
        var code = StageManager.Instance.School.BusinessMgr.CanExpend();
        if (code == ConfigType.ErrorCode.正确)
        {
            long cost = StageManager.Instance.School.BusinessMgr.ExpendCost();
            string desc = string.Format(LanguageTool.Get(ConfManager.Instance.GetShowDesc("BuildDesc5")), DescribeTool.ValueAddUnit(cost));
            // No data is attached, so YesBuild ignores its argument.
            TipsPanel.nInstace.ShowTwoPanel(LanguageTool.Get(ConfManager.Instance.GetShowDesc("TipsDesc")), desc, YesBuild, null);
        }
        else
        {
            ConfigType.ShowErorrCode(code);
        }
    }

    public void YesBuild(itemBtn nData)
    {
        StageManager.Instance.School.BusinessMgr.DoExpend();
        InitUI();
    }
    public void StopClick(itemBtn nData)
    {
        int index = (int)nData.nData;
        // Closing happens at once, with no confirmation, by indexing Datas with the stored key.
        StageManager.Instance.School.BusinessMgr.Datas[index].DelShop();
        InitUI();
    }

    public void FindClick(itemBtn nData)
    {
        int index = (int)nData.nData;
        var data = StageManager.Instance.School.BusinessMgr.GetData(index);
        // The search is blocked unless CanFind returns 正确. Otherwise the enum name is shown as
        // text.
        var code = data.CanFind();
        if (code != ConfigType.ErrorCode.正确)
        {
            PanelAnima.nInstace.ShowText1(code.ToString());
            return;
        }
        // DoFind runs as soon as the check passes, before the player sees the offer.
        data.DoFind();
        int type, level;
        int profit;
        // RandomShop returns the shop name and hands back its rolled type, level and profit
        // through out parameters.
        string sNmae = StageManager.Instance.School.BusinessMgr.RandomShop(out type, out level, out profit);
        // The list holds [plot key, type, level, profit] in that order. YesFind reads da[0] to
        // da[3] in the same order, so both must change together.
        List<int> nList = new List<int>();
        nList.Add(index);
        nList.Add(type);
        nList.Add(level);
        nList.Add(profit);
        // Profit is passed twice to fill two placeholders in the format text.
        string text = string.Format(LanguageTool.Get(ConfManager.Instance.GetShowDesc("TipsDesc14")), sNmae, profit, profit);
        TipsPanel.nInstace.ShowTwoPanel(LanguageTool.Get(ConfManager.Instance.GetShowDesc("TipsDesc")), text, YesFind, nList);
    }

    public void YesFind(itemBtn nData)
    {
        var da = (List<int>)nData.nData;
        // The rolled shop is added to the plot only when the offer is accepted, then the rows are
        // rebuilt.
        StageManager.Instance.School.BusinessMgr.Datas[da[0]].AddShop(da[1], da[2], da[3]);
        InitUI();
    }
}
