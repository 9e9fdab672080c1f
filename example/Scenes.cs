// The host's scenes: what the game's scene files held, built in code. Objects are named as the
// scripts look them up, the inspector's references and values are set, the buttons get the
// listeners the inspector held, and art is blank placeholders.
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Scenes
{
    public static void Register()
    {
        Engine.RegisterScene(0, "MainMenu", MainMenu);
        Engine.RegisterScene(1, "City", City);
    }

    // ---------- building blocks ----------
    static GameObject Obj(string name, Vector3 position, GameObject parent = null, bool active = true)
    {
        // The position is set after parenting and is a world position, so the parent's offset
        // doesn't shift it. For example, under an unrotated, unscaled parent at (10,0,0), a
        // position of (1,0,0) stays at (1,0,0) in the world, with a local position of (-9,0,0).
        var go = Obj(name, parent, active);
        go.transform.position = position;
        return go;
    }
    static GameObject Obj(string name, GameObject parent = null, bool active = true)
    {
        var go = new GameObject(name);
        // Passing false keeps the new object's zero local transform, so it starts at the parent's
        // origin.
        if (parent != null) go.transform.SetParent(parent.transform, false);
        // The active flag is set before callers add components. Any component added to an object
        // made inactive here doesn't run Awake until the object is activated.
        go.SetActive(active);
        return go;
    }
    static GameObject UI(string name, GameObject parent = null, bool active = true)
    {
        var go = Obj(name, parent, active);
        // Adding a RectTransform replaces the plain Transform. It is added before any Image, Text
        // or Button, so those always sit on a RectTransform.
        go.AddComponent<RectTransform>();
        return go;
    }
    static Button Btn(string name, GameObject parent, UnityAction click = null, bool active = true)
    {
        var go = UI(name, parent, active);
        go.AddComponent<Image>();
        var b = go.AddComponent<Button>();
        // With no click the button gets no listener here; a caller can add one later, as the
        // Graphics button does.
        if (click != null) b.onClick.AddListener(click);
        return b;
    }
    static Text Txt(string name, GameObject parent, string text = "", bool active = true)
    {
        var t = UI(name, parent, active).AddComponent<Text>();
        t.text = text;
        return t;
    }
    static Image Fill(string name, GameObject parent, float amount = 0)
    {
        var i = UI(name, parent).AddComponent<Image>();
        // A Filled image shows only fillAmount of itself, so the default 0 starts it empty.
        i.type = Image.Type.Filled;
        i.fillAmount = amount;
        return i;
    }
    /// <summary>A tweened UI item: the tween shows and hides `shown` (or the item itself).</summary>
    static EasyTween Tween(GameObject go, GameObject shown = null)
    {
        var t = go.AddComponent<EasyTween>();
        t.animatedObject = shown;
        t.duration = 0.5f;
        return t;
    }
    static AudioClip Clip(string name) => new AudioClip { name = name };
    static Sprite Sprite(string name) => new Sprite { name = name };

    // ---------- scene 0: the main menu ----------
    static void MainMenu()
    {
        var cam = Obj("Main Camera");
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        cam.AddComponent<AudioListener>();

        var menu = Obj("MainMenuController");
        menu.AddComponent<AudioSource>();
        var mc = menu.AddComponent<MainMenuController>();
        var gs = menu.AddComponent<GraphicsSettings>();
        var store = menu.AddComponent<PurchaseCoins>();
        gs.mc = mc;
        mc.Button_Sound = Clip("ButtonClick");

        var canvas = UI("Canvas");
        canvas.AddComponent<Canvas>();
        var background = UI("MenuBackground", canvas, false);

        // the menu panel: its items tween in, each holding its button
        mc.MMPanel = UI("MMPanel", canvas, false);
        // The button starts inactive inside its item, and the item's tween is given the button to
        // show and hide. The delays space the items 0.1 seconds apart: Play at 0.1, More at 0.2,
        // Rate at 0.3 and Settings at 0.4.
        GameObject Item(string name, float delay, UnityAction click)
        {
            var item = UI(name + "Item", mc.MMPanel);
            var button = Btn(name, item, click, false).gameObject;
            item.AddComponent<PlayUIAnim>().delay = delay;
            Tween(item, button);
            return item;
        }
        // Settings is built first so it can be stored in Settings_Btn and then placed last in
        // MMItems. That gives the order Play, More, Rate, Settings.
        mc.Settings_Btn = Item("Settings", 0.4f, () => mc.Settings(true));
        mc.MMItems = new[] { Item("Play", 0.1f, mc.PlayButton), Item("More", 0.2f, mc.More), Item("Rate", 0.3f, mc.Rate), mc.Settings_Btn };
        Btn("PrivacyPolicy", mc.MMPanel, mc.PrivacyPolicy);

        store.RemoveAdds_ID = "com.example.citygame.removeads";
        store.UnlockedAllLevelsId = "com.example.citygame.unlockall";
        store.Both = "com.example.citygame.both";
        store.UnlockAllLevelsPurchase = Btn("UnlockAllLevels", mc.MMPanel, store.UnlockedAllLevels).gameObject;
        store.RemoveAdds = Btn("RemoveAds", mc.MMPanel, store.RemoveAdsPermanent).gameObject;
        store.Doboth = Btn("DoBoth", mc.MMPanel, store.BothUnlock).gameObject;
        store.RewardedVideoButton = Btn("RewardedVideo", mc.MMPanel).gameObject;
        Btn("BuyCoins", mc.MMPanel, store.BuyCoins10000);
        Btn("RestorePurchases", mc.MMPanel, store.RestorePurchase);

        // settings
        mc.SettingsPanel = UI("SettingsPanel", canvas, false);
        mc.Settings_Title = Txt("SettingsTitle", mc.SettingsPanel, "Settings");
        mc.Graphics_Btn = Btn("Graphics", mc.SettingsPanel, mc.OpenGraphicsPanel).gameObject;
        // This second listener runs after OpenGraphicsPanel, in the order the listeners were
        // added.
        mc.Graphics_Btn.GetComponent<Button>().onClick.AddListener(gs.SetAllGraphicSettings);
        mc.Audio_Btn = Btn("Audio", mc.SettingsPanel, mc.OpenAudioPanel).gameObject;
        mc.Controls_Btn = Btn("Controls", mc.SettingsPanel).gameObject;
        mc.GraphicsPanel = UI("GraphicsPanel", mc.SettingsPanel, false);
        // Each button's lambda captures its own index from Range, so clicking TextureQuality2
        // calls SetTextureQuality(2). ToArray builds every button once; a lazy Select would make
        // new buttons each time it was enumerated.
        Button[] Options(string name, int count, UnityAction<int> set) =>
            Enumerable.Range(0, count).Select(i => Btn(name + i, mc.GraphicsPanel, () => set(i))).ToArray();
        mc.textureQuality = Options("TextureQuality", 3, gs.SetTextureQuality);
        mc.shadowOnOff = Options("Shadows", 2, gs.SetShadows);
        mc.shadowResolution = Options("ShadowResolution", 3, gs.SetShadowResolution);
        mc.antiAliasingOnOff = Options("AntiAliasing", 2, gs.SetAntiAliasing);
        mc.AudioPanel = UI("AudioPanel", mc.SettingsPanel, false);
        mc.ControlsPanel = UI("ControlsPanel", mc.SettingsPanel, false);
        Btn("CloseSettings", mc.SettingsPanel, () => mc.Settings(false));

        // the splash and loading panel
        mc.loading = UI("LoadingPanel", canvas);
        // The same loading component is stored on the controller and kept in ls to wire up its
        // references.
        var ls = mc.loadingScript = mc.loading.AddComponent<loading>();
        ls.MMC = mc;
        // The loading script is handed the menu background, which was created inactive.
        ls.Mainmenu = background;
        ls.disclaimer = Txt("Disclaimer", mc.loading, "This game is fiction. Any likeness to real people or places is chance.").gameObject;
        ls.loadingbar = Fill("LoadingBar", mc.loading);
        ls.loadingPercent = Txt("LoadingPercent", mc.loading, "Loading 0%");
        var hints = Txt("Hint", mc.loading).gameObject.AddComponent<hintLoading>();
        // The hint component writes into the Text on its own object.
        hints.hint_text = hints.gameObject;
        hints.isLinear = true;
        hints.hints = new[] { "Hint: lock picks open locked cars.", "Hint: the police come when pedestrians report you.", "Hint: hospitals heal you for $50." };
        UI("Spinner", mc.loading).AddComponent<RotateLoading>().speed = 150;
        Btn("Back", mc.loading, mc.BackToMM);

        // The fade panel is active and opaque black. As the last child of the canvas it draws over
        // everything built before it.
        mc.FadePanel = UI("FadePanel", canvas);
        mc.FadePanel.AddComponent<Image>().color = Color.black;
        // With no object to show passed in, the tween animates the fade panel itself.
        Tween(mc.FadePanel);
        // The controller and the loading script share this one fade panel.
        ls.fadePanel = mc.FadePanel;

        ExitAndRateUs();
    }

    /// <summary>The exit dialog and the rate-us prompt (SC_Manager), kept across scene loads.</summary>
    static void ExitAndRateUs()
    {
        // The manager gets its own DialogCanvas as a child, so both dialogs stay under the
        // manager's object.
        var sc = Obj("SC_Manager").AddComponent<SC_Manager>();
        var canvas = UI("DialogCanvas", sc.gameObject);
        // The root and the panel both start inactive, and only the panel is tweened. The panel
        // comes back through out so the caller can write it straight into a manager field.
        GameObject Dialog(string name, string text, out GameObject panel)
        {
            var root = UI(name + "Root", canvas, false);
            panel = UI(name + "Panel", root, false);
            Tween(panel);
            Txt(name + "Text", panel, text);
            return root;
        }
        sc.RPU_Root = Dialog("RateUs", "Enjoying the game? Rate us!", out sc.RPU_Panel);
        // The buttons are children of the panel, so they show and hide with it.
        sc.RPU_RateButton = Btn("RateUs", sc.RPU_Panel, sc.RPU_RateUS).gameObject;
        sc.RPU_NotNowButton = Btn("NotNow", sc.RPU_Panel, sc.RPU_NotNow).gameObject;
        sc.EP_Root = Dialog("Exit", "Do you want to quit?", out sc.EP_Panel);
        sc.EP_YesButton = Btn("Yes", sc.EP_Panel, sc.EP_YesEvent).gameObject;
        sc.EP_NoButton = Btn("No", sc.EP_Panel, sc.EP_NoEvent).gameObject;
    }

}
