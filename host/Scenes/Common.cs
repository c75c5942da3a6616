// Scene table: Title (with the singletons kept across scenes and the first-start name dialog), Loading
// and Menu, and the prefabs of the set-up dialogs (run mode, button layout) and the options dialog.
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public static partial class SceneTable
{
    // The game's one audio mixer asset: every script that sets the volumes holds it.
    private static readonly AudioMixer audioMixer = new AudioMixer { name = "AudioMixer" };

    /// <summary>
    /// Install calls this through reflection, like every static non-public Register method.
    /// </summary>
    private static void RegisterCommon()
    {
        // Both sounds are registered as AudioClip under their Resources paths, so loading those
        // paths gives a clip.
        StubEngine.Engine.Assets["sound/se/GameOver"] = typeof(AudioClip);
        StubEngine.Engine.Assets["sound/se/StageComplete"] = typeof(AudioClip);
        Scene("Title", () =>
        {
            MainCamera();
            Obj("Title", typeof(Title));
            // AudioForTitle, AudioPlay and AudioSePlay all hold the same mixer.
            Obj("AudioForTitle", typeof(AudioSource), typeof(AudioForTitle)).GetComponent<AudioForTitle>().mixer = audioMixer;
            Obj("UserAuth", typeof(UserAuth));
            Obj("AudioPlay", typeof(AudioSource), typeof(AudioPlay)).GetComponent<AudioPlay>().mixer = audioMixer;
            Obj("AudioSePlay", typeof(AudioSource), typeof(AudioSePlay)).GetComponent<AudioSePlay>().mixer = audioMixer;
            Obj("RankingManager", typeof(RankingManager));
            Obj("ReviewManager", typeof(ReviewManager));
            Obj("SetPlayerStatus", typeof(SetPlayerStatus));
            GachaItems(Obj("GachaItemManager", typeof(GachaItemManager)));
            // The title's caption, in the system language.
            var caption = Obj("StartText", typeof(Text), typeof(TextLocalizer));
            // English is the text set on the Text; TextLocalizer holds the Japanese and Chinese
            // versions.
            caption.GetComponent<Text>().text = "Tap to start";
            var l = caption.GetComponent<TextLocalizer>();
            l.japaneseText = "タップしてスタート"; l.chineseText = "点击开始";
            // The name dialog, first of the set-up chain (its canvas goes when the next one opens).
            var d = Obj(Obj("FirstDialogCanvas", typeof(Canvas)), "FirstDialog", typeof(FirstDialog)).GetComponent<FirstDialog>();
            // Both flags are set: this is the first-name dialog shown at the title.
            d.isFirstName = d.isTitle = true;
            d.LoadingCanvas = Hidden(d.gameObject, "LoadingCanvas");
            d.ErrorCanvas = Hidden(d.gameObject, "ErrorCanvas");
            // The error text sits inside the error canvas.
            d.errorText = Obj(d.ErrorCanvas.gameObject, "ErrorText", typeof(Text)).GetComponent<Text>();
            d.nextButton = Obj(d.gameObject, "NextButton", typeof(Button)).GetComponent<Button>();
            d.nextButton.interactable = false; // until a name is registered
        });
        Scene("Loading", () =>
        {
            MainCamera();
            Obj("Loading", typeof(Loading));
        });
        Scene("Menu", () =>
        {
            MainCamera();
            // Menu and StaminaManager share one object tagged GameController. The menu's stamina
            // field points at its sibling.
            var gc = Tagged("GameController", Obj("GameController", typeof(Menu), typeof(StaminaManager)));
            var m = gc.GetComponent<Menu>();
            m.stamina = gc.GetComponent<StaminaManager>();
            m.mixer = audioMixer;
            m.InitialCanvas = Hidden(null, "InitialCanvas");
            m.ErrorText = Obj("ErrorText", typeof(Text)).GetComponent<Text>();
            // The error text starts hidden.
            m.ErrorText.gameObject.SetActive(false);
            m.DecathlonResumeCanvas = Hidden(null, "DecathlonResumeCanvas");
            m.LoginBonusCanvas = Hidden(null, "LoginBonusCanvas");
            // The login bonus controller sits on its own canvas and is given that canvas back as a
            // field.
            var b = m.LoginBonusCanvas.gameObject.AddComponent<LoginBonusController>();
            b.LoginBonusCanvas = m.LoginBonusCanvas;
            // Three eyebrow sprites and three mouth sprites are given.
            b.eyeBrowImageList = Sprites("eyeBrow", 3);
            b.mouthImageList = Sprites("mouth", 3);
            m.GachaSelectCanvas = Hidden(null, "GachaSelectCanvas");
            m.MypageCanvas = Hidden(null, "MypageCanvas");
            // The collection: one slot (Image, count Text) per silver gacha item.
            m.CollectionCanvas = Hidden(null, "CollectionCanvas");
            m.gacheContentsList = Obj(m.CollectionCanvas.gameObject, "GachaContentsList");
            // Twenty slots, Item0 to Item19, each an Image with a child Text.
            for (int i = 0; i < 20; i++) Obj(Obj(m.gacheContentsList, "Item" + i, typeof(Image)), "Text", typeof(Text));
            Obj(Obj("MenuCanvas"), "ForDebug", typeof(ForDebug));
        });
        Prefab("Menu/PlayPatternDialogForTitle", () =>
        {
            // The root is a Canvas; FirstDialog and the dropdown are its children.
            var g = Obj("PlayPatternDialogForTitle", typeof(Canvas));
            var d = Obj(g, "FirstDialog", typeof(FirstDialog)).GetComponent<FirstDialog>();
            var run = Obj(g, "RunSettingDropdown", typeof(Dropdown)).GetComponent<Dropdown>();
            run.onValueChanged.Bind(d, run, (f, dd) => f.OnValueChanged(dd)); // its change calls FirstDialog.OnValueChanged with the dropdown
            return g;
        });
        // The title's layout prefab is a root (no parent) with isTitle set.
        Prefab("Menu/ButtonPositionCanvasForTitle", () => ButtonLayout(null, "ButtonPositionCanvasForTitle", true));
        // The two options dialogs are built alike and differ only in the root's name.
        Prefab("Menu/DialogCanvas", () => OptionDialog("DialogCanvas"));
        Prefab("Menu/DialogCanvasTate", () => OptionDialog("DialogCanvasTate"));
    }

    // The options dialog: the volume sliders (bound to AudioAdjuster.BgmVolume / SeVolume) and the
    // button layout.
    private static GameObject OptionDialog(string name)
    {
        var g = Obj(name, typeof(Canvas));
        var a = Obj(g, "AudioAdjuster", typeof(AudioAdjuster)).GetComponent<AudioAdjuster>();
        a.mixer = audioMixer;
        a.BgmSlider = Obj(g, "BgmSlider", typeof(Slider)).GetComponent<Slider>();
        a.SeSlider = Obj(g, "SeSlider", typeof(Slider)).GetComponent<Slider>();
        // Each slider writes its value straight into the adjuster's property.
        a.BgmSlider.onValueChanged.Bind(a, (x, v) => x.BgmVolume = v);
        a.SeSlider.onValueChanged.Bind(a, (x, v) => x.SeVolume = v);
        // Inside the options dialog the layout pages hang under the dialog's canvas, with isTitle
        // false.
        ButtonLayout(g, "ButtonPositionCanvas", false);
        return g;
    }

    // The button layout pages (run and jump, timing, right-left), each button with its drag script and
    // size slider (bound to the script's UpdateScaling); the reverse toggle is bound to UpdateReverse.
    private static GameObject ButtonLayout(GameObject parent, string name, bool title)
    {
        // With a null parent the layout canvas is a root.
        var g = Obj(parent, name, typeof(Canvas));
        var d = Obj(g, "FirstDialog", typeof(FirstDialog)).GetComponent<FirstDialog>();
        d.isButtonPosition = true;
        d.isTitle = title;
        // FirstDialog's ButtonPositionCanvas is the layout's own root canvas.
        d.ButtonPositionCanvas = g.GetComponent<Canvas>();
        var page = Obj(g, "RunJumpButtonCanvas", typeof(Canvas));
        d.runJumpButtonCanvas = page.GetComponent<Canvas>();
        d.RunButton = Obj(page, "RunButton", typeof(Button), typeof(RunButtonPosition)).GetComponent<Button>();
        var rb = d.RunButton.GetComponent<RunButtonPosition>();
        rb.sizeSlider = Obj(page, "RunSizeSlider", typeof(Slider)).GetComponent<Slider>();
        // The slider value is dropped, because UpdateScaling takes no argument; the same holds for
        // the jump and right-left sliders.
        rb.sizeSlider.onValueChanged.Bind(rb, (b, v) => b.UpdateScaling());
        d.JumpButton = Obj(page, "JumpButton", typeof(Button), typeof(JumpButtonPosition)).GetComponent<Button>();
        var jb = d.JumpButton.GetComponent<JumpButtonPosition>();
        jb.sizeSlider = Obj(page, "JumpSizeSlider", typeof(Slider)).GetComponent<Slider>();
        jb.sizeSlider.onValueChanged.Bind(jb, (b, v) => b.UpdateScaling());
        page = Obj(g, "TimingButtonCanvas", typeof(Canvas));
        d.timingButtonCanvas = page.GetComponent<Canvas>();
        // The timing page has no size slider.
        d.TimingObj = Obj(page, "TimingButton", typeof(TimingButtonPosition));
        page = Obj(g, "RightAndLeftButtonCanvas", typeof(Canvas));
        d.rightAndLeftButtonCanvas = page.GetComponent<Canvas>();
        d.rightLeftObj = Obj(page, "RightAndLeftButton", typeof(RightAndLeftButtonPosition));
        var rl = d.rightLeftObj.GetComponent<RightAndLeftButtonPosition>();
        rl.sizeSlider = Obj(page, "RightLeftSizeSlider", typeof(Slider)).GetComponent<Slider>();
        rl.sizeSlider.onValueChanged.Bind(rl, (b, v) => b.UpdateScaling());
        rl.reverseToggle = Obj(page, "ReverseToggle", typeof(Toggle)).GetComponent<Toggle>();
        // The toggle's value is dropped; UpdateReverse takes no argument.
        rl.reverseToggle.onValueChanged.Bind(rl, (b, on) => b.UpdateReverse());
        return g;
    }
}
