/*
 * Loads the startup data in the load scene and keeps this object alive across scene changes. It
 * starts three async loads and opens the main scene once the two counted ones have reported back.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using UnityEngine.UI;
using SchoolMaster.Conf;

public class LoadControl : MonoBehaviour {

    private int _load_count;
    private int _load_total;

    void Awake() {
        _load_count = 0;
        // Only the config load and the channel load call OnLoadEnd; the word list passes null as
        // its callback, so it is not counted.
        _load_total = 2;
        DontDestroyOnLoad(gameObject);

        //加载静态配置表
        ConfManager.Instance.AsyncLoad(this, OnLoadEnd);
        //加载渠道配置表
        ServerSDK.CallServer.Instance.AsyncLoad(this, GameConfig.InfoUrl, GameConfig.ChnlID, OnLoadEnd);
        //加载word.json
        WordManager.Instance.AsyncLoad(this, "https://words.example/channel/words.json", 5, "WORDS_KEY_PLACEHOLDER", null);
    }

    private void OnLoadEnd() {
        _load_count++;
        if (_load_count >= _load_total) {
            SceneManager.LoadSceneAsync("main");
        }
    }
}
