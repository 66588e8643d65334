/*
 * Runs a dialog with a title, content, an optional prompt line and up to three buttons. SetButton
 * shows the chosen button, labels it and adds a click handler. Hide hides the dialog and every
 * button and clears all their handlers, so each dialog starts from a blank state.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using SchoolMaster.Conf;

public enum PromptButton {
    Left,
    Middle,
    Right,
}

public class PromptControl : MonoBehaviour {
    public Text TitleText;
    public Text ContentText;
    public Text PromptText;
    public Button LeftButton;
    public Button MiddleButton;
    public Button RightButton;

    private void Awake() {
        PromptText.gameObject.SetActive(false);
    }

    public void SetTitle(string info) {
        TitleText.text = info;
    }

    public void SetContent(string info) {
        ContentText.text = info;
    }

    public void SetPrompt(string info) {
        PromptText.text = info;
        PromptText.gameObject.SetActive(true);
    }

    public void SetButton(PromptButton button, string name, UnityAction call) {
        Button obj;
        switch (button) {
            case PromptButton.Left:
                obj = LeftButton;
                break;
            case PromptButton.Right:
                obj = RightButton;
                break;
            // Any value other than Left or Right uses the middle button.
            default:
                obj =  MiddleButton;
                break;
        }
        obj.gameObject.SetActive(true);
        obj.transform.GetChild(0).GetComponent<Text>().text = name;
        // Listeners accumulate, so setting the same button twice before Hide makes one click run
        // both callbacks.
        obj.onClick.AddListener(call);
    }

    public void Show() {
        gameObject.SetActive(true);
        // Show hides the prompt line, so SetPrompt has to be called after Show for it to stay
        // visible.
        PromptText.gameObject.SetActive(false);
    }

    public void Hide() {
        gameObject.SetActive(false);
        PromptText.gameObject.SetActive(false);
        MiddleButton.gameObject.SetActive(false);
        LeftButton.gameObject.SetActive(false);
        RightButton.gameObject.SetActive(false);
        MiddleButton.onClick.RemoveAllListeners();
        LeftButton.onClick.RemoveAllListeners();
        RightButton.onClick.RemoveAllListeners();
    }
}
