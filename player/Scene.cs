using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Builds the game's scene as the editor would have saved it: every object the scripts reach, with
/// their fields wired, the buttons' OnClick targets, the prefabs and the animation events. Art is
/// blank placeholders: sprites and textures carry only a name.
/// </summary>
public class Scene {
    public const int Styles = 20;

    public Game game;
    public Shop shop;
    public GachaPanel gachaPanel;
    public MovableUIParent dailyRewardsPanel;
    public Tutorial tutorial;
    public LocalizationManager localization;
    public BigButtonManager bigButtons;
    public Camera camera;
    public GameObject eventSystem;
    public readonly Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();

    Transform mainCanvas;

    public static Scene Build() {
        Scene scene = new Scene();
        scene.Create();
        return scene;
    }

    // ---- helpers ----

    static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, float z = 0) {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    static GameObject Ui(string name, Transform parent, float x = 0, float y = 0) {
        GameObject go = new GameObject(name, typeof(RectTransform));
        if (parent != null) go.transform.SetParent(parent, false);
        ((RectTransform)go.transform).anchoredPosition = new Vector2(x, y);
        return go;
    }

    Sprite Sp(string name) {
        if (!sprites.TryGetValue(name, out Sprite sprite)) {
            sprite = new Sprite();
            sprite.name = name;
            sprites[name] = sprite;
        }
        return sprite;
    }

    static Texture Tex(string name) {
        Texture2D texture = new Texture2D(4, 4);
        texture.name = name;
        return texture;
    }

    SpriteRenderer Sprite(GameObject go, string sprite) {
        SpriteRenderer renderer = go.AddComponent<SpriteRenderer>();
        renderer.sprite = Sp(sprite);
        return renderer;
    }

    Image Img(GameObject go, string sprite = null) {
        Image image = go.AddComponent<Image>();
        if (sprite != null) image.sprite = Sp(sprite);
        return image;
    }

    static Text Txt(string name, Transform parent, string text = "", float x = 0, float y = 0) {
        Text t = Ui(name, parent, x, y).AddComponent<Text>();
        t.text = text;
        return t;
    }

    GameObject Btn(string name, Transform parent, float x, float y, params UnityAction[] actions) {
        GameObject go = Ui(name, parent, x, y);
        Img(go, name);
        Button button = go.AddComponent<Button>();
        foreach (UnityAction action in actions) button.onClick.AddListener(action);
        return go;
    }

    /// <summary>
    /// A panel element that slides between its placed (target) position and an off-screen start.
    /// </summary>
    static MovableUI Movable(GameObject go, float startY = -2500f) {
        MovableUI movable = go.AddComponent<MovableUI>();
        Vector2 placed = ((RectTransform)go.transform).anchoredPosition;
        movable.startPosition = new Vector3(placed.x, startY, 0);
        return movable;
    }

    static MovableUIParent Panel(string name, Transform parent, params GameObject[] elements) {
        MovableUIParent panel = Ui(name, parent).AddComponent<MovableUIParent>();
        foreach (GameObject element in elements) {
            MovableUI movable = element.GetComponent<MovableUI>() ?? Movable(element);
            panel.elements.Add(movable);
        }
        return panel;
    }

    static CanvasScaler Canvas(string name) {
        return Ui(name, null).AddComponent<CanvasScaler>();
    }

    static ParticleSystem Particles(string name, Transform parent = null) {
        return Obj(name, parent).AddComponent<ParticleSystem>();
    }

    static AudioSource Audio(Transform parent, string name) {
        return Obj(name, parent).AddComponent<AudioSource>();
    }

    static List<AudioSource> Audios(Transform parent, string name, int count) {
        List<AudioSource> list = new List<AudioSource>();
        for (int i = 0; i < count; i++) list.Add(Audio(parent, name + i));
        return list;
    }

    // ---- the scene ----

    void Create() {
        GameObject cameraObject = Obj("Main Camera", null, 0, 0, -10);
        cameraObject.tag = "MainCamera";
        camera = cameraObject.AddComponent<Camera>();
        camera.orthographicSize = 5;

        eventSystem = Obj("EventSystem");
        eventSystem.AddComponent<EventSystem>();

        GameObject gameObject = Obj("Game");
        game = gameObject.AddComponent<Game>();
        bigButtons = gameObject.AddComponent<BigButtonManager>();
        gameObject.AddComponent<SwipeManager>();
        gameObject.AddComponent<SmoothShake>();
        gameObject.AddComponent<TouchDetector>();
        game.eventSystem = eventSystem;

        CanvasScaler mainScaler = Canvas("MainCanvas");
        mainCanvas = mainScaler.transform;
        CanvasScaler whiteScaler = Canvas("WhitePanelCanvas");
        CanvasScaler collectablesScaler = Canvas("CollectablesCanvas");
        CanvasScaler dailyScaler = Canvas("DailyRewardsCanvas");

        AudioController audio = CreateAudio();
        game.audioController = audio;

        // Backgrounds, splash, white panel, red flash.
        game.gameBgs = new[] { Tex("game_bg1"), Tex("game_bg2"), Tex("game_bg3") };
        game.loseBg = Tex("lose_bg");
        game.menuBg = Tex("menu_bg");
        game.shopBg = Tex("shop_bg");
        GameObject gameBackground = Obj("GameBackground", null, 0, 0, 10);
        game.gameBackground = gameBackground.AddComponent<MeshRenderer>();
        GameObject movingBackground = Obj("MovingBackground", null, 0, 0, 11);
        game.movingBackground = movingBackground.AddComponent<MeshRenderer>();
        MovingBackground mover = movingBackground.AddComponent<MovingBackground>();
        mover.menu = game.menuBg;
        mover.shop = game.shopBg;
        mover.lose = game.loseBg;

        GameObject splash = Obj("SplashScreen", null, 0, 0, -5);
        splash.AddComponent<MeshRenderer>().enabled = false;
        game.splashScreen = splash.AddComponent<SplashScreen>();

        game.whitePanel = (RectTransform)Ui("WhitePanel", whiteScaler.transform, 0, -313).transform;
        Img(game.whitePanel.gameObject, "white_panel");
        game.whitePanelPosStart = -313f;
        game.whitePanelPosLose = -969f;
        game.whitePanelPosHide = -1000f;

        GameObject red = Ui("RedPanel", mainCanvas);
        Img(red, "red_panel");
        red.AddComponent<Animator>();
        game.red = red.AddComponent<RedPanel>();
        red.SetActive(false);

        CreateProps();
        CreateRolls();
        CreateTutorial();
        CreateTexts(collectablesScaler.transform);
        CreateMenu();
        CreateLoseScreen();
        CreateContinuePanel();
        CreateShop();
        CreateGacha();
        CreateDailyRewards(dailyScaler.transform);
        CreateServices(mainScaler, whiteScaler, collectablesScaler, dailyScaler);
        CreateDecorations();
    }

    AudioController CreateAudio() {
        GameObject go = Obj("Audio");
        AudioController audio = go.AddComponent<AudioController>();
        Transform t = go.transform;
        audio.menuTrackSource = Audio(t, "menuTrack");
        audio.buttonSource = Audio(t, "button");
        audio.gameplayTrackSource = Audio(t, "gameplayTrack");
        audio.loseSource = Audio(t, "lose");
        audio.loseTrackSource = Audio(t, "loseTrack");
        audio.restartSource = Audio(t, "restart");
        audio.shopItemSource = Audio(t, "shopItem");
        audio.buyingSource = Audio(t, "buying");
        audio.swooshIn = Audio(t, "swooshIn");
        audio.swooshOut = Audio(t, "swooshOut");
        audio.toasterPush = Audio(t, "toasterPush");
        audio.toasterLamp = Audio(t, "toasterLamp");
        audio.toasterFinishedLose = Audio(t, "toasterFinishedLose");
        audio.toasterFinishedWin = Audio(t, "toasterFinishedWin");
        audio.toasterFinishedLoseR2 = Audio(t, "toasterFinishedLoseR2");
        audio.toasterFinishedWinR2 = Audio(t, "toasterFinishedWinR2");
        audio.toasterHold = Audio(t, "toasterHold");
        audio.gift = Audio(t, "gift");
        audio.chops = Audios(t, "chop", 3);
        audio.coins = Audios(t, "coin", 3);
        audio.potatos = Audios(t, "potato", 3);
        audio.carrotChops = Audios(t, "carrotChop", 3);
        return audio;
    }

    /// <summary>
    /// The board and the props start above the screen; Game.Show drops them in.
    /// </summary>
    void CreateProps() {
        GameObject board = Obj("Board", null, 0, 12, 1);
        Board boardView = board.AddComponent<Board>();
        boardView.full1 = Sprite(Obj("full1", board.transform, 0, 0.5f), "board_full1");
        boardView.full2 = Sprite(Obj("full2", board.transform, 0, -0.5f), "board_full2");
        boardView.part1 = Sprite(Obj("part1", board.transform, 0, 0.1f), "board_part1");
        boardView.part2 = Sprite(Obj("part2", board.transform, 0, -2.1f), "board_part2");
        game.board = board;

        game.knife = Prop("knife", 2.2f);
        game.onion = Prop("onion", -2.2f);
        game.chopstickLeft = Prop("chopstickLeft", -2.5f);
        game.chopstickRight = Prop("chopstickRight", 2.5f);
        game.chopstickPodium = Prop("chopstickPodium", 2.4f);
        game.mushroomLeft = Prop("mushroomLeft", -1.9f);
        game.mushroomRight = Prop("mushroomRight", 1.9f);
        game.halfBoardTop = Obj("halfBoardTop", null, 0, 12);
        game.halfBoardBottom = Obj("halfBoardBottom", null, 0, 12);

        GameObject clock = Obj("Clock", null, 1.8f, 12, 0);
        Sprite(clock, "clock");
        Clock clockView = clock.AddComponent<Clock>();
        clockView.arrow = Obj("arrow", clock.transform).transform;
        clockView.redBack = Obj("redBack", clock.transform);
        clockView.redBack.SetActive(false);
        game.clock = clock;

        game.tentacle = Tentacle("tentacle", 0, 12.7f);
        game.tentacleLeft = Tentacle("tentacleLeft", -9f, 0);
        game.tentacleRight = Tentacle("tentacleRight", 9f, 0);
        TentacleView tentacles = Obj("TentacleView").AddComponent<TentacleView>();
        tentacles.tentacleRenderers.Add(game.tentacle.GetComponent<SpriteRenderer>());
        tentacles.tentacleRenderers.Add(game.tentacleLeft.GetComponent<SpriteRenderer>());
        tentacles.tentacleRenderers.Add(game.tentacleRight.GetComponent<SpriteRenderer>());
        for (int i = 1; i <= Styles; i++) tentacles.tentacleShopSprites.Add(Sp("hand" + i));

        GameObject coin = Obj("Coin", null, 0, 6);
        coin.tag = "Coin";
        Sprite(coin, "coin");
        coin.AddComponent<BoxCollider2D>().size = new Vector2(0.6f, 0.6f);
        coin.AddComponent<Coin>().originalSprite = Sp("coin");
        coin.AddComponent<PerlinShake>();
        EngineHost.MarkPrefab(coin);
        game.CoinPrefab = coin;

        GameObject coinSplash = Obj("CoinSplash", null, 0, 100);
        coinSplash.AddComponent<Animator>();

        GameObject newRecord = Obj("NewRecord");
        game.newRecord = newRecord.AddComponent<NewRecord>();
        game.newRecord.guy = Obj("NewRecordGuy", null, -1, 8.3f);
        game.newRecord.text = Obj("NewRecordText", null, 1, 8.3f);
    }

    GameObject Prop(string name, float x) {
        GameObject prop = Obj(name, null, x, 12, 0);
        Sprite(prop, name);
        prop.AddComponent<PerlinShake>();
        return prop;
    }

    GameObject Tentacle(string name, float x, float y) {
        GameObject tentacle = Obj(name, null, x, y, -4);
        Sprite(tentacle, "hand1");
        tentacle.AddComponent<Returnable>();
        return tentacle;
    }

    void CreateRolls() {
        GameObject slice = Obj("Slice");
        Sprite(slice, "slice");
        EngineHost.MarkPrefab(slice);

        GameObject piece = Obj("RollPiece");
        Sprite(piece, "piece1");
        RollPiece pieceView = piece.AddComponent<RollPiece>();
        for (int i = 1; i <= Styles; i++) pieceView.sprites.Add(Sp("piece" + i));
        piece.AddComponent<PerlinShake>();
        EngineHost.MarkPrefab(piece);

        ParticleSystem sliceParticles = Particles("SliceParticles");
        ParticleSystem sliceParticlesPink = Particles("SliceParticlesPink");

        Transform[] board = Borders("Board");
        PeelsPool potatoPeels = Peels("PotatoPeels", board);
        PeelsPool carrotPeels = Peels("CarrotPeels", board);

        HeadsPool heads = Obj("HeadsPool").AddComponent<HeadsPool>();
        GameObject head = Obj("FishHead");
        Sprite(head, "head1");
        head.AddComponent<FishHead>();
        EngineHost.MarkPrefab(head);
        heads.fishHead = head;
        SetBorders(board, out heads.leftBorder, out heads.rightBorder, out heads.topBorder, out heads.bottomBorder);

        game.roll1 = Roll("Roll1", slice, piece, sliceParticles, sliceParticlesPink, potatoPeels, carrotPeels, heads);
        game.roll2 = Roll("Roll2", slice, piece, sliceParticles, sliceParticlesPink, potatoPeels, carrotPeels, heads);
    }

    /// <summary>
    /// The borders of the board: peels and heads outside them are off the board.
    /// </summary>
    static Transform[] Borders(string name) {
        GameObject borders = Obj(name + "Borders");
        return new[] {
            Obj("left", borders.transform, -1.6f, 0).transform, Obj("right", borders.transform, 1.6f, 0).transform,
            Obj("top", borders.transform, 0, 3.2f).transform, Obj("bottom", borders.transform, 0, -2.6f).transform
        };
    }

    static void SetBorders(Transform[] b, out Transform left, out Transform right, out Transform top, out Transform bottom) {
        left = b[0];
        right = b[1];
        top = b[2];
        bottom = b[3];
    }

    PeelsPool Peels(string name, Transform[] board) {
        PeelsPool pool = Obj(name).AddComponent<PeelsPool>();
        GameObject[] prefabs = new GameObject[4];
        for (int i = 0; i < 4; i++) {
            prefabs[i] = Obj(name + "Peel" + (i + 1));
            Sprite(prefabs[i], "peel" + (i + 1));
            prefabs[i].AddComponent<PotatoPeel>();
            EngineHost.MarkPrefab(prefabs[i]);
        }
        pool.peel1Prefab = prefabs[0];
        pool.peel2Prefab = prefabs[1];
        pool.peel3Prefab = prefabs[2];
        pool.peel4Prefab = prefabs[3];
        SetBorders(board, out pool.leftBorder, out pool.rightBorder, out pool.topBorder, out pool.bottomBorder);
        return pool;
    }

    Roll Roll(string name, GameObject slice, GameObject piece, ParticleSystem particles, ParticleSystem pink,
              PeelsPool potatoPeels, PeelsPool carrotPeels, HeadsPool heads) {
        GameObject go = Obj(name, null, 0, 12, -1);
        Roll roll = go.AddComponent<Roll>();
        roll.game = game;
        roll.slice = slice;
        roll.rollPiecePrefab = piece;
        roll.sliceParticles = particles;
        roll.sliceParticlesPink = pink;
        roll.pieceSize = 0.3f;

        for (int s = 1; s <= Styles; s++) {
            GameObject controllerObject = Obj("RollStyle" + s, go.transform);
            RollController controller = controllerObject.AddComponent<RollController>();
            for (int i = 0; i < 6; i++) {
                controller.sectionList.Add(Obj("section" + i, controllerObject.transform, 0, 0.3f * i));
                controller.baseList.Add(Obj("base" + i, controllerObject.transform, 0, 0.3f * i));
            }
            roll.rollControllers.Add(controller);
        }
        for (int i = 0; i < 3; i++) {
            GameObject sushi = Obj("Sushi" + i, go.transform);
            Sprite(sushi, "sushi" + i);
            roll.sushis.Add(sushi);
        }
        roll.potato = Potato(go.transform, potatoPeels);
        roll.fish = Fish(name, go.transform, heads);
        roll.carrot = Carrot(go.transform, carrotPeels);
        roll.toaster = Toaster(go.transform);
        return roll;
    }

    Potato Potato(Transform roll, PeelsPool peels) {
        GameObject go = Obj("Potato", roll);
        Sprite(go, "potato1");
        Potato potato = go.AddComponent<Potato>();
        potato.potatoBase1 = Sp("potato1");
        potato.potatoBase2 = Sp("potato2");
        potato.potatoBase3 = Sp("potato3");
        potato.peelColor1 = new Color(0.8f, 0.6f, 0.3f, 1);
        potato.peelColor2 = new Color(0.7f, 0.5f, 0.2f, 1);
        potato.peelColor3 = new Color(0.6f, 0.4f, 0.2f, 1);
        potato.potatoFx = Obj("PotatoFx", go.transform);
        GameObject fx = Obj("PeelFx", go.transform, 0.5f, 0.5f);
        fx.AddComponent<Animator>();
        GameObject particles = Particles("PotatoParticles", go.transform).gameObject;
        Transform drop = Obj("DropPeels", go.transform, 2.2f, -2.0f).transform;
        for (int i = 0; i < 11; i++) {
            GameObject frameObject = Obj("Frame" + i, go.transform);
            Sprite(frameObject, "potato_frame" + i);
            PotatoFrame frame = frameObject.AddComponent<PotatoFrame>();
            frame.peelsPool = peels;
            frame.fx = fx;
            frame.particles = particles;
            frame.dropPeelsHere = drop;
            frame.sprite1 = Sp("potato_frame1_" + i);
            frame.sprite2 = Sp("potato_frame2_" + i);
            frame.sprite3 = Sp("potato_frame3_" + i);
            potato.potatoFrames.Add(frame);
        }
        return potato;
    }

    Fish Fish(string rollName, Transform roll, HeadsPool heads) {
        GameObject go = Obj("Fish", roll);
        Sprite(go, "fish1");
        Fish fish = go.AddComponent<Fish>();
        fish.headsPool = heads;
        fish.board = game.board;
        fish.tail = Obj("FishTail" + rollName, null, 1000, 0);
        Sprite(fish.tail, "tail1");
        fish.blood = Obj("Blood" + rollName, null, 1000, 0, 0.5f);
        Sprite(fish.blood, "blood");
        fish.fullFish1 = Sp("fish1"); fish.fullFish2 = Sp("fish2"); fish.fullFish3 = Sp("fish3");
        fish.withoutHeadSprite1 = Sp("fish1_nohead"); fish.withoutHeadSprite2 = Sp("fish2_nohead"); fish.withoutHeadSprite3 = Sp("fish3_nohead");
        fish.withoutTailSprite1 = Sp("fish1_notail"); fish.withoutTailSprite2 = Sp("fish2_notail"); fish.withoutTailSprite3 = Sp("fish3_notail");
        fish.tail1 = Sp("tail1"); fish.tail2 = Sp("tail2"); fish.tail3 = Sp("tail3");
        fish.head1 = Sp("head1"); fish.head2 = Sp("head2"); fish.head3 = Sp("head3");

        GameObject ui = Obj("FishUI" + rollName, null, 1000, 0, -2);
        FishUI fishUI = ui.AddComponent<FishUI>();
        fishUI.arrow = Obj("FishArrow", ui.transform, -1f, 5.5f);
        Sprite(fishUI.arrow, "fish_arrow");
        fishUI.lookAt = go.transform;
        fishUI.fishTime = 1.5f;
        fish.fishUI = fishUI;
        return fish;
    }

    Carrot Carrot(Transform roll, PeelsPool peels) {
        GameObject go = Obj("Carrot", roll);
        Carrot carrot = go.AddComponent<Carrot>();
        carrot.peelsPool = peels;
        carrot.particlesPos = Obj("ParticlesPos", go.transform, 0, -0.3f).transform;
        carrot.carrotMaskTransform = Obj("CarrotMask", go.transform).transform;
        carrot.grater = Obj("Grater", go.transform, 0, 0.3f).transform;
        Sprite(carrot.grater.gameObject, "grater");
        carrot.y_top = Obj("y_top", go.transform, 0, 1f).transform;
        carrot.y_bottom = Obj("y_bottom", go.transform, 0, -1f).transform;
        carrot.y_finish = Obj("y_finish", go.transform, 0, -1.8f).transform;
        carrot.y_effects = Obj("y_effects", go.transform, 0, -0.2f).transform;
        carrot.carrotIm = Obj("CarrotImage", go.transform);
        carrot.radishIm = Obj("RadishImage", go.transform);
        carrot.cheeseIm = Obj("CheeseImage", go.transform);
        Sprite(carrot.carrotIm, "carrot");
        Sprite(carrot.radishIm, "radish");
        Sprite(carrot.cheeseIm, "cheese");
        carrot.carrotImageTransform = carrot.carrotIm.transform;
        carrot.carrotColor = new Color(1f, 0.5f, 0f, 1);
        carrot.radishColor = new Color(0.9f, 0.9f, 0.9f, 1);
        carrot.cheeseColor = new Color(1f, 0.9f, 0.3f, 1);
        carrot.carrotParticles = Particles("CarrotParticles").gameObject;
        carrot.radishParticles = Particles("RadishParticles").gameObject;
        carrot.cheeseParticles = Particles("CheeseParticles").gameObject;
        carrot.particles = carrot.carrotParticles;
        return carrot;
    }

    Toaster Toaster(Transform roll) {
        GameObject go = Obj("Toaster", roll);
        Toaster toaster = go.AddComponent<Toaster>();
        toaster.toast1 = Obj("Toast1", go.transform, 0, 0.33f);
        toaster.toast2 = Obj("Toast2", go.transform, 0, 0);
        toaster.handle = Obj("Handle", go.transform, 1f, -0.04f);
        Img(toaster.toast1, "toast1_1");
        Img(toaster.toast2, "toast1_1");
        Img(toaster.handle, "toaster_handle");
        toaster.barBorder = Obj("BarBorder", go.transform, 0, -1.5f).transform;
        toaster.barGreenTutorial = Img(Obj("BarGreenTutorial", go.transform, 0, -1.5f), "bar_green");
        toaster.barGreenCommon = Img(Obj("BarGreenCommon", go.transform, 0, -1.5f), "bar_green");
        toaster.barRed = Img(Obj("BarRed", go.transform, 0, -1.5f), "bar_red");
        toaster.lamp = Img(Obj("Lamp", go.transform, -1f, 1f), "lamp_grey");
        toaster.liteToastSprite = Sp("toast1_1");
        toaster.darkToastSprite = Sp("toast1_2");
        toaster.greyLamp = Sp("lamp_grey");
        toaster.greenLamp = Sp("lamp_green");
        toaster.redLamp = Sp("lamp_red");
        toaster.y_unloaded = Obj("y_unloaded", go.transform, 0, 0).transform;
        toaster.y_loaded = Obj("y_loaded", go.transform, 0, -0.5f).transform;
        toaster.tutorialHighlight = Obj("ToasterHighlight", go.transform);
        toaster.tutorialHighlight.SetActive(false);
        GameObject canvas = Obj("Canvas", go.transform);
        toaster.top1 = Img(Obj("toaster_top1", canvas.transform), "toaster_top1");
        toaster.top2 = Img(Obj("toaster_top2", canvas.transform), "toaster_top2");
        toaster.top3 = Img(Obj("toaster_top3", canvas.transform), "toaster_top3");
        toaster.bottom = Img(Obj("toaster_bottom", canvas.transform), "toaster_bottom");
        toaster.toast1_1 = Sp("toast1_1"); toaster.toast1_2 = Sp("toast1_2");
        toaster.toast2_1 = Sp("toast2_1"); toaster.toast2_2 = Sp("toast2_2");
        toaster.toast3_1 = Sp("toast3_1"); toaster.toast3_2 = Sp("toast3_2");
        return toaster;
    }

    void CreateTutorial() {
        tutorial = Obj("Tutorial").AddComponent<Tutorial>();
        tutorial.swipeAnimation = Obj("SwipeHint", tutorial.transform);
        tutorial.tapAnimation = Obj("TapHint", tutorial.transform);
        tutorial.fastTapAnimation = Obj("FastTapHint", tutorial.transform);
        tutorial.carrotTutorialAnimation = Obj("CarrotHint", tutorial.transform);
        tutorial.toasterTutorialAnimation = Obj("ToasterHint", tutorial.transform);
        Animator hint = tutorial.toasterTutorialAnimation.AddComponent<Animator>();
        game.tutorial = tutorial;
        game.roll1.toaster.tutorialAnim = hint;
        game.roll2.toaster.tutorialAnim = hint;
    }

    void CreateTexts(Transform collectables) {
        game.collectedMain = Txt("CollectedMain", collectables, "0", 0, 880);
        Movable(game.collectedMain.gameObject, 1500);
        game.collectedLose = Txt("CollectedLose", mainCanvas, "0", 300, 880);
        game.collectedShop = Txt("CollectedShop", mainCanvas, "0", 300, 860);
        game.lastScoreText = Txt("LastScoreText", mainCanvas, "0", 0, 700);
        game.bestScoreText = Txt("BestScoreText", mainCanvas, "0", 0, 600);
    }

    void CreateMenu() {
        GameObject bubble = Ui("MenuBubble", mainCanvas, 0, 300);
        Img(bubble, "menu_bubble");
        GameObject coin = Ui("MenuCoin", mainCanvas, -120, 880);
        Img(coin, "coin");
        coin.AddComponent<CoinAnimation>().anim = coin.AddComponent<Animator>();
        Movable(coin, 1500);

        GameObject guyButton = Btn("GuyButton", mainCanvas, 0, -300);
        guyButton.AddComponent<Animator>();
        GuyTapAnimation guyTap = guyButton.AddComponent<GuyTapAnimation>();
        guyTap.movableScript = Movable(guyButton);
        guyButton.GetComponent<Button>().onClick.AddListener(guyTap.Pressed);

        GameObject leaderboard = Btn("LeaderboardButton", mainCanvas, -300, -700);
        Leaderboard board = leaderboard.AddComponent<Leaderboard>();
        leaderboard.GetComponent<Button>().onClick.AddListener(board.Pressed);

        game.mainMenu = Panel("MainMenu", mainCanvas,
            bubble,
            Btn("PlayButton", mainCanvas, 0, -100, game.Restart),
            shopButton = Btn("ShopButton", mainCanvas, 300, -700, game.ShowShop),
            leaderboard, guyButton, coin, game.collectedMain.gameObject);

        MainMenu view = Obj("MainMenuView").AddComponent<MainMenu>();
        view.MainMenuBubble = (RectTransform)bubble.transform;
        view.CollectedText = game.collectedMain.gameObject;
        view.Coin = coin;
        view.Logo = Obj("Logo", null, 0, 3.5f);
        Sprite(view.Logo, "logo");
        view.Logo.AddComponent<SineAngle>();
        view.Guy = Obj("MenuGuy", null, 0, -3.7f);
        Sprite(view.Guy, "guy");

        MenuController controller = Obj("MenuController").AddComponent<MenuController>();
        controller.mainMenu = view;
        controller.splashScreen = game.splashScreen;
    }

    void CreateLoseScreen() {
        GameObject bubble = Ui("LoseBubble", mainCanvas, 0, 175);
        Img(bubble, "lose_bubble");
        GameObject replay = Btn("ReplayButton", mainCanvas, 250, -500);
        GameObject centerReplay = Btn("CenterReplayButton", mainCanvas, 0, -500);
        foreach (GameObject button in new[] { replay, centerReplay }) {
            DisableButtonAfterTap disable = button.AddComponent<DisableButtonAfterTap>();
            button.GetComponent<Button>().onClick.AddListener(disable.Disable);
            button.GetComponent<Button>().onClick.AddListener(game.Restart);
            game.buttonsToEnable.Add(button.GetComponent<Button>());
        }
        GameObject gacha = Btn("GachaButton", mainCanvas, -250, -500, () => game.ShowGacha("gacha"));
        GameObject video = videoButton = Btn("VideoButton", mainCanvas, -250, -500);
        GameObject gift = Btn("GiftButton", mainCanvas, -250, -500, () => game.ShowGacha("gift"));
        GameObject share = Btn("ShareButton", mainCanvas, 300, -800);
        ShareButton shareButton = share.AddComponent<ShareButton>();
        share.GetComponent<Button>().onClick.AddListener(shareButton.Pressed);
        GameObject loseCoin = Ui("LoseCoin", mainCanvas, 180, 880);
        Img(loseCoin, "coin");

        game.loseScreen = Panel("LoseScreen", mainCanvas,
            bubble, replay, centerReplay, gacha, video, gift, share,
            homeButton = Btn("HomeButton", mainCanvas, -300, -800, game.ShowMainMenu),
            loseShopButton = Btn("LoseShopButton", mainCanvas, 0, -800, game.ShowShop),
            game.collectedLose.gameObject, game.lastScoreText.gameObject, game.bestScoreText.gameObject, loseCoin);

        bigButtons.gatchaButton = gacha;
        bigButtons.videoButton = video;
        bigButtons.giftButton = gift;
        bigButtons.rightReplayButton = replay;
        bigButtons.centerReplayButton = centerReplay;
        gacha.SetActive(false);
        video.SetActive(false);
        gift.SetActive(false);
        replay.SetActive(false);

        LoseScreen view = Obj("LoseScreenView").AddComponent<LoseScreen>();
        view.LoseScreenBubble = (RectTransform)bubble.transform;
        view.CollectedText = (RectTransform)game.collectedLose.transform;
        view.Coin = loseCoin;
        view.Logo = Obj("LoseLogo", null, 0, 8);
        view.Guy = Obj("LoseGuy", null, 0, -8);
        view.restart = centerReplay;
    }

    void CreateContinuePanel() {
        GameObject bubble = Ui("ContinueBubble", mainCanvas, 0, 200);
        Img(bubble, "continue_bubble");
        continueQuestion = Txt("ContinueQuestion", bubble.transform, "CONTINUE?");
        game.continuePanel = Panel("ContinuePanel", mainCanvas,
            bubble,
            continueVideoButton = Btn("ContinueVideoButton", mainCanvas, 0, -200),
            Btn("ContinueNoButton", mainCanvas, 0, -450, game.NoContinue));
    }

    Text continueQuestion;
    GameObject shopButton, loseShopButton, homeButton, videoButton, continueVideoButton, shopVideoButton;

    void CreateShop() {
        GameObject shopObject = Obj("Shop");
        shop = shopObject.AddComponent<Shop>();
        shop.game = game;
        game.shop = shop;

        GameObject bubble = Ui("ShopBubble", mainCanvas, 0, 600);
        Img(bubble, "shop_bubble");
        bubble.AddComponent<SineMoveRect>()._is_ver = 1;
        GameObject videoButton = shopVideoButton = Btn("ShopVideoButton", mainCanvas, 300, 400);
        videoButton.AddComponent<ButtonShake>();
        GameObject rollTabButton = Btn("RollTabButton", mainCanvas, 200, 300, shop.ShowRollTab);
        GameObject handTabButton = Btn("HandTabButton", mainCanvas, -200, 300, shop.ShowHandTab);
        GameObject window = Ui("HandsWindow", mainCanvas, 0, 0);
        game.handsWindow = window;

        game.shopScreen = Panel("ShopScreen", mainCanvas,
            bubble, videoButton, rollTabButton, handTabButton, window,
            Btn("ShopHomeButton", mainCanvas, -300, 800, game.ShowMainMenu),
            game.collectedShop.gameObject);

        shop.goodsTypeButton = Ui("GoodsTypeButton", bubble.transform);
        shop.yesNoPanel = Ui("YesNoPanel", bubble.transform);
        shop.yesNoText = Txt("YesNoText", shop.yesNoPanel.transform);
        shop.mainPanel = Ui("ShopMainPanel", bubble.transform);
        shop.mainBubble = Ui("ShopMainBubble", bubble.transform);
        shop.moneyBubble = Ui("ShopMoneyBubble", bubble.transform);
        shop.moneyText = Txt("ShopMoneyText", shop.moneyBubble.transform);
        shop.guyMouth = Ui("ShopGuyMouth", bubble.transform);
        shop.funMouth = Sp("mouth_fun");
        shop.sadMouth = Sp("mouth_sad");
        shop.shopButtonMain = shopButton.GetComponent<Image>();
        shop.shopButtonLose = loseShopButton.GetComponent<Image>();
        shop.buttonEmpty = Sp("button_empty");
        shop.buttonFull = Sp("button_full");
        shop.rollTabOnToggle = Ui("RollTabOn", rollTabButton.transform.parent, 200, 300);
        shop.rollTabOffToggle = rollTabButton;
        shop.handTabOnToggle = Ui("HandTabOn", handTabButton.transform.parent, -200, 300);
        shop.handTabOffToggle = handTabButton;

        GameObject splash = Ui("ShopSplash", mainCanvas);
        splash.AddComponent<Animator>();

        GameObject arrowHint = Ui("ShopArrowHint", window.transform, 0, -300);
        arrowHint.AddComponent<ShopArrow>();

        shop.handTab = Ui("HandTab", window.transform);
        shop.handSnap = ShopRow("Hand", shop.handTab.transform, 0, videoButton, splash, shop.handItems);
        shop.handBoardsPanel = shop.handSnap.gameObject;
        shop.rollTab = Ui("RollTab", window.transform);
        shop.rollSnap = ShopRow("Roll", shop.rollTab.transform, 1, videoButton, splash, shop.rollItems);
        shop.rollBoardsPanel = shop.rollSnap.gameObject;
        shop.rollTabOnToggle.SetActive(false);
        shop.handTabOffToggle.SetActive(false);
    }

    /// <summary>
    /// One tab's scroll row: item i is save entry i; 0 is the random style; hands 2 and 3 are the
    /// Facebook and Instagram rewards.
    /// </summary>
    ScrollSanp ShopRow(string kind, Transform tab, int type, GameObject videoButton, GameObject splash, List<ShopItem> items) {
        GameObject scroll = Ui(kind + "Scroll", tab);
        ScrollRectFixedHandle scrollRect = scroll.AddComponent<ScrollRectFixedHandle>();
        scrollRect.content = (RectTransform)Ui(kind + "Content", scroll.transform).transform;
        scrollRect.horizontalScrollbar = Ui(kind + "Scrollbar", scroll.transform, 0, -400).AddComponent<Scrollbar>();
        for (int i = 0; i <= Styles; i++) {
            GameObject itemObject = Btn(kind + "Item" + i, scrollRect.content, 400 * i, 0);
            itemObject.GetComponent<Image>().sprite = Sp(kind.ToLower() + i);
            itemObject.AddComponent<ShopItemFaderControl>().FadePane = itemObject.AddComponent<CanvasGroup>();
            if (i > 0) {
                GameObject preview = Ui("Preview", itemObject.transform);
                preview.AddComponent<ShopRollJump>();
            }
            GameObject board = Ui("board", Ui("Holder", itemObject.transform).transform);
            Ui("Arrow", board.transform);
            Ui("Lock", board.transform);
            Txt("Text", Ui("Price", board.transform).transform);
            Ui("Facebook", board.transform).SetActive(false);
            Ui("Instagram", board.transform).SetActive(false);
            ShopItem item = itemObject.AddComponent<ShopItem>();
            item.item = itemObject;
            item.rewardedButtonStore = videoButton;
            item.splash = splash;
            item.index = i;
            item.type = type;
            item.isRandom = i == 0;
            item.status = type == 0 && i == 2 ? ItemStatus.facebook : type == 0 && i == 3 ? ItemStatus.instagram : ItemStatus.locked;
            items.Add(item);
        }
        ScrollSanp snap = scroll.AddComponent<ScrollSanp>();
        snap.scrollRect = scrollRect;
        return snap;
    }

    void CreateGacha() {
        GameObject panelObject = Obj("GachaPanel");
        gachaPanel = panelObject.AddComponent<GachaPanel>();
        gachaPanel.game = game;
        game.gachaPanel = gachaPanel;

        GameObject machine = Ui("GachaMachine", mainCanvas, 0, 100);
        gachaPanel.gachaAnimaror = machine.AddComponent<Animator>();
        machine.AddComponent<GachaAnimatorBase>();
        gachaPanel.gachaAnimaror.AddEvent("OpenLeft", 1.5f, "AnimationEnded");
        gachaPanel.gachaAnimaror.AddEvent("OpenRight", 1.5f, "AnimationEnded");
        GameObject gachaGuy = Ui("GachaGuy", mainCanvas, -300, -600);
        gachaPanel.gachaGuyAnimator = gachaGuy.AddComponent<Animator>();
        gachaPanel.gachaBubble = (RectTransform)Ui("GachaBubble", mainCanvas, 0, 700).transform;
        gachaPanel.gachaQuestionButton = Ui("GachaQuestionButton", mainCanvas, 0, -300);
        gachaPanel.gachaPlayButton = Btn("GachaPlayButton", mainCanvas, 0, 5.02f, game.Restart);
        GameObject leftBox = Btn("LeftBox", mainCanvas, -250, 100, gachaPanel.OpenLeftGacha);
        GameObject rightBox = Btn("RightBox", mainCanvas, 250, 100, gachaPanel.OpenRightGacha);
        GameObject home = Btn("GachaHomeButton", mainCanvas, -300, 800, game.ShowMainMenu);

        GameObject[] elements = { machine, gachaGuy, gachaPanel.gachaBubble.gameObject, gachaPanel.gachaQuestionButton,
                                  gachaPanel.gachaPlayButton, leftBox, rightBox, home };
        game.gachaScreen = Panel("GachaScreen", mainCanvas, elements);
        foreach (GameObject element in elements) {
            element.transform.SetParent(game.gachaScreen.transform, false);
        }
        gachaPanel.leftHandBoard = Ui("LeftHandBoard", leftBox.transform);
        gachaPanel.leftRollBoard = Ui("LeftRollBoard", leftBox.transform);
        gachaPanel.leftHandSprite = Img(Ui("LeftHandSprite", leftBox.transform));
        gachaPanel.leftRollSprite = Img(Ui("LeftRollSprite", leftBox.transform));
        gachaPanel.rightHandBoard = Ui("RightHandBoard", rightBox.transform);
        gachaPanel.rightRollBoard = Ui("RightRollBoard", rightBox.transform);
        gachaPanel.rightHandSprite = Img(Ui("RightHandSprite", rightBox.transform));
        gachaPanel.rightRollSprite = Img(Ui("RightRollSprite", rightBox.transform));
        game.gachaScreen.gameObject.SetActive(false);

        gachaPanel.whitePanel = Ui("GachaWhite", mainCanvas).AddComponent<CanvasGroup>();
        gachaPanel.giftBox = Ui("GiftBox", mainCanvas, 0, 0);
        gachaPanel.giftBoxAnimator = gachaPanel.giftBox.AddComponent<Animator>();
        gachaPanel.giftBox.AddComponent<GiftBox>().gachaPanel = gachaPanel;
        gachaPanel.giftBoxAnimator.AddEvent("Show", 1.5f, "GiftBoxAnimationEnd");
        gachaPanel.guy = Ui("GiftGuy", mainCanvas, 0, -600);
        gachaPanel.gachaParticles = Particles("GachaParticles").gameObject;
        gachaPanel.homeButton = (RectTransform)Btn("GiftHomeButton", gachaPanel.guy.transform, -300, -1500, game.ShowMainMenu).transform;
        gachaPanel.playButton = (RectTransform)Btn("GiftPlayButton", gachaPanel.guy.transform, 0, -1500, game.Restart).transform;
        gachaPanel.storeButton = (RectTransform)Btn("GiftStoreButton", gachaPanel.guy.transform, 300, -1500, game.ShowShop).transform;
        gachaPanel.coinsNum = Txt("GiftCoinsText", mainCanvas);
        gachaPanel.handBoard = Ui("GiftHandBoard", mainCanvas);
        gachaPanel.rollBoard = Ui("GiftRollBoard", mainCanvas);
        for (int i = 1; i <= Styles; i++) {
            gachaPanel.handSprites.Add(Sp("hand" + i));
            gachaPanel.rollSprites.Add(Sp("roll" + i));
        }
        GameObject coin = Obj("GachaCoin", null, 1000, 0);
        Sprite(coin, "coin");
        EngineHost.MarkPrefab(coin);
        gachaPanel.coinPrefab = coin;
        bigButtons.gachaPanel = gachaPanel;
    }

    void CreateDailyRewards(Transform canvas) {
        GameObject bubble = Ui("DailyBubble", canvas, 0, 0);
        Img(bubble, "daily_bubble");
        DailyRewards rewards = Obj("DailyRewards").AddComponent<DailyRewards>();
        rewards.backPlateOnCol = new Color(1, 0.8f, 0.2f, 1);
        rewards.circleOnCol = new Color(1, 0.6f, 0, 1);
        rewards.backPlateOffCol = new Color(0.7f, 0.7f, 0.7f, 1);
        rewards.circleOffCol = new Color(0.5f, 0.5f, 0.5f, 1);
        int[] prices = { 10, 20, 30, 40, 50, 100 };
        for (int i = 0; i < prices.Length; i++) {
            GameObject dayObject = Ui("Day" + (i + 1), bubble.transform, -500 + 200 * i, 0);
            RewardDay day = dayObject.AddComponent<RewardDay>();
            day.price = prices[i];
            day.backPlate = Img(Ui("BackPlate", dayObject.transform), "back_plate");
            day.circle = Img(Ui("Circle", dayObject.transform), "circle");
            day.priceText = Txt("Price", dayObject.transform);
            day.checkIcon = Img(Ui("Check", dayObject.transform), "check");
            day.particles = Particles("Particles", dayObject.transform).gameObject;
            day.starPosition = Ui("Star", dayObject.transform).transform;
            rewards.rewardDays.Add(day);
        }
        dailyRewardsPanel = Panel("DailyRewardsPanel", canvas, bubble);

        DailyRewardsController controller = Obj("DailyRewardsController").AddComponent<DailyRewardsController>();
        controller.dailyRewardsPanel = dailyRewardsPanel;
        controller.buttonClose = Btn("DailyCloseButton", canvas, 400, 600, controller.HideDailyPanelAnimation);
        controller.buttonClose.SetActive(false);
    }

    void CreateServices(CanvasScaler main, CanvasScaler white, CanvasScaler collectables, CanvasScaler daily) {
        HeyzapController heyzap = Obj("Heyzap").AddComponent<HeyzapController>();
        heyzap.heyzapID = "local-publisher";
        heyzap.eventSystem = eventSystem;
        game.heyzap = heyzap;
        Billing billing = Obj("Billing").AddComponent<Billing>();
        heyzap.noAdsButton = Btn("NoAdsButton", mainCanvas, -300, -950, billing.PurchasePressed);
        heyzap.restorePurchasesButton = Btn("RestoreButton", mainCanvas, 300, -950, billing.RestorePressed);
        Btn("TestSuiteButton", mainCanvas, 0, -950, heyzap.ShowTestSuit);

        AdsCallbacks ads = Obj("AdsCallbacks").AddComponent<AdsCallbacks>();
        ads.rvCollectablesLose = game.gameObject;
        ads.rvCollectablesLoseCall = "ShowRewardAfterVideoLose";
        ads.rvCollectablesStore = game.gameObject;
        ads.rvCollectablesStoreCall = "ShowRewardAfterVideoStore";
        ads.rvContinue = game.gameObject;
        ads.rvContinueCall = "YesContinue";
        ads.interstitialPrevent = game.gameObject;
        ads.interstitialPreventCall = "ChangeLastIterstitial";
        videoButton.GetComponent<Button>().onClick.AddListener(ads.ShowVideoForCollectablesLose);
        shopVideoButton.GetComponent<Button>().onClick.AddListener(ads.ShowVideoForCollectablesStore);
        continueVideoButton.GetComponent<Button>().onClick.AddListener(ads.ShowVideoForContinue);

        Obj("Tenjin").AddComponent<TenjinInit>().tenjinApiKey = "local-tenjin-key";
        Obj("RatingRequest").AddComponent<EMRaitingRequest>();

        OpenURL urls = Obj("OpenURL").AddComponent<OpenURL>();
        Btn("RateButton", mainCanvas, -300, -1100, urls.OpenRateApp);
        Btn("TwitterButton", mainCanvas, -100, -1100, urls.OpenTwitter);
        Btn("FacebookButton", mainCanvas, 100, -1100, urls.OpenFacebook);
        Btn("InstagramButton", mainCanvas, 300, -1100, urls.OpenInstagram);

        NativeShare share = Obj("NativeShare").AddComponent<NativeShare>();
        share.androidLinkToShare = "https://play.google.com/store/apps/details?id=" + EngineHost.ApplicationIdentifier;
        share.iosLinkToShare = share.androidLinkToShare;
        share.scoreText = Txt("ShareScoreText", mainCanvas);
        share.ScreenshotCamera = Obj("ScreenshotCamera", null, 0, 0, -10).AddComponent<Camera>();
        share.ScreenshotCamera.enabled = false;

        SoundButton sound = Btn("Sound", mainCanvas, 300, -400).AddComponent<SoundButton>();
        SoundButton sound2 = Btn("Sound2", mainCanvas, 300, 800).AddComponent<SoundButton>();
        foreach (SoundButton button in new[] { sound, sound2 }) {
            button.OnImage = Sp("sound_on");
            button.OffImage = Sp("sound_off");
            button.image = button.GetComponent<Image>();
            string name = button.gameObject.name;
            SoundButton target = button;
            button.GetComponent<Button>().onClick.AddListener(() => target.Pressed(name));
        }
        sound.secondSoundBtn = sound2;
        sound2.secondSoundBtn = sound;
        game.mainMenu.elements.Add(Movable(sound.gameObject));
        game.loseScreen.elements.Add(Movable(sound2.gameObject));

        VibroController vibro = Obj("Vibro").AddComponent<VibroController>();
        vibro.button = Btn("VibroButton", mainCanvas, -300, -400, vibro.SetIsVibroOn);
        vibro.replaceButton = Ui("VibroReplace", mainCanvas, -300, -400);
        vibro.vibroButtonOn = Sp("vibro_on");
        vibro.vibroButtonOff = Sp("vibro_off");
        vibro.icon = vibro.button.GetComponent<Image>();

        localization = Obj("Localization").AddComponent<LocalizationManager>();
        localization.enFont = new Font();
        localization.enFont.name = "en_font";
        localization.ruFont = new Font();
        localization.ruFont.name = "ru_font";
        localization.frFont = new Font();
        localization.frFont.name = "fr_font";
        localization.score.Add(Txt("ScoreLabel", mainCanvas, "Score", 0, 750));
        localization.score.Add(share.scoreText);
        localization.record = Txt("RecordLabel", mainCanvas, "Record", 0, 650);
        localization.newRecord = Txt("NewRecordLabel", game.newRecord.text.transform, "New record");
        localization.continueQuestion.Add(continueQuestion);

        iPhoneXSetup setup = Obj("iPhoneXSetup").AddComponent<iPhoneXSetup>();
        setup.main = main;
        setup.whitePanel = white;
        setup.mainCollectables = collectables;
        setup.dailyRewards = daily;

        CanvasScaler promoScaler = Canvas("PromoCanvas");
        GameObject promoHolder = Ui("PromoHolder", promoScaler.transform);
        TelbetorInit telbetor = Obj("TelbetorInit").AddComponent<TelbetorInit>();
        telbetor.rect = (RectTransform)Ui("TelbetorBanner", promoHolder.transform).transform;
        telbetor.pivot = Obj("TelbetorPivot", null, 0, -2.5f).transform;
        telbetor.scaler = promoScaler;

        UIVerticalMover verticalMover = Obj("UIVerticalMover").AddComponent<UIVerticalMover>();
        verticalMover.collectablesMain = (RectTransform)game.collectedMain.transform;
        verticalMover.inappButtons = (RectTransform)heyzap.noAdsButton.transform;
        verticalMover.telbetorBanner = telbetor.rect;
        verticalMover.loseTopUIButtons = (RectTransform)homeButton.transform;
        verticalMover.giftTopUIButtons = gachaPanel.homeButton;
    }

    void CreateDecorations() {
        GameObject clouds = Ui("MenuClouds", mainCanvas, 0, 900);
        clouds.AddComponent<SineBehaviour>()._is_hor = 1;
    }
}
