/*
 * Turns a scene name into a ready scene: Build picks Menu, Loading or Gameplay. Each one creates
 * objects through Make, Label, Btn and World, adds the game's scripts and fills their public
 * fields with those objects and with placeholder assets. Objects made inactive stay hidden until a
 * script shows them, and objects passed to Engine.Prefab leave the scene to serve only as
 * templates. The engine runs Build while it holds back Awake, so components wake only once the
 * whole scene exists.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the scenes that the scripts load, from the real classes with the fields their inspectors
/// would set. Pictures, sounds and textures are blank placeholders that carry a name.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Length of every per-quest array that Gameplay fills, so quests are numbered 0 to 13.
    /// </summary>
    public const int QuestCount = 14;

    public static void Build(string name)
    {
        // Any other name builds nothing, so the scene stays empty, yet the load is still printed.
        if (name == "MainMenu") Menu();
        else if (name == "Loading") Loading();
        else if (name == "Gameplay") Gameplay();
        System.Console.WriteLine("Scene loaded: " + name);
    }

    /// <summary>
    /// The GameObject constructor puts every object into the engine's scene, and a child shows only
    /// while its parents are active too. Positions differ only in x, so the distance between two
    /// objects is the difference of their x values.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, bool active = true, float x = 0)
    {
        GameObject g = new GameObject(name);
        g.SetActive(active);
        g.transform.parent = parent?.transform;
        g.transform.position = new Vector3(x, 0, 0);
        return g;
    }

    static Text Label(string name, GameObject parent, string text = "")
    {
        Text t = Make(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    /// <summary>
    /// With a picture name, an Image holding a named placeholder sprite sits beside the button, so
    /// a script can swap the sprite and Show prints its name.
    /// </summary>
    static Button Btn(string name, GameObject parent, string picture = null)
    {
        GameObject g = Make(name, parent);
        if (picture != null)
            g.AddComponent<Image>().sprite = new Sprite { name = picture };
        return g.AddComponent<Button>();
    }

    /// <summary>
    /// Placeholder assets named prefix plus index: Named&lt;Sprite&gt;("Player", 3) gives Player0,
    /// Player1 and Player2.
    /// </summary>
    static T[] Named<T>(string prefix, int count) where T : Object, new() =>
        Enumerable.Range(0, count).Select(i => new T { name = prefix + i }).ToArray();

    static void Menu()
    {
        // Only the canvas and MainPanel start shown; every other panel waits hidden for the menu's
        // script.
        GameObject canvas = Make("MainMenu");
        MainMenu menu = canvas.AddComponent<MainMenu>();
        canvas.AddComponent<AudioSource>();
        menu.MainPanel = Make("MainPanel", canvas);
        menu.volumeBtn = Btn("volumeBtn", menu.MainPanel, "Sound1");
        menu.msg = Label("msg", menu.MainPanel);
        menu.Rate = Make("Rate", canvas, false);
        menu.Exit = Make("Exit", canvas, false);
        menu.ChoosePlayerPnl = Make("ChoosePlayerPnl", canvas, false);
        Btn("Player1Btn", menu.ChoosePlayerPnl);
        menu.Player2Btn = Btn("Player2Btn", menu.ChoosePlayerPnl);
        menu.Player3Btn = Btn("Player3Btn", menu.ChoosePlayerPnl);
        menu.chooseGame = Make("chooseGame", canvas, false);
        menu.SelectGameBtn = Btn("SelectGameBtn", menu.chooseGame, "Player0");
        menu.getBonusPnl = Make("getBonusPnl", canvas, false);
        menu.NamePnl = Make("NamePnl", canvas, false);
        menu.PlayerName = Label("PlayerName", menu.NamePnl);
        // The lists match the buttons' first pictures: SelectGameBtn starts on Player0, the first
        // sprite, and volumeBtn starts on Sound1, the second of the two.
        menu.playerImage = Named<Sprite>("Player", 3);
        menu.volImg = Named<Sprite>("Sound", 2);

        // The shop is a hidden root beside the canvas rather than inside it, so gameStartPoint can
        // hide the menu and show the shop within one scene.
        GameObject shopObject = Make("Shop", null, false);
        inappurchase shop = shopObject.AddComponent<inappurchase>();
        shop.buyy = Make("buyy", shopObject);
        shop.playbtn = Make("playbtn", shopObject);
        shop.BuyPnl = Make("BuyPnl", shopObject, false);
        shop.watchVideoPanel = Make("watchVideoPanel", shopObject, false);
        shop.InAppCamera = Make("InAppCamera", shopObject);
        shop.scoretxt = Label("Coins", shopObject);
        shop.Playerprice = Label("Price", shopObject);
        // One label serves both scripts, so a name written by either appears on the same object.
        shop.nameInInApp = menu.PlayerNameInApp = Label("PlayerNameInApp", shopObject);
        shop.camPos = new Transform[0];
        // Every player's entry shares this one renderer, so whichever skin is applied changes the
        // same material.
        Renderer body = Make("ShopPlayer", shopObject).AddComponent<SkinnedMeshRenderer>();
        body.material = new Material { name = "ShopSkin" };
        // Fills the shop's playerData slots as they stand: player i gets the skins Player{i}Skin0
        // to Player{i}Skin3, priced 0, 600, 1200 and 2000 in that order.
        for (int i = 0; i < shop.playerData.Length; i++)
            shop.playerData[i] = new inappurchase.playerSetting {
                playerTexture = Named<Texture>("Player" + i + "Skin", 4),
                prices = new[] { 0, 600, 1200, 2000 },
                PlayerBody = body
            };

        gameStartPoint start = Make("gameStartPoint").AddComponent<gameStartPoint>();
        start.Menu = canvas;
        start.InApp = shopObject;
    }

    static void Loading()
    {
        loading load = Make("Loading").AddComponent<loading>();
        load.tipsPnl = Make("tipsPnl", load.gameObject, false);
        load.tipsTextField = Label("Tip", load.tipsPnl);
        load.Tips = new[] { "Blow up barrels for points.", "Buildings fall when their health is gone.", "Buy skins with your coins." };
        load.LoadingBar = Make("LoadingBar", load.gameObject).AddComponent<Image>();
        // An Image starts with fillAmount 1, so the bar is set to 0 here and shows as 0% in Show.
        load.LoadingBar.fillAmount = 0;
    }

    static void Gameplay()
    {
        // These templates leave the scene at once, and scripts reach them only through
        // Instantiate, which puts active copies back.
        GameObject fire = Engine.Prefab(Make("Fire"));
        GameObject explosion = Engine.Prefab(Make("Explosion"));
        GameObject popup = Engine.Prefab(Make("Popup"));
        popup.AddComponent<DamagePopupC>();

        // The player stands at x = -10 and carries the "Player" tag, which FindGameObjectWithTag
        // looks up.
        GameObject player = Make("Player", null, true, -10);
        player.tag = "Player";
        GamePlay game = player.AddComponent<GamePlay>();
        StatusC status = player.AddComponent<StatusC>();
        status.maxHealth = status.maxMana = 100;
        Make("MiniMap").AddComponent<bl_MiniMap>();

        GameObject ui = Make("QuestManager");
        QuestManager qm = ui.AddComponent<QuestManager>();
        ui.AddComponent<AudioSource>();
        qm.Player = player;
        qm.rend = player.AddComponent<SkinnedMeshRenderer>();
        qm.PlayerMat = Named<Material>("Skin", 4);
        qm.rend.material = qm.PlayerMat[0];
        qm.WinParticles = Engine.Prefab(Make("WinParticles"));
        // Each quest's object also marks where the player starts it.
        qm.Quest = Enumerable.Range(0, QuestCount).Select(i => Make("Quest" + i, null, false, -10 - i)).ToArray();
        // Start point i is quest i's own object: quest 0 starts at x = -10, where the player
        // stands, and quest 3 starts at x = -13.
        qm.activePlayerAt = qm.Quest.Select(q => q.transform).ToArray();
        // Quests 6, 8, 11 and 13 are the ones whose kills the world objects count.
        qm.KillsInLevel = Enumerable.Range(0, QuestCount).Select(i => i == 6 || i == 8 || i == 11 || i == 13 ? 1 : 0).ToArray();
        qm.PointsInLevel = Enumerable.Repeat(100, QuestCount).ToArray();
        qm.CheckPointsInLevel = new int[QuestCount];
        qm.EatsInLevel = new int[QuestCount];
        // The objective follows the kill count: quests 6, 8, 11 and 13 read "Destroy a target, get
        // 100 points." and all others read "Get 100 points.".
        qm.QuestObjective = qm.KillsInLevel.Select(k => k > 0 ? "Destroy a target, get 100 points." : "Get 100 points.").ToArray();

        qm.GameBtns = Make("GameBtns", ui);
        qm.pauseBtn = Btn("pauseBtn", qm.GameBtns);
        qm.CurrentScore = Label("CurrentScore", qm.GameBtns);
        game.currentPointsText = Label("Points", qm.GameBtns);
        qm.Joystick = Make("Joystick", qm.GameBtns);
        qm.mapPnl = Make("mapPnl", ui, false);
        qm.QuestPanel = Make("QuestPanel", ui, false);
        qm.questAnim = qm.QuestPanel.AddComponent<Animator>();
        qm.QuestPnlInfo = Label("QuestPnlInfo", qm.QuestPanel);
        qm.Level = Label("Level", qm.QuestPanel);
        qm.score = Label("score", qm.QuestPanel);
        qm.InstructionPanel = Make("InstructionPanel", ui, false);
        Btn("OK", qm.InstructionPanel);
        qm.InstructionalDiscription = Label("Objective", qm.InstructionPanel);
        qm.InstructionalDiscription.gameObject.AddComponent<AudioSource>();
        qm.pausePanel = Make("pausePanel", ui, false);
        qm.panelAnim = qm.pausePanel.AddComponent<Animator>();
        qm.resumeBtn = Btn("resumeBtn", qm.pausePanel);
        qm.SuccessPanel = Make("SuccessPanel", ui, false);
        qm.scoreOnSuccess = Label("scoreOnSuccess", qm.SuccessPanel);
        qm.nextLevelBtn = Btn("nextLevelBtn", qm.SuccessPanel);
        qm.FailurePanel = Make("FailurePanel", ui, false);
        qm.scoreOnFail = Label("scoreOnFail", qm.FailurePanel);
        qm.QuestEndPanel = Make("QuestEndPanel", ui, false);
        qm.GameEndScore = Label("GameEndScore", qm.QuestEndPanel);

        // One of each world object; the car stands within the barrel's blast radius, the rest beyond.
        Explodable barrel = World("Barrel", 0).AddComponent<Explodable>();
        barrel.firePrefab = fire;
        barrel.explosionPrefab = explosion;
        barrel.explodeSound = new AudioClip { name = "Boom" };
        barrel.gameObject.AddComponent<AudioSource>();

        // At x = 2 the car lies two units from the barrel. Its DestroyObjectC starts disabled, so
        // the engine skips it until a script enables it.
        GameObject car = World("Car", 2);
        car.tag = "Vehicle";
        car.AddComponent<VehicleHealth>();
        car.AddComponent<DestroyObjectC>().enabled = false;
        car.AddComponent<PatrollingAiC>();

        GameObject hydrant = World("Hydrant", 10);
        PropHealth prop = hydrant.AddComponent<PropHealth>();
        prop.healthGain = 10;
        prop.damagePopup = popup;
        hydrant.AddComponent<Explodable>().explosionPrefab = explosion;

        // Tags are compared exactly, so the building carries "building" in lower case, unlike
        // "Player" and "Vehicle". It gets the same VehicleHealth as the car, with a hidden dust
        // storm, a pointer and a crash sound.
        GameObject building = World("Building", 20);
        building.tag = "building";
        VehicleHealth fall = building.AddComponent<VehicleHealth>();
        building.GetComponent<Rigidbody>().useGravity = false;
        building.GetComponent<Rigidbody>().isKinematic = true;
        building.AddComponent<Animator>().enabled = false;
        fall.DustStorm = Make("DustStorm", building, false);
        fall.PointingTarget = Make("PointingTarget", building);
        fall.PointingTarget.AddComponent<AudioSource>();
        fall.destroySound = new AudioClip { name = "Crash" };

        // The crate, the fire thrower at x = 40 and the corpse at x = -12 start hidden, outside
        // every physics query until a script shows them.
        PropsDestroyer crate = World("Crate", 30, false).AddComponent<PropsDestroyer>();
        crate.popUp = popup;
        crate.Gain = 20;
        Make("FireThrower", null, false, 40).AddComponent<DelayedDisabler>();
        World("Corpse", -12, false).AddComponent<DeadbodyRagdoll>();
        World("Breaker", 50).AddComponent<breaker>();
    }

    /// <summary>
    /// Every world object gets a Rigidbody and an enabled BoxCollider, so OverlapSphere finds it
    /// and explosion forces can push it.
    /// </summary>
    static GameObject World(string name, float x, bool active = true)
    {
        GameObject g = Make(name, null, active, x);
        g.AddComponent<Rigidbody>();
        g.AddComponent<BoxCollider>();
        return g;
    }
}
