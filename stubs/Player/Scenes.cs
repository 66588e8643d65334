// Stand-in for the game's scenes and prefabs (not written): the builders of `load` and `main` and
// of the prefabs FCM_Canvas and ServerPanel, holding the objects, components and fields the code
// expects and the parent relations it relies on. Everything else is the engine's blank content
// (children made by Find, serialized fields filled on wake).
using System.Collections.Generic;
using System.Reflection;
using FCM;
using ServerSDK;
using SchoolMaster.Conf;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    public static class Scenes
    {
        /// <summary>Registers the builders of the scenes `load` and `main` and of the prefabs with the engine.</summary>
        public static void Register()
        {
            Engine.RegisterScene("load", BuildLoad);
            Engine.RegisterScene("main", BuildMain);
            Engine.RegisterPrefab("FCM_Canvas", BuildFcmCanvas);
            Engine.RegisterPrefab("ServerPanel", BuildServerPanel);
        }

        /// <summary>Rows a ranking response fills (at most this many are shown).</summary>
        public const int RankRows = 10;

        /// <summary>Rows of the recommended-games list (the game server stand-in serves 2).</summary>
        public const int RecommendRows = 2;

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

            // the ranking lists the responses fill (SystemPanel.RankClick, CollegePanel.ShowPHPanel)
            ui.systemPanel.phPanel = Add("phPanel", ui.systemPanel.transform).transform;
            ui.systemPanel.phParent = AddRankRows(ui.systemPanel.phPanel);
            ui.collegePanel.phPanel = Add("phPanel", ui.collegePanel.transform, false).transform;
            ui.collegePanel.phParent = AddRankRows(ui.collegePanel.phPanel);

            // the college overview's teaching-shortage text, in the box CollegePanel hides when it is empty
            ui.collegePanel.nTeachingTxt = Add("nTeachingTxt", Add("TeachingBox", ui.collegePanel.transform).transform).AddComponent<Text>();
            // the hiring sheet: a row for each teacher level a kind can hire, its slider both the
            // row's nSlider and its child "Slider", moving it updates the row
            ui.collegePanel.recruitTipPanel = Add("recruitTipPanel", ui.collegePanel.transform, false);
            GameObject recruitRows = Add("ItemPanel", ui.collegePanel.recruitTipPanel.transform);
            int levels = 0;
            if (ConfManager.Instance.RecruitCalcs != null)
            {
                foreach (var byLevel in ConfManager.Instance.RecruitCalcs.Values)
                {
                    foreach (List<RecruitCalc> calcs in byLevel.Values) { levels = System.Math.Max(levels, calcs.Count); }
                }
            }
            for (int i = 0; i < levels; i++)
            {
                var row = Add("Item", recruitRows.transform, false).AddComponent<RecruitItem>();
                row.nSlider = Add("Slider", row.transform).AddComponent<Slider>();
                row.nSlider.onValueChanged.AddListener(v => row.RecruitSlider());
            }

            // the ten college plots of the map (BuildMapID 学院建筑1..10), each a button calling
            // its itemBtn; a built plot takes the look of its college's icon image (build_item
            // icon "1".."n" is the 1-based index into CollegeBtns.images)
            GameObject plots = Add("CollegeBtns", stage.transform);
            for (var id = ConfigType.BuildMapID.学院建筑1; id <= ConfigType.BuildMapID.学院建筑10; id++)
            {
                GameObject plot = Add("College" + (int)id, plots.transform);
                plot.AddComponent<Button>().onClick.AddListener(plot.AddComponent<itemBtn>().btnClick);
                plot.AddComponent<CollegeBtnData>().mapID = id;
            }
            var images = new List<Image>();
            GameObject icons = Add("CollegeIcons", stage.transform, false);
            int count = 0;
            Dictionary<int, BuildItem> colleges;
            if (ConfManager.Instance.BuildItem2s != null && ConfManager.Instance.BuildItem2s.TryGetValue(1, out colleges))
            {
                foreach (BuildItem item in colleges.Values)
                {
                    int icon;
                    if (int.TryParse(item.icon, out icon) && icon > count) { count = icon; }
                }
            }
            for (int i = 1; i <= count; i++)
            {
                GameObject image = Add("Icon" + i, icons.transform);
                Add("Image", image.transform);
                images.Add(image.AddComponent<Image>());
            }
            plots.AddComponent<CollegeBtns>().images = images.ToArray();

            Add("PanelAnima").AddComponent<PanelAnima>();

            var tips = Add("TipsPanel").AddComponent<TipsPanel>();
            tips.onePanel = Add("onePanel", tips.transform, false);
            tips.twoPanel = Add("twoPanel", tips.transform, false);
            // the confirm button runs the caller's itemBtn event and closes the dialog
            GameObject yes = Add("YesBtn", tips.twoPanel.transform);
            var yesBtn = yes.AddComponent<Button>();
            yesBtn.onClick.AddListener(yes.AddComponent<itemBtn>().btnClick);
            yesBtn.onClick.AddListener(tips.CloseTwoPanel);

            // the data centre's student tabs: each list inside its own scroll view
            var students = Add("allStudentXQPanel", ui.nSchoolDataPanel.transform, false).AddComponent<AllStudentXQPanel>();
            ui.nSchoolDataPanel.allStudentXQPanel = students;
            students.bkParent = students.transform.Find("Scroll_bk/bkParent");
            students.Scroll_bk = students.bkParent.parent;
            students.yjsParent = students.transform.Find("Scroll_yjs/yjsParent");
            students.Scroll_yjs = students.yjsParent.parent;
            students.bsParent = students.transform.Find("Scroll_bs/bsParent");
            students.Scroll_bs = students.bsParent.parent;

            // the tutorial: "1" points at the first college plot, then holds the college list
            // up while the first college is picked (CollegeListPanel.CreateBtn reads the plot
            // pressed last); "2" points at the plot of the new college, which CollegeBtns.StarGuid
            // puts in as its first object, while the bar fills
            var guide = Add("GuideControl").AddComponent<GuideControl>();
            guide.BgImg = Add("BgImg", guide.transform, false);
            guide.AnimaImg = Add("AnimaImg", guide.transform, false).transform;
            GameObject first = plots.transform.GetChild(0).gameObject;
            guide.Items = new[]
            {
                Guide(guide.AnimaImg, "1", new[] { first }, new[] { ui.collegeListPanel.gameObject }),
                Guide(guide.AnimaImg, "2", new[] { first }),
            };

            var sound = Add("SoundControl").AddComponent<SoundControl>();
            sound.sounds = new[] { new AudioClip { name = "bg" }, new AudioClip { name = "Seal" } };

            var debug = Add("DebugControl").AddComponent<DebugControl>();
            debug.PrintPanel = Add("PrintPanel", debug.transform);
            debug.PrintText = Add("PrintText", debug.PrintPanel.transform).AddComponent<UnityEngine.UI.Text>();
            Add("CallFCM").AddComponent<FCM.CallFCM>();
        }

        /// <summary>A guide of the key: one step per object list, each object with its pointer image (under the parent).</summary>
        static GuideControl.GuideItem Guide(Transform pointers, string key, params GameObject[][] steps)
        {
            var item = new GuideControl.GuideItem { Key = key, objs = new GuideControl.objList[steps.Length] };
            for (int i = 0; i < steps.Length; i++)
            {
                var images = new GameObject[steps[i].Length];
                for (int k = 0; k < images.Length; k++)
                {
                    images[k] = Add("Guide" + key + "Img" + (i + 1), pointers);
                }
                item.objs[i] = new GuideControl.objList { Objs = steps[i], images = images };
            }
            return item;
        }

        /// <summary>The list parent of a ranking, with rows of the texts a response fills, hidden until filled.</summary>
        static Transform AddRankRows(Transform panel)
        {
            GameObject parent = Add("phParent", panel);
            for (int i = 0; i < RankRows; i++)
            {
                GameObject row = Add("Item", parent.transform, false);
                foreach (string text in new[] { "nameT", "rankT", "timeT", "scoreT", "levelT" })
                {
                    Add(text, row.transform).AddComponent<Text>();
                }
            }
            return parent.transform;
        }

        /// <summary>
        /// The anti-addiction prefab (CallFCM instantiates it): PanelControy and TimeJud on the
        /// root, the panels 1..8, the tip panel and the hint button, all hidden until PanelControy
        /// shows them; each panel's script finds its inputs and texts as blank children.
        /// </summary>
        static GameObject BuildFcmCanvas()
        {
            GameObject root = Add("FCM_Canvas");
            var control = root.AddComponent<PanelControy>();
            root.AddComponent<TimeJud>();
            control.Panel1 = Add("Panel1", root.transform, false);
            control.Panel1.AddComponent<Panel1Script>();
            control.Panel2 = Add("Panel2", root.transform, false);
            control.Panel2.AddComponent<Panel2Script>();
            control.Panel3 = Add("Panel3", root.transform, false);
            control.Panel3.AddComponent<Panel3Script>();
            control.Panel4 = Add("Panel4", root.transform, false);
            control.Panel4.AddComponent<Panel4Script>();
            control.Panel5 = Add("Panel5", root.transform, false);
            control.Panel5.AddComponent<Panel5Script>();
            control.Panel6 = Add("Panel6", root.transform, false);
            control.Panel6.AddComponent<Panel6Script>();
            control.Panel7 = Add("Panel7", root.transform, false);
            control.Panel7.AddComponent<Panel7Script>();
            control.Panel8 = Add("Panel8", root.transform, false);
            control.Panel8.AddComponent<Panel8Script>();
            control.PanelTS = Add("PanelTS", root.transform, false);
            control.PanelTS.AddComponent<PanelTSScript>();
            control.PanelNSNBtn = Add("PanelNSNBtn", root.transform, false);
            return root;
        }

        /// <summary>
        /// The server panel (CallServer.InitUI instantiates it): the recommended-games list with a
        /// row for each game the server serves, the version panel, and the forced-update panel,
        /// all hidden until CallServer shows one.
        /// </summary>
        static GameObject BuildServerPanel()
        {
            GameObject root = Add("ServerPanel");
            var panel = root.AddComponent<GameServerPanel>();
            GameObject list = Add("GameListPanel", root.transform, false);
            var games = list.AddComponent<GameListControy>();
            games.listParent = Add("listParent", list.transform).transform;
            for (int i = 0; i < RecommendRows; i++)
            {
                GameObject row = Add("Item", games.listParent, false);
                row.AddComponent<Image>();
                row.AddComponent<ItemBtnControy>();
            }
            panel.gameListPanel = list.transform;
            panel.versionPanel = Add("VersionPanel", root.transform, false).AddComponent<VersionControy>().transform;
            panel.forceUpdate = Add("forceUpdate", root.transform, false).transform;
            return root;
        }
    }
}
