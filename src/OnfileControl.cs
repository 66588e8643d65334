/*
 * Shows the save-slot window. OnInit caches description keys, and OnOpen sets the title and lets
 * ListControl build rows through ShowData. ShowData fills one row per slot, from 1 to the
 * configured maximum. An empty slot offers a create button. A filled slot shows its name and date
 * with reopen and continue buttons. Continue opens the Stage1 view for that slot, create opens
 * Stage2, and reopen asks for confirmation before taking the create path.
 */
using UnityEngine;
using UnityEngine.UI;
using SchoolMaster;
using SchoolMaster.Base;
using SchoolMaster.Conf;

public class OnfileControl : FormControl {
    public Text TitleText;
    public ListControl ListControl;
    public PromptControl PromptControl;

    private string _time_desc;
    private string _newbt_desc;
    private string _conti_desc;
    private string _reopen_desc;
    private string _empty_desc;

    protected override void OnInit() {
        ConfManager show = ConfManager.Instance;
        _time_desc = show.GetShowDesc("OnfileTime");
        _newbt_desc = show.GetShowDesc("NewbtDesc");
        _conti_desc = show.GetShowDesc("ContiDesc");
        _reopen_desc = show.GetShowDesc("ReopenDesc");
        _empty_desc = show.GetShowDesc("NoneData");
    }

    protected override void OnOpen() {
        ConfManager show = ConfManager.Instance;
        TitleText.text = LanguageTool.Get(show.GetShowDesc("OnfileTitle"));
        ListControl.LoadData(ShowData);
    }

    /// <summary>
    /// index and height are passed by reference; each row adds one to index and its own height to
    /// height, so the caller sees the next row and the total content height.
    /// </summary>
    private void ShowData(ref int index, ref float height) {
        int size = ConfManager.Instance.GetConstInt("OnfileMaxCount");
        // Slot idents run from 1 to size inclusive, while row indexes continue from the index
        // passed in. For example, size 3 with index 0 fills rows 0, 1 and 2 with slots 1, 2 and 3.
        for (int i = 1; i <= size; i++) {
            ShowItem(index, i, ref height);
            index += 1;
        }
    }

    private void ShowItem(int index, int ident, ref float height) {
        OnfileManager mgr = OnfileManager.Instance;
        // Both branches set every child shown or hidden and clear listeners before adding new
        // ones, so a row handed out again never keeps the other state's parts or callbacks.
        Transform trans = ListControl.GetChild(index, "Prefab/OnfileItem");
        if (!mgr.CheckData(ident)) {
            trans.Find("Text1").GetComponent<Text>().gameObject.SetActive(false);
            trans.Find("Text2").GetComponent<Text>().gameObject.SetActive(false);
            Text text = trans.Find("Text3").GetComponent<Text>();
            text.gameObject.SetActive(true);
            text.text = LanguageTool.Get(_empty_desc);
            trans.Find("Button1").GetComponent<Button>().gameObject.SetActive(false);
            trans.Find("Button2").GetComponent<Button>().gameObject.SetActive(false);
            Button button = trans.Find("Button3").GetComponent<Button>();
            button.gameObject.SetActive(true);
            button.transform.Find("Text").GetComponent<Text>().text = LanguageTool.Get(_newbt_desc);
            button.onClick.RemoveAllListeners();
            button.onClick.AddListener(() => {
                OnCreateClick(ident);
            });
        } else {
            int year, month, day;
            // The stored int time is split into year, month and day for the date line.
            CommonTool.IntToTime(mgr.GetTime(ident), out year, out month, out day);
            Text item1 = trans.Find("Text1").GetComponent<Text>();
            item1.gameObject.SetActive(true);
            item1.text = mgr.GetName(ident);
            Text item2 = trans.Find("Text2").GetComponent<Text>();
            item2.gameObject.SetActive(true);
            item2.text = string.Format(LanguageTool.Get(_time_desc), year, month, day);
            trans.Find("Text3").GetComponent<Text>().gameObject.SetActive(false);
            Button button1 = trans.Find("Button1").GetComponent<Button>();
            button1.gameObject.SetActive(true);
            button1.transform.Find("Text").GetComponent<Text>().text = LanguageTool.Get(_reopen_desc);
            button1.onClick.RemoveAllListeners();
            button1.onClick.AddListener(() => {
                OnReopenClick(ident);
            });
            Button button2 = trans.Find("Button2").GetComponent<Button>();
            button2.gameObject.SetActive(true);
            button2.transform.Find("Text").GetComponent<Text>().text = LanguageTool.Get(_conti_desc);
            button2.onClick.RemoveAllListeners();
            button2.onClick.AddListener(() => {
                OnContiClick(ident);
            });
            trans.Find("Button3").GetComponent<Button>().gameObject.SetActive(false);
        }
        trans.gameObject.SetActive(true);
        // The row's sizeDelta height is added even for empty slots, since every slot occupies a
        // row.
        height += trans.GetComponent<RectTransform>().sizeDelta.y;
    }

    private void OnContiClick(int ident) {
        Close();
        // The Stage1 view makes StageManager.StartOld run with this slot.
        GameControl.Instance.ChangeView(GameView.Stage1, ident);
    }

    private void OnCreateClick(int ident) {
        Close();
        // The Stage2 view makes StageManager.StartNew run with this slot, which is used both for
        // empty slots and for reopening a filled one.
        GameControl.Instance.ChangeView(GameView.Stage2, ident);
    }

    private void OnReopenClick(int ident) {
        ConfManager show = ConfManager.Instance;
        // Reopening first asks for confirmation; only the confirm callback reaches the create
        // path, and null is passed for the second callback.
        TipsPanel.nInstace.ShowTwoPanel(LanguageTool.Get(show.GetShowDesc("TipsDesc")),
            LanguageTool.Get(show.GetShowDesc("TipsDesc10")),
            (itemBtn item) => {
                OnCreateClick(ident);
            }, null);
    }
}
