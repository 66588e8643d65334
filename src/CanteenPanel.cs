/*
 * Fills the canteen panel from the school's canteen data. InitUI writes name, costs, popularity
 * and level for the two canteen kinds: config id 1 goes into selfSupport and id 2 into
 * contractSupport. It also sets the upgrade buttons and totals daily upkeep and profit. The
 * self-run canteen's dropdown and each upgrade button write back into the canteen data and then
 * call InitUI again, so each change redraws the whole panel. ShowCanteen opens listPanel and lists
 * the shops of the canteen stored under key 2, plus a placeholder row while configured shops
 * remain, using the first child of itemParent as the row template.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SchoolMaster.Conf;
using SchoolMaster.Data;


public class CanteenPanel : FormControl
{
    /// <summary>
    /// Self-run canteen widgets (config id 1); InitUI finds children such as nameT, levelT, sjBtn
    /// and Dropdown by name, so renaming them in the prefab breaks the lookups.
    /// </summary>
    public Transform selfSupport;
    /// <summary>
    /// Contracted canteen widgets (config id 2), which also show shop count and total rent.
    /// </summary>
    public Transform contractSupport;
    public Transform listPanel;
    public Transform itemParent;
    private void Awake()
    {
        // The help text is set once when the object wakes, not on each InitUI.
        transform.Find("desc").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("CanteenHelpDesc"));
    }
    public void InitUI()
    {
        // Datas is keyed by canteen type; the key selects the CanteenLevels table and becomes the
        // upgrade button's data, while the value's Ident selects the CanteenItems entry.
        var Datas = StageManager.Instance.School.CanteenMgr.Datas;

        if (Datas.Count > 2)
        {
            Debug.LogError("~~~~食堂类型数量有错，只能有两个!");
        }
        // Sum of keep_cost over every canteen; for example 300 and 200 give 500, shown in
        // UpkeepText after the loop.
        var dayCost = 0;

        foreach (var item in Datas)
        {
            var canteenItem = ConfManager.Instance.CanteenItems[item.Value.Ident];
            var canteenLevel = ConfManager.Instance.CanteenLevels[item.Key][item.Value.Level];
            var keepCost = canteenLevel.keep_cost;
            dayCost += keepCost;
            Transform btn = null;
            bool isCanteenLevelMax = false;
            // A negative next_cost marks the top level: the cost label shows 0 and the upgrade
            // button is disabled further down.
            if (canteenLevel.next_cost < 0)
            {
                isCanteenLevelMax = true;
            }
            if (canteenItem.id == 1)//自营
            {
                selfSupport.Find("nameT").GetComponent<Text>().text = canteenItem.name;
                if (isCanteenLevelMax)
                {
                    selfSupport.Find("levelT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("UpgradeCost")) + 0;
                }
                else
                {
                    selfSupport.Find("levelT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("UpgradeCost")) + DescribeTool.ValueAddUnit(canteenLevel.next_cost);
                }

                selfSupport.Find("whT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("MaintainDesc")) + DescribeTool.ValueAddUnit(keepCost);
                selfSupport.Find("rqT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("MoodDesc")) + item.Value.Popular.Intv;
                selfSupport.Find("djT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("LevelDesc")) + item.Value.Level;

                btn = selfSupport.Find("sjBtn");
                // Options are rebuilt on each InitUI from CanteenRates in its enumeration order,
                // one "percent%" entry per rate.
                var rateList = ConfManager.Instance.CanteenRates;
                List<Dropdown.OptionData> options = new List<Dropdown.OptionData>();
                var dropdown = selfSupport.Find("Dropdown").GetComponent<Dropdown>();
                foreach (var item2 in rateList)
                {
                    var option = new Dropdown.OptionData();
                    option.text = item2.Value.percent + "%";
                    options.Add(option);
                }
                // Listeners are removed before the options and value are replaced, so setting
                // dropdown.value during a redraw does not fire DropdownChange, which would call
                // InitUI again.
                dropdown.onValueChanged.RemoveAllListeners();
                dropdown.ClearOptions();
                dropdown.AddOptions(options);
                // Profit.Value is 1-based and dropdown indices are 0-based: a stored value of 3
                // selects index 2, the third option; DropdownChange adds the 1 back.
                var value = StageManager.Instance.School.CanteenMgr.Datas[1].Profit.Value - 1;
                dropdown.value = value;

                dropdown.onValueChanged.AddListener(DropdownChange);
            }
            else if (canteenItem.id == 2)//承包
            {
                contractSupport.Find("nameT").GetComponent<Text>().text = canteenItem.name;
                contractSupport.Find("levelT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("UpgradeCost")) + DescribeTool.ValueAddUnit(canteenLevel.next_cost);
                if (isCanteenLevelMax)
                {
                    contractSupport.Find("levelT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("UpgradeCost")) + 0;
                }
                else
                {
                    contractSupport.Find("levelT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("UpgradeCost")) + DescribeTool.ValueAddUnit(canteenLevel.next_cost);
                }
                contractSupport.Find("whT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("MaintainDesc")) + DescribeTool.ValueAddUnit(keepCost);
                
                contractSupport.Find("rqT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("MoodDesc")) + item.Value.Popular.Intv;
                contractSupport.Find("djT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("LevelDesc")) + item.Value.Level;
                contractSupport.Find("sjT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("BusinessNumber")) + item.Value.ShopCount;//店铺数量
                contractSupport.Find("yzT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("MonthlyRent")) + DescribeTool.ValueAddUnit(item.Value.TotalRent);//月租
                btn = contractSupport.Find("sjBtn");
            }
            else
            {
                Debug.LogError("~~~~食堂类型有错，只能是1和2!");
            }

            // btn stays null only for an unknown canteen id, and then no button is touched.
            if (btn != null)
            {
                if (item.Value.State == BuildState.Normal)
                {
                    // item.Key is stored as the button's data and read back in UpgradeClick to
                    // pick the canteen to upgrade.
                    btn.GetComponent<itemBtn>().InitBtn(UpgradeClick, item.Key);
                    btn.GetComponent<Button>().interactable = true;
                    btn.Find("Text").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("UpgradeDesc"));
                    // timeT is cleared here because the same button shows the remaining days while
                    // an upgrade runs.
                    btn.Find("timeT").GetComponent<Text>().text = "";
                    if (isCanteenLevelMax)
                    {
                        btn.Find("Text").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("UpgradeDesc1"));
                        btn.GetComponent<Button>().interactable = false;
                    }
                }
                else//升级中
                {
                    // Any state other than Normal is treated as upgrading: the button is locked
                    // and timeT shows item.Value.Days through the TimeDesc3 format string.
                    btn.GetComponent<Button>().interactable = false;
                    btn.Find("Text").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("UpgradingDesc"));
                    btn.Find("timeT").GetComponent<Text>().text = string.Format(LanguageTool.Get(ConfManager.Instance.GetShowDesc("TimeDesc3")), item.Value.Days);
                }
            }


            
        }
        // Totals are written after the loop so they cover every canteen.
        transform.Find("UpkeepText").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("mMaintainDesc")) + DescribeTool.ValueAddUnit(dayCost);
        transform.Find("profitText").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("ProfitDesc1")) + DescribeTool.ValueAddUnit(StageManager.Instance.School.CanteenMgr.GetProfit());
    }

    /// <summary>
    /// Upgrades only when CanUpgrade returns ErrorCode.正确; otherwise the error is shown and
    /// nothing changes.
    /// </summary>
    public void UpgradeClick(itemBtn btn)
    {
        // nData is the canteen key that InitUI gave the button.
        var canteenIndex = (int)btn.nData;
        ConfigType.ErrorCode error = StageManager.Instance.School.CanteenMgr.Datas[canteenIndex].CanUpgrade();

        if (error == ConfigType.ErrorCode.正确)
        {
            StageManager.Instance.School.CanteenMgr.Datas[canteenIndex].Upgrade();
            // Redraws so the new level, costs and upgrading state appear.
            InitUI();
        }
        else
        {
            ConfigType.ShowErorrCode(error);
        }
    }
    public void DropdownChange(int a)
    {
        var dropdown = selfSupport.Find("Dropdown").GetComponent<Dropdown>();
        // The 0-based dropdown index plus 1 is compared with the stored value; for example index 0
        // stores 1, and no update is made when they already match.
        var value = StageManager.Instance.School.CanteenMgr.Datas[1].Profit.Value;
        if (dropdown.value + 1 != value)
        {
            StageManager.Instance.School.CanteenMgr.Datas[1].Profit.Update(dropdown.value + 1);
        }
        // InitUI runs even when nothing changed, which also refreshes the profit total.
        InitUI();
    }
    public void ShowCanteen()
    {
        // The canteen summary is refreshed before the shop list opens.
        InitUI();
        listPanel.gameObject.SetActive(true);
        // Shops maps a CanteenShops config key to that shop's rent.
        var shops = StageManager.Instance.School.CanteenMgr.Datas[2].Shops;
        //当前个数的内容
        for (int i = 0; i < itemParent.childCount; i++)
        {
            // All pooled rows are hidden first and re-shown only as shops need them, so rows left
            // from a longer earlier list stay hidden.
            itemParent.GetChild(i).gameObject.SetActive(false);
        }
        var num = 0;
        foreach (var item in shops)
        {
            Transform child = null;
            // Rows are reused by position; beyond the pool a clone of the first child is added, so
            // itemParent needs at least one child as the template.
            if (num < itemParent.childCount)
            {
                child = itemParent.GetChild(num);
            }
            else
            {
                var go = GameObject.Instantiate(itemParent.GetChild(0).gameObject);
                child = go.transform;
                child.SetParent(itemParent);
                // SetParent keeps world scale by default, so the clone's local scale is reset to
                // 1.
                child.localScale = new Vector3(1, 1, 1);
            }
            child.gameObject.SetActive(true);
            var sxCanteen = ConfManager.Instance.CanteenShops[item.Key];
            child.Find("nameT").GetComponent<Text>().text = sxCanteen.name;
            child.Find("rentT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("MonthlyRent")) + item.Value;
            child.Find("Button").gameObject.SetActive(true);
            // The shop key becomes the button data, which zzBtn passes to DelShop.
            child.Find("Button").GetComponent<itemBtn>().InitBtn(zzBtn, item.Key);
            num += 1;
        }
        //如果当前个数小于最大个数，则添加招租按钮
        if (ConfManager.Instance.CanteenShops.Count > num)
        {
            // The placeholder row is a fresh clone appended after the shop rows; its button is
            // hidden, so it only shows the attractDesc label.
            var go = GameObject.Instantiate(itemParent.GetChild(0).gameObject);
            var child = go.transform;
            child.SetParent(itemParent);
            child.localScale = new Vector3(1, 1, 1);
            child.gameObject.SetActive(true);
            child.Find("nameT").GetComponent<Text>().text = LanguageTool.Get(ConfManager.Instance.GetShowDesc("attractDesc"));
            child.Find("rentT").GetComponent<Text>().text = "";
            child.Find("Button").gameObject.SetActive(false);
        }
    }
    public void zzBtn(itemBtn nBtn)
    {
        var index = (int)nBtn.nData;
        // Removes the shop with that key from the contracted canteen, then rebuilds both the
        // summary and the list.
        StageManager.Instance.School.CanteenMgr.Datas[2].DelShop(index);

        ShowCanteen();
    }
    public void CloseCanteen()
    {
        // Only hides the list; its rows stay under itemParent for reuse by the next ShowCanteen.
        listPanel.gameObject.SetActive(false);
    }
}
