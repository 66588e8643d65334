/*
 * Drives a popup through chained setters. StartShow clears the earlier content. The title,
 * content, buttons and optional countdown are then set, and FinishShow sizes the panel to fit the
 * buttons that were added. AddButton fills list rows in order and adds up their height, and
 * FinishShow turns that total into the panel size. SetClose starts a countdown that updates the
 * close text each tick and either closes the popup or runs a given callback.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using SchoolMaster.Conf;
using DG.Tweening;

public class PopupControl : FormControl {
    public float DefaultHeight;
    public float DefaultYPoint;
    public Text TitleText;
    public Text ContentText;
    public Text CloseText;
    public DownTimer DownTimer;
    public ListControl ListControl;

    /// <summary>
    /// _button_index is the next free row, and _button_height is the summed height of the rows used
    /// so far, spacing included.
    /// </summary>
    private int _button_index;
    private float _button_height;
    private string _close_str;

    private void ResetPanel() {
        _button_index = 0;
        _button_height = 0f;
        ListControl.HideChild();
        CloseText.gameObject.SetActive(false);
        // Stopping the timer keeps a countdown left from an earlier popup from firing on the new
        // one.
        DownTimer.StopTimer();
    }

    private void TimerUpdate() {
        CloseText.text = string.Format(LanguageTool.Get(_close_str), DownTimer.RestTime);
    }

    protected override void OnInit() {
        _button_index = 0;
        _button_height = 0f;
        ConfManager show = ConfManager.Instance;
        _close_str = show.GetShowDesc("FormAutoClose");
    }

    protected override void OnOpen() {
        ResetPanel();
    }

    public PopupControl PlaySound(string sound) {
        return this;
    }

    public PopupControl SetTitle(string info) {
        TitleText.text = LanguageTool.Get(info);
        return this;
    }

    public PopupControl SetContent(string info) {
        ContentText.text = LanguageTool.Get(info);
        return this;
    }

    public PopupControl SetClose(int time = 5) {
        CloseText.gameObject.SetActive(true);
        // When the countdown ends, the popup closes itself; the other overload runs the given
        // callback instead and does not close the popup.
        DownTimer.StartTimer(time, TimerUpdate, Close);
        return this;
    }

    public PopupControl SetClose(UnityAction call, int time = 5) {
        CloseText.gameObject.SetActive(true);
        DownTimer.StartTimer(time, TimerUpdate, call);
        return this;
    }

    public PopupControl AddButton(string name, UnityAction call) {
        Transform trans = ListControl.GetChild(_button_index, "Prefab/PopupItem");
        Button button = trans.GetComponent<Button>();
        button.onClick.RemoveAllListeners();
        button.onClick.AddListener(call);
        trans.Find("Text").GetComponent<Text>().text = LanguageTool.Get(name);
        trans.gameObject.SetActive(true);
        _button_index += 1;
        // Each button adds its height plus the list spacing; two 60-high buttons with spacing 10
        // give 140.
        _button_height += trans.GetComponent<RectTransform>().sizeDelta.y + ListControl.Spacing;
        return this;
    }

    public PopupControl StartShow() {
        ResetPanel();
        return this;
    }

    public PopupControl FinishShow() {
        // The panel two levels above the list grows by the button total over DefaultHeight, the
        // list takes exactly that height, and it is moved back to DefaultYPoint.
        RectTransform father = ListControl.transform.parent.parent.GetComponent<RectTransform>();
        RectTransform obj = ListControl.GetComponent<RectTransform>();
        father.sizeDelta = new Vector2(father.sizeDelta.x, DefaultHeight + _button_height);
        obj.sizeDelta = new Vector2(obj.sizeDelta.x, _button_height);
        ListControl.transform.localPosition = new Vector3(ListControl.transform.localPosition.x, DefaultYPoint, ListControl.transform.localPosition.z);
        return this;
    }
}
