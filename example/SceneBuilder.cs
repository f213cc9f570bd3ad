/*
 * Creates the game's object tree in code, the way a scene load would. The helpers create each
 * GameObject inactive, attach components and return them, so Build can fill every script's public
 * fields with children, prefabs, and sprites or clips that carry only a name. Build then activates
 * the root objects one after another at the end. Because of this order, no component starts while
 * its fields are still empty. Objects under "Prefabs" are copied by the game code and never start
 * themselves.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the game's scene the way a scene load would: every object inactive while its public
/// fields are set, then the roots activated. Prefabs sit under the never-active "Prefabs" object.
/// </summary>
public static class SceneBuilder
{
    /// <summary>
    /// Every object is first made inactive and then parented. A child takes the requested active
    /// flag. A root (parent null) stays inactive until Build activates it at the end, so nothing
    /// under it runs early.
    /// </summary>
    static GameObject Obj(string name, Transform parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        // A new GameObject starts active. Turning it off before parenting keeps a new root from
        // being live while its components and fields are still being set.
        go.SetActive(false);
        go.transform.SetParent(parent);
        // For a child, this flag is only its own activeSelf. It counts in the hierarchy once every
        // ancestor is active, which never happens under "Prefabs".
        if (parent != null) go.SetActive(active);
        return go;
    }

    /// <summary>
    /// The component is added after the active flag is set. Because its root is still inactive, the
    /// component does not start here.
    /// </summary>
    static T Add<T>(string name, Transform parent, bool active = true) where T : Component
    {
        return Obj(name, parent, active).AddComponent<T>();
    }

    /// <summary>
    /// Each label gets a ContentSizeFitter and defaults to empty text. Program's Texts skips empty
    /// texts when it prints a screen.
    /// </summary>
    static Text Label(string name, Transform parent, string text = "")
    {
        Text label = Add<Text>(name, parent);
        label.gameObject.AddComponent<ContentSizeFitter>();
        label.text = text;
        return label;
    }

    /// <summary>
    /// The Image gives the button a graphic on the same object.
    /// </summary>
    static Button Btn(string name, Transform parent, bool active = true)
    {
        Button button = Add<Button>(name, parent, active);
        button.gameObject.AddComponent<Image>();
        return button;
    }

    /// <summary>
    /// Only names are set, numbered from 1: Sprites("title", 6) gives title1 … title6.
    /// </summary>
    static Sprite[] Sprites(string name, int count)
    {
        Sprite[] sprites = new Sprite[count];
        for (int i = 0; i < count; i++) sprites[i] = new Sprite { name = name + (i + 1) };
        return sprites;
    }

    static AudioClip Clip(string name, float length) { return new AudioClip { name = name, length = length }; }

    /// <summary>
    /// Each block prefab is a Star under "Prefabs" with a color index. Build passes 0–4 for the
    /// five colors and -1 for the cell background.
    /// </summary>
    static GameObject Block(string name, int color, Transform prefabs)
    {
        Star star = Add<Star>(name, prefabs);
        star.color = color;
        star.gameObject.AddComponent<Image>();
        return star.gameObject;
    }

    public static void Build()
    {
        // "Prefabs" is a root that Build never activates, so every prefab below it stays inactive
        // in the hierarchy.
        Transform prefabs = Obj("Prefabs").transform;
        // The root must be named "Canvas": GameCtrl.OpenToastUI and Program.Show look it up by
        // that name.
        GameObject canvasObj = Obj("Canvas");
        canvasObj.AddComponent<Canvas>();
        canvasObj.AddComponent<Camera>();
        Transform canvas = canvasObj.transform;

        ToastUI toast = Add<ToastUI>("Toast", prefabs);
        toast.gameObject.AddComponent<CanvasGroup>();
        // The toast's toast field points at its own GameObject.
        toast.toast = toast.gameObject;
        toast.titleMaxWidth = 600;
        toast.contentMaxWidth = 800;
        toast.textTitle = Label("title", toast.transform);
        toast.textContent = Label("content", toast.transform);

        // A single row prefab serves as itemPrefab for both cash pads (low and high tab) below.
        ClockInCashItem row = Add<ClockInCashItem>("CashItem", prefabs);
        row.imgBgDisabled = Add<Image>("bgDisabled", row.transform);
        row.imgBgSelected = Add<Image>("bgSelected", row.transform);
        row.imgBgNormal = Add<Image>("bgNormal", row.transform);
        row.textTitle = Label("title", row.transform);
        row.textMoney = Label("money", row.transform);
        row.btnCash = Btn("btnCash", row.transform);
        row.colorDisabledMoney = new Color(0.6f, 0.6f, 0.6f);
        row.colorSelectedMoney = new Color(1, 0.3f, 0.2f);
        row.colorNormalMoney = new Color(0.2f, 0.2f, 0.2f);

        // Of the screens under Canvas, only loadingUI and HelpUI start active. The others start
        // closed until GameCtrl opens them.
        GameObject loading = Obj("loadingUI", canvas);
        Slider loadingSlider = Add<Slider>("slider", loading.transform);
        Text versionText = Label("version", loading.transform);
        GameObject wxLoading = Obj("wXLoadingUI", canvas, false);
        Label("tips", wxLoading.transform, "微信登录中…");

        GameObject mainUI = Obj("mainUI", canvas, false);
        Transform bg = Obj("bg", mainUI.transform).transform;
        Transform starGrid = Obj("starGrid", mainUI.transform).transform;
        Image board = starGrid.gameObject.AddComponent<Image>();
        Text redMoney = Label("redMoney", mainUI.transform, "0");
        Text goldMoney = Label("goldMoney", mainUI.transform, "0");
        // EffectsManager flies icons to these two counters and starts "+n" text from them. Their
        // positions therefore set where the animations end.
        redMoney.transform.localPosition = new Vector3(-300, 850);
        goldMoney.transform.localPosition = new Vector3(300, 850);
        GameObject hand = Obj("hand", mainUI.transform);
        GameObject guideHand = Obj("guideHand", mainUI.transform, false);
        // The flow close button sits directly under Canvas, not under mainUI, and starts hidden.
        Button flowCloseBtn = Btn("flowCloseBtn", canvas, false);

        // PassUI has three panels (pass, energy, not enough energy) and a shared close button. The
        // first and third panels each have their own content and energy labels.
        PassUI pass = Add<PassUI>("passUI", canvas, false);
        pass.passPanel = Obj("passPanel", pass.transform);
        pass.contentText = Label("content", pass.passPanel.transform);
        pass.nextLvBtn = Btn("nextLvBtn", pass.passPanel.transform);
        pass.energyPanel = Obj("energyPanel", pass.transform);
        pass.energyAddText = Label("energyAdd", pass.energyPanel.transform);
        pass.receiveBtn = Btn("receiveBtn", pass.energyPanel.transform);
        pass.notEnergyPanel = Obj("notEnergyPanel", pass.transform);
        pass.contentText1 = Label("content", pass.notEnergyPanel.transform);
        pass.energyAddText1 = Label("energyAdd", pass.notEnergyPanel.transform);
        pass.getNowBtn = Btn("getNowBtn", pass.notEnergyPanel.transform);
        pass.closeBtn = Btn("closeBtn", pass.transform);

        // RedPacketUI gets six title sprites, six raiders sprites and two get sprites. The give-up
        // button starts hidden.
        RedPacketUI redPacket = Add<RedPacketUI>("redPacketUI", canvas, false);
        redPacket.titleImg = Add<Image>("title", redPacket.transform);
        redPacket.methodImage = Add<Image>("method", redPacket.transform);
        redPacket.getBtn = Btn("getBtn", redPacket.transform);
        redPacket.giveupBtn = Btn("giveupBtn", redPacket.transform, false);
        redPacket.titleSpriteArr = Sprites("title", 6);
        redPacket.raidersSpriteArr = Sprites("raiders", 6);
        redPacket.GetSpriteArr = Sprites("get", 2);

        ReceiveCompleteUI receive = Add<ReceiveCompleteUI>("receiveCompleteUI", canvas, false);
        receive.dlg = Obj("dlg", receive.transform);
        receive.imgTitle = Add<Image>("title", receive.dlg.transform);
        receive.content = Add<Image>("content", receive.dlg.transform);
        receive.fg = Add<Image>("fg", receive.dlg.transform);
        receive.objReceiveInfo = Obj("receiveInfo", receive.dlg.transform);
        receive.textReceiveNum = Label("num", receive.objReceiveInfo.transform);
        receive.goldBullionObj = Obj("goldBullion", receive.dlg.transform);
        receive.goldBullionText = Label("num", receive.goldBullionObj.transform);
        receive.sureBtn = Btn("sureBtn", receive.dlg.transform);

        TurntableUI turntable = Add<TurntableUI>("luckyTurntableUI", canvas, false);
        turntable.btnBack = Btn("btnBack", turntable.transform);
        turntable.startTurnBackBtn = Btn("startTurnBackBtn", turntable.transform);
        turntable.surplusCountText = Label("surplusCount", turntable.transform);
        turntable.turntableitem = Obj("turntable", turntable.transform);
        turntable.chooseImg = Obj("chooseImg", turntable.transform, false);

        // The withdraw screen opens on the low tab. The high tab and the settings button start
        // inactive.
        CashUI cash = Add<CashUI>("withdrawUI", canvas, false);
        cash.btnSettings = Btn("btnSettings", cash.transform, false);
        cash.backBtn = Btn("backBtn", cash.transform);
        ContentCashLow low = Add<ContentCashLow>("ContentCashLow", cash.transform);
        low.gameObject.AddComponent<ContentSizeFitter>();
        low.objUserInfoPad = Obj("userInfo", low.transform);
        low.objCashPad = Obj("cashPad", low.transform);
        low.objCashPad.AddComponent<PadCashLow>().itemPrefab = row;
        low.objCashDescPad = Obj("descPad", low.transform);
        low.objCashDescPad.AddComponent<ContentSizeFitter>();
        low.textCashDesc = Label("desc", low.objCashDescPad.transform);
        low.btnCash = Btn("btnCash", low.transform);
        // The clock-in tab; both tabs listen to the same cash event with different data.
        ContentCashHigh high = Add<ContentCashHigh>("ContentCashHigh", cash.transform, false);
        high.gameObject.AddComponent<ContentSizeFitter>();
        high.objUserInfoPad = Obj("userInfo", high.transform);
        high.objClockInPad = Obj("clockIn", high.transform);
        high.objCashPad = Obj("cashPad", high.transform);
        high.objCashPad.AddComponent<PadCashHigh>().itemPrefab = row;
        high.objCashDescPad = Obj("descPad", high.transform);
        high.objCashDescPad.AddComponent<ContentSizeFitter>();
        high.textCashDesc = Label("desc", high.objCashDescPad.transform);
        high.btnCash = Btn("btnCash", high.transform);

        GameObject accelerateTips = Obj("accelerateTipsUI", canvas, false);

        PrivacyPolicyUI privacy = Add<PrivacyPolicyUI>("privacyPolicyUI", canvas, false);
        privacy.closeBtns = Btn("closeBtn", privacy.transform);
        privacy.content = (RectTransform)Obj("content", privacy.transform).transform;
        privacy.infoText = Label("info", privacy.content);

        UserAgreementUI agreement = Add<UserAgreementUI>("userAgreementUI", canvas, false);
        agreement.closeBtns = Btn("closeBtn", agreement.transform);
        agreement.content = (RectTransform)Obj("content", agreement.transform).transform;
        agreement.infoText = Label("info", agreement.content);

        UpdateVersionUI update = Add<UpdateVersionUI>("versionUpdateUI", canvas, false);
        update.checkUpObj = Obj("checkUp", update.transform);
        update.downLoadBtn = Btn("downLoadBtn", update.checkUpObj.transform);
        update.upObj = Obj("up", update.transform, false);
        update.pro = Label("progress", update.upObj.transform);

        // The help guide starts inactive. Its only step target is the board image on starGrid.
        HelpUI help = Add<HelpUI>("HelpUI", canvas);
        Guide guide = Add<Guide>("guide", help.transform, false);
        guide.gameObject.AddComponent<Image>();
        guide.gameObject.AddComponent<EventPermeate>();
        HelpInfoPanel panel = Add<HelpInfoPanel>("info", guide.transform);
        panel.titleText = Label("title", panel.transform);
        panel.infoText = Label("info", panel.transform);
        panel.clickText = Label("click", panel.transform, "我知道了");
        help.helpObj = guide.gameObject;
        help.guide = guide;
        help.helpInfoPanel = panel;
        help.helpBtn = Btn("helpBtn", guide.transform);
        help.stepTargets = new[] { board };

        // EffectsManager, MySentManager, AudioCtrl, DownLoadTool and GameManager are roots, not
        // children of Canvas, so each stays inactive until its own SetActive below.
        EffectsManager effects = Add<EffectsManager>("EffectsManager", null);
        effects.redIconPrefab = Add<Image>("redIcon", prefabs).gameObject;
        effects.goldIconPrefab = Add<Image>("goldIcon", prefabs).gameObject;
        effects.addTextPrefab = Add<Text>("addText", prefabs);

        GameObject sent = Obj("MySentManager");
        sent.AddComponent<MySentManager>();

        AudioCtrl audio = Add<AudioCtrl>("AudioCtrl", null);
        // Three combo clips of 1 s each. The other effect clips run 0.3–2 s.
        audio.combos = new[] { Clip("combo1", 1), Clip("combo2", 1), Clip("combo3", 1) };
        audio.reward = Clip("reward", 1.5f);
        audio.win = Clip("win", 2);
        audio.clear = Clip("clear", 0.5f);
        audio.select = Clip("select", 0.3f);
        audio.bgmAS = Add<AudioSource>("bgm", audio.transform);
        audio.effectsAS = Add<AudioSource>("effects", audio.transform);
        audio.onClickAS = Add<AudioSource>("click", audio.transform);

        DownLoadTool download = Add<DownLoadTool>("DownLoadTool", null);

        // GameManager and GameCtrl share one object, so both start when it is activated last.
        GameObject gameObj = Obj("GameManager");
        GameManager game = gameObj.AddComponent<GameManager>();
        GameCtrl ctrl = gameObj.AddComponent<GameCtrl>();
        // The board is 10 rows by 10 columns.
        game.MAX_ROW = 10;
        game.MAX_COL = 10;
        game.starGrid = starGrid;
        game.bg = bg;
        game.redStarPrefab = Block("redStar", 0, prefabs);
        game.blueStarPrefab = Block("blueStar", 1, prefabs);
        game.yellowStarPrefab = Block("yellowStar", 2, prefabs);
        game.purpleStarPrefab = Block("purpleStar", 3, prefabs);
        game.greenStarPrefab = Block("greenStar", 4, prefabs);
        game.starBg = Block("starBg", -1, prefabs);
        game.guideHand = guideHand;
        game.hand = hand;
        game.flowCloseBtn = flowCloseBtn;
        game.redMoneyText = redMoney;
        game.goldMoneyText = goldMoney;
        ctrl.loadingUI = loading;
        ctrl.loadingSlider = loadingSlider;
        ctrl.versionText = versionText;
        ctrl.wXLoadingUI = wxLoading;
        ctrl.mainUI = mainUI;
        ctrl.passUI = pass.gameObject;
        ctrl.redPacketUI = redPacket.gameObject;
        ctrl.receiveCompleteUI = receive.gameObject;
        ctrl.luckyTurntableUI = turntable.gameObject;
        ctrl.withdrawUI = cash.gameObject;
        ctrl.accelerateTipsUI = accelerateTips;
        ctrl.privacyPolicyUI = privacy.gameObject;
        ctrl.userAgreementUI = agreement.gameObject;
        ctrl.versionUpdateUI = update.gameObject;
        ctrl.toastPrefab = toast.gameObject;

        // Roots are activated in this order, with GameManager's object last. By the time
        // GameManager and GameCtrl start, the canvas, the managers and EffectsManager (whose
        // instance is set in Awake) are already active.
        canvasObj.SetActive(true);
        sent.SetActive(true);
        audio.gameObject.SetActive(true);
        download.gameObject.SetActive(true);
        effects.gameObject.SetActive(true);
        gameObj.SetActive(true);
    }
}
