/*
 * Builds the scene as live objects. Obj creates each GameObject, Add attaches a script and records
 * it, and Build assigns the scripts' fields to the shared panels, labels, triggers and models so
 * several scripts hold the same instances. When everything is wired, FillPlaceholders gives each
 * recorded script's still-empty public fields a filler value. The placeholders parent and the
 * scripts list are static and reset at the start of each Build, so a rebuild starts from empty.
 * Helpers make tagged box colliders, three-model packs, carousels with slots, parked coin and
 * hurdle pools, and parents of one-triangle meshes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using CompleteProject;
using Sidema.CarouselPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds scene 0 (the menu and the gameplay together) as the scene file would: every script of
/// src/ on its object, each field joined to the object that the other scripts name. Lanes are at
/// x -22, 0 and 22; the player stands at z 0 and the track comes towards it along -z.
/// </summary>
public static class Scene
{
    /// <summary>
    /// Sections are placed at z = i * 1200, and each section's "T" trigger sits at local z 1200,
    /// its far end.
    /// </summary>
    public const float SectionLength = 1200;
    // The power-ups that lie in the right lane of each section, 40 apart from z 300.
    public static readonly string[] PowerUpTags = { "S", "K", "M", "DC" };
    /// <summary>
    /// Size of the colliders that span the track: 80 wide around x 0 covers all three lanes at -22,
    /// 0 and 22.
    /// </summary>
    static readonly Vector3 Wide = new Vector3(80, 60, 2);

    /// <summary>
    /// Parent of the labels and of every filler object made by FillPlaceholders.
    /// </summary>
    static Transform placeholders;
    /// <summary>
    /// Every script attached through Add, in order of creation; FillPlaceholders walks it at the
    /// end of Build. Components added directly with AddComponent are not in it.
    /// </summary>
    static List<MonoBehaviour> scripts;

    /// <summary>Registers the builder of level 0 for Application.LoadLevel, builds the scene and starts it.</summary>
    public static void Load()
    {
        // Build is registered as level 0 so a reload can call it again, and it rebuilds from fresh
        // lists.
        Engine.RegisterLevel(0, Build);
        Build();
        // Starting comes only after every field is wired and filled.
        Engine.StartScene();
    }

    public static void Build()
    {
        scripts = new List<MonoBehaviour>();
        // Created first, because Label and FillPlaceholders parent their objects under it.
        placeholders = Obj("placeholders").transform;

        // Its Start gives the first-start gifts before the menu reads the counts.
        var purchasing = Add<PurchasingProducts>(Obj("purchasingProducts"));

        // ---- Main menu
        var menuRoot = Obj("mainMenu");
        // GameManager and FBScript share the menu root with MainMenu and get no fields here beyond
        // placeholders.
        var menu = Add<MainMenu>(menuRoot);
        Add<GameManager>(menuRoot);
        Add<FBScript>(menuRoot);
        // Menu panels are children of the menu root and start inactive unless asked otherwise.
        GameObject Panel(string name, bool active = false) => Obj(name, menuRoot.transform, active);
        // The gameplay root is inactive at the top level; the whole gameplay half hangs under it.
        var gamePlay = Obj("gamePlay", null, false);
        menu.gamePlay = gamePlay;
        menu.mainMenu = menuRoot;
        // The menu buttons are the only panel that starts active.
        menu.mainMenuButtons = Panel("mainMenuButtons", true);
        menu.retryPanel = Panel("retryPanel");
        menu.mePanal = Panel("mePanal");
        menu.charSelectionPanel = Panel("charSelectionPanel");
        menu.boatSelectionPanel = Panel("boatSelectionPanel");
        menu.rewardPanel = Panel("rewardPanel");
        menu.freeCoinPanel = Panel("freeCoinPanel");
        menu.lockDescription = Panel("lockDescription");
        menu.successfulPurchasePanel = Panel("successfulPurchasePanel");
        menu.rewardWinEffectPanel = Panel("rewardWinEffectPanel");
        menu.freeCoinsWinEffectPanel = Panel("freeCoinsWinEffectPanel");
        menu.doubleCoinsWinEffectPanel = Panel("doubleCoinsWinEffectPanel");
        menu.powerUpsMenu = Panel("powerUpsMenu");
        menu.selectedButton = Panel("selectedCharButton");
        // Models returns the pack and hands back its three models, only the first of them active.
        menu.characterPack = Models("characterPack", menuRoot.transform, true, out menu.character);
        menu.boatPack = Models("boatPack", menuRoot.transform, true, out menu.boat);
        // This pack starts inactive, and only its models are kept.
        Models("maxScoreCharacters", menuRoot.transform, false, out menu.maxScoreCharacter);
        menu.currentCoinsText = Label("currentCoinsText");
        menu.currentShieldsText = Label("currentShieldsText");
        menu.currentLifeJacketText = Label("currentLifeJacketText");
        menu.shieldTextMainMenu = Label("shieldTextMainMenu");
        menu.normal_BS = new Color(1, 1, 1);
        menu.selected_BS = new Color(1, 0.8f, 0);
        var menuCamera = Obj("menuCamera", null, true, pos: new Vector3(0, 10, -30));
        menu.lV_MenuCamera = menuCamera.AddComponent<Camera>();
        // The menu camera rotates around the character pack.
        var rotation = Add<CameraRoatation>(menuCamera);
        rotation.target = menu.characterPack.gameObject;
        rotation.speed = 10;

        // Settings, with the Play Games sign-in beside it.
        menu.settingMenu = Panel("settingMenu");
        // GameSettings and the Play Games sign-in script sit on the settings panel itself.
        var settings = Add<GameSettings>(menu.settingMenu);
        settings.settings = menu.settingMenu;
        settings.googleplayGames = Add<MainMenuEvents>(menu.settingMenu);
        settings.gameSounds = Obj("gameSounds");

        // The shop and its store.
        menu.shopPanel = Panel("shopPanel");
        var purchaser = Add<Purchaser>(menu.shopPanel);
        // These Text fields are the same label instances MainMenu holds, so a write from either
        // script shows in one label.
        purchaser.successPurchasePanel = menu.successfulPurchasePanel;
        purchaser.totalCoinsText = menu.currentCoinsText;
        purchaser.totalShieldsText = menu.currentShieldsText;
        purchaser.totalLifeJacketsText = menu.currentLifeJacketText;
        // The same key arrays are given to PurchasingProducts and MultiCarouselsController, so
        // both index one set of keys.
        string[] charKeys = { "character0", "character1", "character2" };
        string[] boatKeys = { "boat0", "boat1", "boat2" };
        purchasing.characterPanel = menu.charSelectionPanel;
        purchasing.boatPanel = menu.boatSelectionPanel;
        // The four power-up items are inactive children of the power-ups menu.
        purchasing.lifeJacketPanel = Obj("lifeJacketItem", menu.powerUpsMenu.transform, false);
        purchasing.shieldPanel = Obj("shieldItem", menu.powerUpsMenu.transform, false);
        purchasing.magnetPanel = Obj("magnetItem", menu.powerUpsMenu.transform, false);
        purchasing.doubleScorePanel = Obj("doubleScoreItem", menu.powerUpsMenu.transform, false);
        purchasing.lockDescp = menu.lockDescription;
        purchasing.selectedButton_Char = menu.selectedButton;
        purchasing.charPrice = charKeys;
        purchasing.boatPrice = boatKeys;
        // Both price texts point at the current-coins label.
        purchasing.charPriceText = purchasing.ObjectPriceText = menu.currentCoinsText;
        purchasing.currentShieldsText = menu.currentShieldsText;
        purchasing.currentLifeJacketText = menu.currentLifeJacketText;
        purchasing.menuShieldText = menu.shieldTextMainMenu;
        purchasing.l_J_Price = 500;
        purchasing.s_Price = 300;
        // Index 0 of each level price list is 0.
        purchasing.magnetPowerPrices = new[] { 0, 500, 1000, 2000 };
        purchasing.doubleScorePowerPrices = new[] { 0, 500, 1000, 2000 };

        // Character and boat carousels: two carousels of three slots stepped together.
        var carousels = Obj("carousels", menu.mePanal.transform);
        var multi = Add<MultiCarouselsController>(carousels);
        // Makes carousel0 and carousel1 with three slots each; the returned first carousel is not
        // used here.
        Carousels(carousels.transform, "carousel", 2);
        multi.lockDescib = menu.lockDescription;
        multi.selectedCharButton = menu.selectedButton;
        multi.characterPanel = menu.charSelectionPanel;
        multi.boatPanel = menu.boatSelectionPanel;
        // Each chained assignment gives both scripts the same panel object.
        multi.charPriceButton = purchasing.charPriceTag = Panel("charPriceButton");
        multi.boatPriceButton = purchasing.boatPriceTag = Panel("boatPriceButton");
        multi.selectedBoatButton = purchasing.selectedButton_Boat = Panel("selectedBoatButton");
        multi.purchasingProducts = purchasing;
        multi.charPrice = charKeys;
        multi.boatPrice = boatKeys;
        multi.objectSpecs = new[]
        {
            new ObjectSpecs { objectNameText = "Skipper", objectDescripText = "Free from the start", objectPrice = 0 },
            new ObjectSpecs { objectNameText = "Diver", objectDescripText = "Swims the deep lanes", objectPrice = 2000 },
            new ObjectSpecs { objectNameText = "Captain", objectDescripText = "Master of the boat", objectPrice = 5000 }
        };
        var single = Obj("singleCarousel");
        // One carousel, singleCarousel0, which Carousels returns as its first.
        Add<SingleCarouselController>(single).carousel = Carousels(single.transform, "singleCarousel", 1);

        Add<GameQualitySettings>(Obj("quality"));
        var splash = Add<ComingSoon>(Obj("splash"));
        // The splash's fade clip lasts 1.5 s.
        splash.fade = new AnimationClip { name = "fade", length = 1.5f };

        // ---- Gameplay: the track of four sections, each ending in a "T" trigger.
        var track = Obj("track", gamePlay.transform).transform;
        var sections = new GameObject[4];
        var fixedCoins = new GameObject[4];
        var triggers = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            // Only section 0 starts active; sections sit at z 0, 1200, 2400 and 3600.
            sections[i] = Obj("section" + i, track, i == 0, pos: new Vector3(0, 0, i * SectionLength));
            var section = sections[i].transform;
            fixedCoins[i] = Obj("fixedCoins" + i, section);
            for (int c = 0; c < 3; c++)
                Trigger("coin", fixedCoins[i].transform, "C", new Vector3(-22, 0, 200 + 30 * c), new Vector3(6, 6, 6));
            for (int p = 0; p < PowerUpTags.Length; p++)
                Trigger("powerUp", section, PowerUpTags[p], new Vector3(22, 0, 300 + 40 * p), new Vector3(6, 6, 6));
            // A tall "H" hazard in the middle lane at z 600, then an "ST" speed-up across all
            // lanes at z 900.
            Trigger("hazard", section, "H", new Vector3(0, 0, 600), new Vector3(10, 20, 10));
            Trigger("speedUp", section, "ST", new Vector3(0, 0, 900), Wide);
            triggers[i] = Trigger("T", section, "T", new Vector3(0, 0, SectionLength), Wide);
        }
        var powerUps = Obj("powerUps", track);
        // The untagged subTrigger lies at z 100 in section 0 only. Its two objects are inactive M
        // and DC triggers parked at y -10 under powerUps.
        var subTriggers = Add<SubTriggers>(Trigger("subTrigger", sections[0].transform, "Untagged", new Vector3(0, 0, 100), Wide));
        subTriggers.object1 = Trigger("magnet", powerUps.transform, "M", new Vector3(0, -10, 0), new Vector3(6, 6, 6), false);
        subTriggers.object2 = Trigger("doubleScore", powerUps.transform, "DC", new Vector3(0, -10, 0), new Vector3(6, 6, 6), false);

        // The tutorial's own track: arrow triggers, its hazards ("FH"), the "FTF" stops of the
        // rewind after a fall, the checkpoints that turn the collider back on, and "PTC".
        var tutorialTrack = Obj("tutorialTrack", gamePlay.transform);
        var directions = Obj("directionColliders", tutorialTrack.transform);
        var t = directions.transform;
        Trigger("left", t, "L", new Vector3(0, 0, 150), Wide);
        Trigger("rewindStop1", t, "FTF", new Vector3(0, 0, 250), Wide);
        Trigger("hazard1", t, "FH", new Vector3(0, 0, 400), new Vector3(10, 20, 10));
        Trigger("right", t, "R", new Vector3(0, 0, 550), Wide);
        Trigger("hazard2", t, "FH", new Vector3(-22, 0, 700), new Vector3(10, 20, 10));
        Trigger("up", t, "U", new Vector3(0, 0, 850), Wide);
        Trigger("down", t, "D", new Vector3(0, 0, 1000), Wide);
        Trigger("rewindStop2", t, "FTF", new Vector3(0, 0, 1080), Wide);
        Trigger("hazard3", t, "FH", new Vector3(0, 16, 1150), new Vector3(10, 10, 10));
        Trigger("pickCoins", t, "PTC", new Vector3(0, 0, 1300), Wide);
        // Checkpoints at z 880, 1090, 260 and 560, kept in that order rather than by z; only the
        // last, index 3, starts inactive.
        var firstPos = new[] { 880f, 1090f, 260f, 560f }
            .Select((z, i) => Obj("checkpoint" + i, tutorialTrack.transform, i != 3, pos: new Vector3(0, 0, z)).transform).ToArray();

        // The player: Rigidbody, the three scripts in order, the collider and the animated "CP".
        var player = Obj("player", gamePlay.transform, tag: "P");
        var body = player.AddComponent<Rigidbody>();
        var movement = Add<EnviornmentMovement>(player);
        var swipe = Add<SwipeDetector>(player);
        var firstTime = Add<FirstTimeSwipeDetector>(player);
        // The player collider is 10 x 30 x 10, centred on the player.
        var colliders = Trigger("colliders", player.transform, "P", Vector3.zero, new Vector3(10, 30, 10));
        var animated = Obj("CP", player.transform, tag: "CP");
        animated.AddComponent<Animator>();
        animated.AddComponent<Animation>();
        // Models leaves the first character and boat active, and the next line deactivates every
        // one of them.
        Models("characters", player.transform, true, out movement.character);
        Models("boats", player.transform, true, out movement.boat);
        foreach (var m in movement.character.Concat(movement.boat)) m.SetActive(false);

        var uiManager = Add<UIManager>(Obj("uiManager", gamePlay.transform));
        uiManager.enviornmentMovement = movement;
        // A continue needs one life jacket.
        uiManager.requiredLifeJackets = 1;

        // Shield, its UI, the life-jacket panel and the no-shield panel all start inactive.
        var shield = Obj("shield", player.transform, false);
        var shieldUI = Obj("shield_UI", gamePlay.transform, false);
        var lifeJacketPanel = Obj("lifeJacketPanel", gamePlay.transform, false);
        var noShieldPanel = Obj("ZS_leftPanel", gamePlay.transform, false);
        // The game camera starts at (0, 20, -56), the same point as cameraCenterPos and the intro
        // camera's end point.
        var gameCamera = Obj("gameCamera", gamePlay.transform, pos: new Vector3(0, 20, -56));
        gameCamera.AddComponent<Camera>();

        movement.enviornment = track;
        movement.enviornments = sections;
        movement.fixedCoins = fixedCoins;
        movement.triggers = triggers;
        movement.env_1A = sections[0];
        // The movement script's two retry fields and the detectors' retryPanel are one panel.
        movement.re_tryPanel = movement.retryPanel = menu.retryPanel;
        movement.mainMenu = menuRoot;
        movement.gamePlay = gamePlay;
        movement.shield = shield;
        movement.shield_UI = shieldUI;
        movement.colliders = colliders;
        movement.lifeJacketPanel = lifeJacketPanel;
        movement.powerUps = powerUps;
        // The two power-up positions are fixed points at x -300, y 500 and y 400.
        movement.ist_powerUpPos = Obj("ist_powerUpPos", gamePlay.transform, pos: new Vector3(-300, 500, 0));
        movement.sec_powerUpPos = Obj("sec_powerUpPos", gamePlay.transform, pos: new Vector3(-300, 400, 0));
        movement.swipeDetector = swipe;
        movement.uiManager = uiManager;
        movement.playerRigidBody = body;

        // Both detectors read the same clips; a duck lasts half of the bend clip.
        foreach (var field in typeof(SwipeDetector).GetFields().Where(f => f.FieldType == typeof(AnimationClip)))
        {
            var clip = new AnimationClip { name = field.Name, length = field.Name.StartsWith("bend") ? 2 : 1 };
            field.SetValue(swipe, clip);
            typeof(FirstTimeSwipeDetector).GetField(field.Name).SetValue(firstTime, clip);
        }
        // The animated child serves as both the child player and the animator object for both
        // detectors.
        swipe.childPlayer = firstTime.childPlayer = animated;
        swipe.playerAnimator = firstTime.playerAnimator = animated;
        swipe.shield = firstTime.shield = shield;
        swipe.shield_UI = firstTime.shield_UI = shieldUI;
        swipe.ZS_leftPanel = firstTime.ZS_leftPanel = noShieldPanel;
        swipe.retryPanel = firstTime.retryPanel = menu.retryPanel;
        swipe.lifeJacketPanel = firstTime.lifeJacketPanel = lifeJacketPanel;
        swipe.cameraTransform = firstTime.cameraTransform = gameCamera.transform;
        // Both detectors move the player's collider child, not the player itself.
        swipe.playerCollider = firstTime.playerCollider = colliders.transform;
        swipe.uiManager = firstTime.uiManager = uiManager;
        swipe.cameraCenterPos = new Vector3(0, 20, -56);
        // The side camera positions sit 18 to either side of the centre position at the same
        // height and depth.
        swipe.cameraLeftPos = new Vector3(-18, 20, -56);
        swipe.cameraRightPos = new Vector3(18, 20, -56);
        firstTime.enviornment = tutorialTrack;
        firstTime.directionColliders = directions;
        firstTime.firstPos = firstPos;

        // Coin and hurdle packs: made after the player, so the tutorial turns it off before it starts.
        var coinSystemObject = Obj("coinSystem", gamePlay.transform);
        var coinSystem = Add<CoinsSystem>(coinSystemObject);
        var handler = Add<EnviornmentCoinsSystem>(coinSystemObject);
        firstTime.coinSystem = coinSystemObject;
        coinSystem.Coins_n_Hurdle_Handler = handler;
        // The row margin equals the 22 lane spacing.
        coinSystem.rowMargin = new Vector3(22, 0, 0);
        // Both pack sets start inactive under the track.
        coinSystem.coins_hurdlePack1 = Obj("coins_hurdlePack1", track, false);
        coinSystem.coins_hurdlePack2 = Obj("coins_hurdlePack2", track, false);
        // Eight respawn points in section 0 at z 700, 750 and so on up to 1050.
        handler.respawnPos = Enumerable.Range(0, 8)
            .Select(k => Obj("respawnPos" + k, sections[0].transform, pos: new Vector3(0, 0, 700 + 50 * k)).transform).ToArray();
        // Eight zero positions per row, one per respawn point.
        handler.left_Row = new Vector3[8];
        handler.right_Row = new Vector3[8];
        handler.fixedCoins = fixedCoins.Select(f => f.transform).ToArray();
        // Each pool holds two packs; coin packs have three "C" coins at z 0, 15 and 30, and hurdle
        // packs one "H" hurdle.
        handler.coinsPack_1_M = Packs(coinSystem.coins_hurdlePack1, "coinsPack_1_M", "C");
        handler.coinsPack_1_S = Packs(coinSystem.coins_hurdlePack1, "coinsPack_1_S", "C");
        handler.hurdlePack_1_M = Packs(coinSystem.coins_hurdlePack1, "hurdlePack_1_M", "H");
        handler.hurdlePack_1_S = Packs(coinSystem.coins_hurdlePack1, "hurdlePack_1_S", "H");
        handler.coinsPack_2_M = Packs(coinSystem.coins_hurdlePack2, "coinsPack_2_M", "C");
        handler.coinsPack_2_S = Packs(coinSystem.coins_hurdlePack2, "coinsPack_2_S", "C");
        handler.hurdlePack_2_M = Packs(coinSystem.coins_hurdlePack2, "hurdlePack_2_M", "H");
        handler.hurdlePack_2_S = Packs(coinSystem.coins_hurdlePack2, "hurdlePack_2_S", "H");

        // The bull runs at the player; the sweeper behind the player clears passed hazards.
        var bull = Obj("bull", gamePlay.transform, pos: new Vector3(0, 0, 300));
        bull.AddComponent<Rigidbody>();
        bull.AddComponent<BoxCollider>().size = new Vector3(10, 20, 10);
        bull.AddComponent<AudioSource>();
        Obj("bullModel", bull.transform).AddComponent<Animator>();
        var moveForward = Add<MoveForward>(bull);
        moveForward.direction = new Vector3(0, 0, -1);
        moveForward.enviornmentMovement = movement;
        // The sweeper sits 60 behind the player, and its collider spans 80 x 60 x 10.
        var sweeper = Obj("sweeper", gamePlay.transform, pos: new Vector3(0, 0, -60));
        sweeper.AddComponent<Rigidbody>();
        sweeper.AddComponent<BoxCollider>().size = new Vector3(80, 60, 10);
        Add<HurdleDestructor>(sweeper);

        // The intro camera starts high and far back at (0, 60, -200). Its single point is the game
        // camera's position, and the player is passed as its enviornment.
        var introCamera = Obj("introCamera", gamePlay.transform, pos: new Vector3(0, 60, -200));
        introCamera.AddComponent<Camera>();
        var firstMovement = Add<CameraFirstMovement>(introCamera);
        firstMovement.cameraPoint = new[] { Obj("cameraPoint", gamePlay.transform, pos: new Vector3(0, 20, -56)).transform };
        firstMovement.enviornment = player;

        // ---- Rewarded video, on its own object.
        var rewarded = Add<RewardedVideo>(Obj("rewardedVideo"));
        rewarded.freeCoinsPanel = menu.freeCoinPanel;
        rewarded.rewardPanel = menu.rewardPanel;
        rewarded.retryPanel = menu.retryPanel;
        rewarded.winEffect_DB = menu.doubleCoinsWinEffectPanel;
        rewarded.winEffect_FC = menu.freeCoinsWinEffectPanel;
        rewarded.winEffect_Rewd = menu.rewardWinEffectPanel;
        rewarded.lifeJacketPanel = lifeJacketPanel;
        rewarded.Main_Menu = menuRoot;
        rewarded.totalCoinsText = menu.currentCoinsText;
        rewarded.totalShieldsText = menu.currentShieldsText;
        rewarded.totalLifeJacketsText = menu.currentLifeJacketText;
        // Free coin amounts to choose from: 50, 100 or 200.
        rewarded.randomFreeCoins = new[] { 50, 100, 200 };
        rewarded.uiManager = uiManager;

        // ---- Mesh combining: each parent has two child meshes of one triangle.
        var meshes = Obj("meshes");
        Add<CombineMesh>(MeshParent("combineMesh", meshes.transform, Vector3.zero));
        var combineMeshes = Add<CombineMeshes>(MeshParent("combineMeshes", meshes.transform, Vector3.zero));
        // CombineMeshes needs its asset object, created here as a runtime instance.
        combineMeshes._combineMeshObject = ScriptableObject.CreateInstance<CombineMeshObject>();
        // This mesh parent stands at x 100 and is its own parentMesh.
        var singleMesh = MeshParent("singleMeshConversation", meshes.transform, new Vector3(100, 0, 0));
        Add<SingleMeshConversation>(singleMesh).parentMesh = singleMesh;

        // Runs last so only fields left empty by the wiring above get fillers, script by script in
        // Add order.
        foreach (var script in scripts) FillPlaceholders(script);
    }

    /// <summary>
    /// The parent is set with worldPositionStays false and pos is applied as localPosition, so pos
    /// is relative to the parent. Activation comes last.
    /// </summary>
    static GameObject Obj(string name, Transform parent = null, bool active = true, string tag = null, Vector3 pos = default)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        go.transform.localPosition = pos;
        if (tag != null) go.tag = tag;
        go.SetActive(active);
        return go;
    }

    static T Add<T>(GameObject go) where T : MonoBehaviour, new()
    {
        var script = go.AddComponent<T>();
        // Recording the script here is what lets FillPlaceholders reach it.
        scripts.Add(script);
        return script;
    }

    static GameObject Trigger(string name, Transform parent, string tag, Vector3 pos, Vector3 size, bool active = true)
    {
        // A tagged object with a box collider of the given size.
        var go = Obj(name, parent, active, tag, pos);
        go.AddComponent<BoxCollider>().size = size;
        return go;
    }

    static Text Label(string name)
    {
        // Labels live under placeholders, so they sit outside the menu panels' hierarchy.
        return Obj(name, placeholders).AddComponent<Text>();
    }

    /// <summary>Three models under one pack, the first of them active.</summary>
    static Transform Models(string name, Transform parent, bool active, out GameObject[] models)
    {
        // Models are named NAME0 to NAME2; only the first gets an Animator.
        var pack = Obj(name, parent, active);
        models = Enumerable.Range(0, 3).Select(i => Obj(name + i, pack.transform, i == 0)).ToArray();
        models[0].AddComponent<Animator>();
        return pack.transform;
    }

    static Carousel Carousels(Transform parent, string name, int count)
    {
        Carousel first = null;
        for (int i = 0; i < count; i++)
        {
            // Carousels are named NAME0, NAME1 and so on, each with three child slots.
            var carousel = Obj(name + i, parent).AddComponent<Carousel>();
            for (int s = 0; s < 3; s++) Obj("slot" + s, carousel.transform);
            first = first ?? carousel;
        }
        // Returns the first carousel made, or null when count is 0.
        return first;
    }

    /// <summary>Two packs for a pool, parked far behind the player until CoinsSystem places them.</summary>
    static List<Transform> Packs(GameObject set, string name, string tag)
    {
        var pool = new List<Transform>();
        for (int i = 0; i < 2; i++)
        {
            // Packs are named NAME_0 and NAME_1 and parked at z -5000 under the given set.
            var pack = Obj(name + "_" + i, set.transform, pos: new Vector3(0, 0, -5000));
            for (int c = 0; c < (tag == "C" ? 3 : 1); c++)
                Trigger(tag == "C" ? "coin" : "hurdle", pack.transform, tag, new Vector3(0, 0, 15 * c), tag == "C" ? new Vector3(6, 6, 6) : new Vector3(10, 20, 10));
            pool.Add(pack.transform);
        }
        return pool;
    }

    static GameObject MeshParent(string name, Transform parent, Vector3 pos)
    {
        // The parent gets a MeshFilter and MeshRenderer with no mesh of its own.
        var go = Obj(name, parent, pos: pos);
        go.AddComponent<MeshFilter>();
        go.AddComponent<MeshRenderer>();
        foreach (var childPos in new[] { new Vector3(5, 0, 0), new Vector3(0, 0, 5) })
        {
            // Two children at (5,0,0) and (0,0,5), both named NAME + "Part", each with its own
            // one-triangle mesh.
            var child = Obj(name + "Part", go.transform, pos: childPos);
            child.AddComponent<MeshFilter>().sharedMesh = new Mesh
            {
                vertices = new[] { Vector3.zero, new Vector3(1, 0, 0), new Vector3(0, 1, 0) },
                triangles = new[] { 0, 1, 2 }
            };
        }
        return go;
    }

    /// <summary>
    /// Gives every field that the scene leaves empty a value, as Unity's serializer does: blank
    /// placeholders for objects and components (inactive objects), empty strings, arrays and lists.
    /// </summary>
    static void FillPlaceholders(MonoBehaviour script)
    {
        // Only public instance fields that are null are filled; value-type fields always read
        // non-null and are skipped.
        foreach (var field in script.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            if (field.GetValue(script) != null) continue;
            Type type = field.FieldType;
            object value = null;
            // GameObject fields get an inactive object, Transform fields an active one, both under
            // placeholders.
            if (type == typeof(GameObject)) value = Obj(field.Name, placeholders, false);
            else if (type == typeof(Transform)) value = Obj(field.Name, placeholders).transform;
            else if (typeof(Component).IsAssignableFrom(type) && !typeof(MonoBehaviour).IsAssignableFrom(type))
            {
                var go = Obj(field.Name, placeholders);
                // A Button gets an Image added first.
                if (type == typeof(Button)) go.AddComponent<Image>();
                value = typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(type).Invoke(go, null);
            }
            else if (type == typeof(AnimationClip)) value = new AnimationClip { name = field.Name, length = 1 };
            else if (type == typeof(string)) value = "";
            else if (type.IsArray) value = Array.CreateInstance(type.GetElementType(), 0);
            else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) value = Activator.CreateInstance(type);
            else if (type.IsDefined(typeof(SerializableAttribute), false)) value = Activator.CreateInstance(type);
            field.SetValue(script, value);
        }
    }
}
