/*
 * Runs the main scene: it registers itself as the shared instance, switches between the start
 * panel and the stage panel, and passes the chosen slot to StageManager. When AdsControl has no
 * instance yet, Awake starts loading the load scene instead. Start opens the start view, sets up
 * the stat and server helpers, and shows the forced-update prompt when the server requests one.
 */
using UnityEngine;
using UnityEngine.UI;
using ServerSDK;
using UnityEngine.SceneManagement;

public class GameControl : MonoBehaviour {
    public static GameControl Instance;
    public GameObject StartPanel;
    public GameObject StagePanel;

    private void Awake() {
        if (null == AdsControl.Instance) {
            SceneManager.LoadSceneAsync("load");
        }
        Instance = this;
        LanguageTool.Init();
    }

    // Use this for initialization
    private void Start () {
        ChangeView(GameView.Start);
        CallUmeng.Instance.Init(ChnlType.TapTap.ToString());
        ServerSDK.CallServer.Instance.InitUI();
        if (ServerSDK.CallServer.Instance.ForceUpd) {
            ServerSDK.CallServer.Instance.ShowForceUpd();
        }
    }

    /// <summary>
    /// Both stage views need args to be a boxed int, because null or any other type throws when it
    /// is unboxed.
    /// </summary>
    public void ChangeView(GameView view, object args = null) {
        switch (view) {
            case GameView.Start:
                SetPanel(StartPanel);
                StartManager.Instance.Init();
                break;
            case GameView.Stage1:
                SetPanel(StagePanel);
                StageManager.Instance.StartOld((int)args);
                break;
            case GameView.Stage2:
                SetPanel(StagePanel);
                StageManager.Instance.StartNew((int)args);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Deactivates both panels before activating the requested one, so exactly one of the two is
    /// visible afterwards.
    /// </summary>
    private void SetPanel(GameObject panel) {
        StartPanel.SetActive(false);
        StagePanel.SetActive(false);
        panel.SetActive(true);
    }
}
