// Stand-in for the game's scenes (not written): the builders of `load` and `main`, holding the
// root objects and components the code expects and the parent relations it relies on. Everything
// else is the engine's blank content (children made by Find, serialized fields filled on wake).
using System.Reflection;
using UnityEngine;

namespace Player
{
    public static class Scenes
    {
        /// <summary>Registers the builders of `load` and `main` with the engine.</summary>
        public static void Register()
        {
            Engine.RegisterScene("load", BuildLoad);
            Engine.RegisterScene("main", BuildMain);
        }

        /// <summary>
        /// The player's start: registers the scenes, builds `load` and runs frames until `main` is
        /// built and has run its first frame (at most a simulated minute).
        /// </summary>
        public static void Boot()
        {
            Register();
            Engine.LoadScene("load");
            for (int i = 0; i < 600 && Engine.SceneName != "main" && !Engine.Quitting; i++) { Engine.Step(); }
            Engine.Step();
        }

        static GameObject Add(string name, Transform parent = null, bool active = true)
        {
            var go = new GameObject(name);
            if (parent != null) { go.transform.SetParent(parent); }
            go.SetActive(active);
            return go;
        }

        /// <summary>The boot scene: the ads manager and the loader, kept across the switch to main.</summary>
        static void BuildLoad()
        {
            GameObject root = Add("LoadControl");
            // the ads config asset (Resources/ads.*); without it AdsControl reports "Ads Config None"
            root.AddComponent<AdsControl>()._data_config = Resources.Load<TextAsset>("ads");
            root.AddComponent<LoadControl>();
        }

        /// <summary>
        /// The game scene: the start screen with the save-slot form, and the stage (StageManager,
        /// the HUD, the event popup, UIManage with its panels, the college plots), inactive until a
        /// slot is chosen; then the shared singletons (tips, prompts, guide, sound, debug, FCM).
        /// </summary>
        static void BuildMain()
        {
            GameObject game = Add("GameControl");
            var control = game.AddComponent<GameControl>();

            GameObject start = Add("StartPanel", game.transform);
            var starter = start.AddComponent<StartManager>();
            GameObject show = Add("ShowPanel", start.transform);
            var onfile = Add("OnfileControl", show.transform, false).AddComponent<OnfileControl>();
            onfile.PromptControl = Add("PromptControl", onfile.transform, false).AddComponent<PromptControl>();
            starter.OnfileControl = onfile;
            control.StartPanel = start;

            GameObject stage = Add("StagePanel", game.transform, false);
            control.StagePanel = stage;
            var manager = Add("StageManager", stage.transform).AddComponent<StageManager>();
            manager.LayoutControl = Add("LayoutControl", stage.transform).AddComponent<LayoutControl>();
            manager.PopupControl = Add("PopupControl", stage.transform, false).AddComponent<PopupControl>();

            // UIManage's panels: the forms start hidden; the money warning hides itself on Awake
            var ui = Add("UIManage", stage.transform).AddComponent<UIManage>();
            foreach (FieldInfo f in typeof(UIManage).GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                if (!typeof(Component).IsAssignableFrom(f.FieldType)) { continue; }
                bool form = typeof(FormControl).IsAssignableFrom(f.FieldType);
                f.SetValue(ui, Add(f.Name, ui.transform, !form).AddComponent(f.FieldType));
            }

            // the ten college plots of the map (BuildMapID 学院建筑1..10)
            GameObject plots = Add("CollegeBtns", stage.transform);
            for (var id = ConfigType.BuildMapID.学院建筑1; id <= ConfigType.BuildMapID.学院建筑10; id++)
            {
                GameObject plot = Add("College" + (int)id, plots.transform);
                plot.AddComponent<itemBtn>();
                plot.AddComponent<CollegeBtnData>().mapID = id;
            }
            plots.AddComponent<CollegeBtns>();

            Add("PanelAnima").AddComponent<PanelAnima>();

            var tips = Add("TipsPanel").AddComponent<TipsPanel>();
            tips.onePanel = Add("onePanel", tips.transform, false);
            tips.twoPanel = Add("twoPanel", tips.transform, false);

            var guide = Add("GuideControl").AddComponent<GuideControl>();
            guide.BgImg = Add("BgImg", guide.transform, false);
            guide.AnimaImg = Add("AnimaImg", guide.transform, false).transform;

            var sound = Add("SoundControl").AddComponent<SoundControl>();
            sound.sounds = new[] { new AudioClip { name = "bg" }, new AudioClip { name = "Seal" } };

            var debug = Add("DebugControl").AddComponent<DebugControl>();
            debug.PrintPanel = Add("PrintPanel", debug.transform);
            debug.PrintText = Add("PrintText", debug.PrintPanel.transform).AddComponent<UnityEngine.UI.Text>();
            Add("CallFCM").AddComponent<FCM.CallFCM>();
        }
    }
}
