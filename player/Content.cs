// The scenes "Loader" and "Main", their prefabs and the Resources that the level code loads, built in
// code with the game's own classes: every field a script reads is set as the scene or prefab would
// hold it. Art (meshes, textures, sprites, materials, sounds) is blank placeholders.
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Content
{
    /// <summary>
    /// Level geometry along z: ball anchors sit at firstSlot + k × slotLength (10, 35, 60) and each
    /// door doorOffset further on (30, 55, 80), all inside the levelLength road.
    /// </summary>
    public const float levelLength = 110f, firstSlot = 10f, slotLength = 25f, doorOffset = 20f;

    /// <summary>
    /// Every Level built here receives these same material objects, so all level copies share them.
    /// </summary>
    static readonly Material mtrRoad = Mat("Road"), mtrShoulder = Mat("Shoulder"), mtrCity = Mat("City"), mtrShattered = Mat("Shattered"),
        mtrOcean = Mat("Ocean"), mtrSkin = Mat("Skin"), mtrNormal = Mat("Normal"), mtrPlain = Mat("Plain");
    /// <summary>
    /// Set by MainScene and read by BallPrefab, Stage and PlaceBall, so a stage resource must be
    /// built after MainScene has run.
    /// </summary>
    static GameObject preBall, preShattered;

    public static void Register()
    {
        // Registers each scene builder under the name later passed to Host.LoadScene; Shell.Start
        // loads Loader.
        Host.RegisterScene("Loader", Loader);
        Host.RegisterScene("Main", MainScene);
        // Gathers every stage id a level can ask for: i / 3 + 1 is the level and i % 3 the slot,
        // so levels 1–50 are read from Global.stages except every fifth level (i = 13 is level 5,
        // slot 1, and is skipped); then come ids 80–87, 90–97 and 55, and Distinct leaves one
        // resource per id.
        foreach (int n in Enumerable.Range(0, 50 * 3).Where(i => (i / 3 + 1) % 5 != 0).Select(i => Global.stages[i / 3, i % 3]).Concat(Enumerable.Range(80, 8)).Concat(Enumerable.Range(90, 8)).Append(55).Distinct())
        {
            int id = n;
            // The stage is built only when this lambda is called; the id's last digit picks the
            // ball type by its numeric value, so 83 and 93 get the same type.
            Host.RegisterResource("Stages/" + id, () => Stage(Goal(id), (Ball.Type)(id % 10), false));
        }
        // All ten bonus resources share one layout: 60 goal balls plus 5, colour balls, and none
        // of the obstacles Stage adds to normal stages.
        for (int i = 1; i <= 10; i++) Host.RegisterResource("Bonus/" + i, () => Stage(60, Ball.Type.Color, true));
        // Sized like stage 1, with emoji balls.
        Host.RegisterResource("Stages/emoji", () => Stage(Goal(1), Ball.Type.Emoji, false));
    }

    /// <summary>The largest gate goal among the normal levels that place stage n, as Door and GameManager count it.</summary>
    static int Goal(int n)
    {
        // Past level 50 the goal is at its cap and stages 80..87, 90..97 and 55 fill slots 0, 1 and 2.
        int goal = n >= 90 ? Global.maxGoal + 10 : n >= 80 ? Global.maxGoal : n == 55 ? Global.maxGoal + 20 : 0;
        // A level's gate goal is min(startGoal + (level / 10) × goalIncrease, maxGoal) plus 10 per
        // slot, with integer division, so levels 1–9 use startGoal and 10–19 add one goalIncrease;
        // the maximum over every level placing n gives one prefab enough balls for the hardest of
        // them.
        for (int level = 1; level <= 50; level++)
            for (int slot = 0; slot < 3; slot++)
                if (level % 5 != 0 && Global.stages[level - 1, slot] == n)
                    goal = Math.Max(goal, Math.Min(Global.startGoal + level / 10 * Global.goalIncrease, Global.maxGoal) + slot * 10);
        // A stage that no level places and that is not 55, 80–87 or 90–97 returns 0, which still
        // gives it the 5 extra balls in Stage.
        return goal;
    }

    // ART AND HELPERS

    static Material Mat(string name) => new Material((Material)null) { name = name };
    /// <summary>
    /// Blank objects named name0 to name(count − 1); Art&lt;Texture&gt;(8, "Skin") gives Skin0 to
    /// Skin7.
    /// </summary>
    static T[] Art<T>(int count, string name) where T : UnityEngine.Object, new() =>
        Enumerable.Range(0, count).Select(i => new T { name = name + i }).ToArray();
    /// <summary>
    /// Adds a new Renderer on every call and returns it, so callers can keep it in a field.
    /// </summary>
    static Renderer Paint(GameObject g, Material m)
    {
        Renderer r = g.AddComponent<Renderer>();
        r.sharedMaterial = m;
        return r;
    }

    /// <summary>
    /// With ui set the object starts with a RectTransform, as UI parts need; a null parent leaves
    /// it a scene root, and the position is local to the parent.
    /// </summary>
    static GameObject Make(string name, Transform parent, float x = 0, float y = 0, float z = 0, bool ui = false)
    {
        GameObject g = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        if (parent != null) g.transform.SetParent(parent, false);
        g.transform.localPosition = new Vector3(x, y, z);
        return g;
    }

    static GameObject Ui(string name, Transform parent) => Make(name, parent, ui: true);

    static BoxCollider Box(GameObject g, Vector3 center, Vector3 size, bool trigger)
    {
        BoxCollider b = g.AddComponent<BoxCollider>();
        b.boxCenter = center;
        b.boxSize = size;
        b.isTrigger = trigger;
        return b;
    }

    /// <summary>
    /// Screen-space TextMeshProUGUI labels get a RectTransform object; world TextMeshPro labels, as
    /// on the doors, get a plain one.
    /// </summary>
    static T Label<T>(string name, Transform parent, string text = "") where T : TMP_Text
    {
        T label = Make(name, parent, ui: typeof(T) == typeof(TextMeshProUGUI)).AddComponent<T>();
        label.text = text;
        return label;
    }

    static Image Img(string name, Transform parent) => Ui(name, parent).AddComponent<Image>();

    /// <summary>A button wired as the prefab's OnClick list would be.</summary>
    static Image Btn(string name, Transform parent, UnityAction onClick)
    {
        Image image = Img(name, parent);
        Button button = image.gameObject.AddComponent<Button>();
        // A null onClick leaves the list empty, as for the skin item's Select button.
        if (onClick != null) button.onClick.AddPersistentListener(onClick);
        return image;
    }

    /// <summary>
    /// As the callers write them, each triple gives a clip name, a float and a handler name, such
    /// as Tray, 1 and OnDoorOpened on the door.
    /// </summary>
    static Animator Clips(GameObject g, params (string, float, string)[] events)
    {
        Animator a = g.AddComponent<Animator>();
        a.events.AddRange(events);
        return a;
    }

    // SCENES

    static void Loader()
    {
        // Loading sits under a root named UI, one of the two root names Shell.Screen prints;
        // Shell.Start reads the Label child while this scene runs.
        GameObject loading = Ui("Loading", Ui("UI", null).transform);
        Loader loader = loading.AddComponent<Loader>();
        loader.bar = (RectTransform)Ui("Bar", loading.transform).transform;
        loader.label = Label<TextMeshProUGUI>("Label", loading.transform);
    }

    static void MainScene()
    {
        GameObject camera = Make("Main Camera", null);
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();

        // preShattered has to be assigned before the ball prefab is built, because BallPrefab
        // copies it into goShattered.
        preShattered = Host.Prefab(() => { GameObject g = Make("Shattered", null); g.AddComponent<ShatteredBall>(); return g; });
        // GameManager and each Drone also get this same prefab.
        preBall = Host.Prefab(BallPrefab);

        // Named UI so Shell.Screen prints it; each screen prefab comes from its own method below.
        UI ui = Ui("UI", null).AddComponent<UI>();
        ui.preGame = Host.Prefab(GameScreen);
        ui.preGameOver = Host.Prefab(GameOverScreen);
        ui.preLevelComplete = Host.Prefab(LevelCompleteScreen);
        ui.preUnlock = Host.Prefab(UnlockScreen);
        ui.preStore = Host.Prefab(StoreScreen);
        ui.preBonus = Host.Prefab(BonusScreen);
        ui.preAd = Host.Prefab(AdScreen);

        // The Banner root is printed by Shell.Screen as well; GameManager gets its CanvasScaler
        // and BannerLayer child.
        GameObject banner = Ui("Banner", null);
        MoPubAdaptor mopub = Make("MoPubAdaptor", null).AddComponent<MoPubAdaptor>();
        mopub.ui = ui;

        GameManager game = Make("GameManager", null).AddComponent<GameManager>();
        game.picker = Picker();
        game.lyrLevel = Make("Levels", null);
        game.preBall = preBall;
        // The two level prefabs differ in name, isBonus and their doors' noGoal flag.
        game.preLevel = Host.Prefab(() => Level(false));
        game.preBonus = Host.Prefab(() => Level(true));
        game.mopub = mopub;
        game.ui = ui;
        game.asBall = game.gameObject.AddComponent<AudioSource>();
        game.asBall.clip = new AudioClip { name = "Ball" };
        game.rtBannerLayer = (RectTransform)Ui("BannerLayer", banner.transform).transform;
        game.csBanner = banner.AddComponent<CanvasScaler>();
    }

    /// <summary>
    /// Named and tagged Picker, the name Shell.Screen searches for; it has no gravity and a solid 2
    /// × 1 × 1 box at 0.4 scale.
    /// </summary>
    static Picker Picker()
    {
        GameObject g = Make("Picker", null);
        g.tag = "Picker";
        g.transform.localScale = new Vector3(0.4f, 0.4f, 0.4f);
        Box(g, Vector3.zero, new Vector3(2, 1, 1), false);
        Picker picker = g.AddComponent<Picker>();
        picker.anim = g.AddComponent<Animator>();
        picker.rb = g.AddComponent<Rigidbody>();
        picker.rb.useGravity = false;
        picker.rndPicker = new[] { Paint(g, mtrNormal) };
        picker.txtSkins = Art<Texture>(8, "Skin");
        picker.mtrSkin = mtrSkin;
        picker.mtrNormal = mtrNormal;
        // The Catcher child repeats the box, carries PickerCatcher and is handed to the picker as
        // trnCatcher.
        GameObject catcher = Make("Catcher", g.transform);
        Box(catcher, Vector3.zero, new Vector3(2, 1, 1), false);
        catcher.AddComponent<PickerCatcher>();
        picker.trnCatcher = catcher.transform;
        return picker;
    }

    // PREFABS

    static GameObject BallPrefab()
    {
        GameObject g = Make("Ball", null);
        g.tag = "Ball";
        g.transform.localScale = new Vector3(0.4f, 0.4f, 0.4f);
        Ball ball = g.AddComponent<Ball>();
        // Twelve meshes, and four materials listed Emoji, Truck, Duck, Color.
        ball.mshBall = Art<Mesh>(12, "Ball");
        ball.mtrBall = new[] { Mat("Emoji"), Mat("Truck"), Mat("Duck"), Mat("Color") };
        ball.mtrPhysic = new PhysicMaterial { name = "Ball" };
        ball.mtrPhysic2 = new PhysicMaterial { name = "InPicker" };
        ball.goShattered = preShattered;
        ball.txtEmoji = Art<Texture>(10, "Emoji");
        // Each collider shape is its own component on the one object, and cllTruck is a second
        // BoxCollider apart from cllBox.
        ball.cllBox = g.AddComponent<BoxCollider>();
        ball.cllSphere = g.AddComponent<SphereCollider>();
        ball.cllCapsule = g.AddComponent<CapsuleCollider>();
        ball.cllMesh = g.AddComponent<MeshCollider>();
        ball.cllTruck = g.AddComponent<BoxCollider>();
        ball.rigidbody = g.AddComponent<Rigidbody>();
        ball.renderer = Paint(g, mtrPlain);
        ball.meshFilter = g.AddComponent<MeshFilter>();
        ball.asBall = g.AddComponent<AudioSource>();
        return g;
    }

    static GameObject Level(bool bonus)
    {
        GameObject g = Make(bonus ? "Bonus" : "Level", null);
        Level level = g.AddComponent<Level>();
        level.isBonus = bonus;
        level.mtrRoad = mtrRoad;
        level.mtrShoulder = mtrShoulder;
        level.mtrCity = mtrCity;
        level.mtrShattered = mtrShattered;
        level.mtrOcean = mtrOcean;
        level.txtOcean = Art<Texture>(5, "Ocean");

        // Centred at levelLength / 2 = 55 and stretched to levelLength, the road spans z 0 to 110;
        // the unit box centred half a unit down, scaled with it, puts its top face at y 0.
        GameObject road = Make("Road", g.transform, 0, 0, levelLength / 2);
        road.tag = "Road";
        road.transform.localScale = new Vector3(6, 1, levelLength);
        Box(road, new Vector3(0, -0.5f, 0), Vector3.one, false);
        Paint(road, mtrRoad);
        Paint(Make("Shoulder", g.transform, 3.2f, 0, levelLength / 2), mtrShoulder);

        level.goOcean = Make("Ocean", g.transform, 0, -1, levelLength / 2);
        // The ocean lies a unit below the road, 40 wide and 1.7 longer than it.
        level.goOcean.transform.localScale = new Vector3(40, 1, levelLength + 1.7f);
        level.rndOcean = Paint(level.goOcean, mtrOcean);
        level.goPolyWater = Make("PolyWater", g.transform, 0, -1, levelLength / 2);
        // PolyWater starts inactive, so only Ocean shows when a level is first built.
        level.goPolyWater.SetActive(false);
        level.rndPolyWater = Paint(level.goPolyWater, mtrPlain);

        // City sits at x 12, z 55; its four buildings at local z −40, −15, 10 and 35 land at z 15,
        // 40, 65 and 90.
        City city = Make("City", g.transform, 12, 0, levelLength / 2).AddComponent<City>();
        city.mshModel = Art<Mesh>(7, "Building");
        for (int i = 0; i < 4; i++)
        {
            GameObject building = Make("Building", city.transform, 0, 0, i * 25 - 40);
            building.AddComponent<MeshFilter>();
            Paint(building, mtrCity);
        }

        // The tunnel at z 96 and the Next road and shoulders at 105 sit near the road's far end.
        level.rndTunnel = Paint(Make("Tunnel", g.transform, 0, 0, 96), mtrPlain);
        level.rndNextRoad = Paint(Make("NextRoad", g.transform, 0, 0, levelLength - 5), mtrPlain);
        level.rndNextShoulder1 = Paint(Make("NextShoulder1", g.transform, -3.2f, 0, levelLength - 5), mtrPlain);
        level.rndNextShoulder2 = Paint(Make("NextShoulder2", g.transform, 3.2f, 0, levelLength - 5), mtrPlain);
        level.goConfetti = Make("Confetti", g.transform, 0, 0, 92);

        // Full-width triggers: Started at 8 before the first anchor, FinishLevel at 85 past the
        // last door at 80, InTunnel and OutTunnel at 92 and 100 around the tunnel.
        foreach (var (name, z) in new[] { ("Started", 8f), ("FinishLevel", 85f), ("InTunnel", 92f), ("OutTunnel", 100f) })
            Box(Make(name, g.transform, 0, 0, z), new Vector3(0, 1, 0), new Vector3(6, 2, 0.5f), true);
        // Side triggers Left1–Left4 and Right1–Right4 at x ±1.5 and z i × 25 − 10 = 15, 40, 65,
        // 90, each with an inactive child named GameObject.
        for (int i = 1; i <= 4; i++)
            foreach (var (side, x) in new[] { ("Left", -1.5f), ("Right", 1.5f) })
            {
                GameObject trigger = Make(side + i, g.transform, x, 0, i * slotLength - 10);
                Box(trigger, new Vector3(0, 1, 0), new Vector3(0.4f, 2, 2), true);
                Make("GameObject", trigger.transform).SetActive(false);
            }

        // Index i of both arrays is stage i: anchors Stage1–Stage3 at z 10, 35, 60 and doors at
        // 30, 55, 80.
        level.trnBalls = new Transform[3];
        level.trnDoors = new Transform[3];
        for (int i = 0; i < 3; i++)
        {
            level.trnBalls[i] = Make("Stage" + (i + 1), g.transform, 0, 0, firstSlot + i * slotLength).transform;
            level.trnDoors[i] = Door(g.transform, i, bonus).transform;
        }
        return g;
    }

    /// <summary>The first BoxCollider is the trigger the picker stops at; the second, solid one counts the balls.</summary>
    static Door Door(Transform parent, int stage, bool noGoal)
    {
        // Door k stands at firstSlot + k × slotLength + doorOffset; k = 1 gives 10 + 25 + 20 = 55.
        GameObject g = Make("Door", parent, 0, 0, firstSlot + stage * slotLength + doorOffset);
        Door door = g.AddComponent<Door>();
        door.stage = stage;
        door.noGoal = noGoal;
        door.cllDoor = Box(g, new Vector3(0, 1, 0), new Vector3(6, 2, 0.5f), true);
        // The solid box sits 3 past the trigger and spans x −5 to 5 and y 0 to 3, wider than the
        // 6-unit road.
        Box(g, new Vector3(0, 1.5f, 3), new Vector3(10, 3, 1), false);
        door.anim = Clips(g, ("Tray", 1f, "OnDoorOpened"));
        // Shell.Screen lists world labels by their parent's name and z, so this one prints as Door
        // at 30.0 for the first door.
        door.lblGoal = Label<TextMeshPro>("Goal", g.transform);
        door.prtCompleted = Make("Completed", g.transform);
        // Warning and its Greeting label hang under Completed, so they follow its active state.
        door.lyrWarning = Make("Warning", door.prtCompleted.transform);
        door.lblWarning = Label<TextMeshPro>("Greeting", door.lyrWarning.transform);
        door.lyrTray = Make("Tray", g.transform, 0, 0.19f, 0);
        Paint(door.lyrTray, mtrPlain);
        // Two shoulder renderers at x ±3.2, and barriers at ±1.5, level with the side triggers.
        door.rndShoulders = new[] { Paint(Make("ShoulderL", g.transform, -3.2f), mtrPlain), Paint(Make("ShoulderR", g.transform, 3.2f), mtrPlain) };
        door.trnBarrier1 = Make("Barrier1", g.transform, -1.5f).transform;
        door.trnBarrier2 = Make("Barrier2", g.transform, 1.5f).transform;
        return door;
    }

    /// <summary>
    /// A stage: goal + 5 balls (some asleep, falling when the picker nears) right before its gate,
    /// where a picker steered straight kicks them and one steered to the side misses them; a
    /// power-up, a drone, a spinner, an exploding and a charging ball, and a Test object on the way.
    /// </summary>
    static GameObject Stage(int goal, Ball.Type type, bool bonus)
    {
        GameObject g = Make("Stage", null);
        Make("Road", g.transform);
        // Ball i alternates x −0.1 and 0.1, cycles six rows from z 18.3 to 19.3 (0.7 to 1.7 short
        // of doorOffset), sleeps at y 2 when i % 4 == 3, and takes emoji i % 10 + 1; i = 3 gives x
        // 0.1, z 18.9, asleep, emoji 4.
        for (int i = 0; i < goal + 5; i++)
        {
            bool sleep = i % 4 == 3;
            Ball ball = PlaceBall(g.transform, i % 2 == 0 ? -0.1f : 0.1f, sleep ? 2f : 0.2f, doorOffset - 1.7f + (i % 6) * 0.2f);
            ball.type = type;
            ball.sleep = sleep;
            ball.emoji = i % 10 + 1;
        }
        // Bonus stages hold balls only.
        if (bonus) return g;

        // Along z come the power-up at 2, blender at 4, exploding ball at 6, drone at 10, Test at
        // 12 and charging ball at 15, all ahead of the ball rows.
        GameObject powerUp = Make("PowerUp", g.transform, 0, 0.3f, 2);
        Box(powerUp, Vector3.zero, Vector3.one, true);
        PowerUp pu = powerUp.AddComponent<PowerUp>();
        pu.powerup = Art<Sprite>(5, "PowerUp");
        Make("Icon", powerUp.transform).AddComponent<SpriteRenderer>();

        GameObject blender = Make("Blender", g.transform, -1, 1, 4);
        Blender b = blender.AddComponent<Blender>();
        b.flyMode = Blender.FlyMode.Random;
        b.rndBody = Paint(blender, mtrPlain);
        b.rndPropeller = Paint(Make("Propeller", blender.transform), mtrPlain);
        b.animator = Clips(blender, ("FlyMode", 4f, "EndDrone"));

        // The exploding and charging balls keep the prefab's default type.
        Ball exploding = PlaceBall(g.transform, 0, 2, 6);
        exploding.sleep = exploding.explode = true;

        GameObject droneObject = Make("Drone", g.transform, 0, 3.5f, 10);
        Drone drone = droneObject.AddComponent<Drone>();
        drone.flyMode = Drone.FlyMode.Random;
        drone.ballType = Ball.Type.Random;
        // The drone holds the shared ball prefab with Random type; its animator entries name
        // StartBall at 0.3, StopBall at 3.3 and EndDrone at 4.
        drone.preBall = preBall;
        drone.rndBody = Paint(droneObject, mtrPlain);
        drone.rndPropeller = Paint(Make("Propeller", droneObject.transform), mtrPlain);
        drone.animator = Clips(droneObject, ("FlyMode", 0.3f, "StartBall"), ("FlyMode", 3.3f, "StopBall"), ("FlyMode", 4f, "EndDrone"));

        GameObject test = Make("Test", g.transform, 0, 0.3f, 12);
        Box(test, Vector3.zero, new Vector3(0.5f, 0.5f, 0.5f), true);
        Test t = test.AddComponent<Test>();
        t.shattered = preShattered;
        t.cylinder = test;

        Ball charging = PlaceBall(g.transform, 0, 0.2f, 15);
        charging.sleep = charging.attack = charging.explode = true;
        return g;
    }

    /// <summary>A copy of the ball prefab placed in a stage prefab.</summary>
    static Ball PlaceBall(Transform stage, float x, float y, float z)
    {
        // Unity names a copy Ball(Clone), hence the rename.
        Ball ball = UnityEngine.Object.Instantiate(preBall, stage).GetComponent<Ball>();
        ball.name = "Ball";
        ball.transform.localPosition = new Vector3(x, y, z);
        return ball;
    }

    // SCREENS

    static GameObject GameScreen()
    {
        GameObject g = Ui("UI Game", null);
        UIGame s = g.AddComponent<UIGame>();
        s.lyrLogo = Ui("Logo", g.transform);
        s.lyrHand = Ui("Hand", g.transform);
        s.lyrStageBar = Ui("StageBar", g.transform);
        s.lblLevel = Label<TextMeshProUGUI>("Level", s.lyrStageBar.transform);
        s.imgStage = new[] { Img("Stage1", s.lyrStageBar.transform), Img("Stage2", s.lyrStageBar.transform), Img("Stage3", s.lyrStageBar.transform) };
        s.lblNextLevel = Label<TextMeshProUGUI>("NextLevel", s.lyrStageBar.transform);
        s.lblScore = Label<TextMeshProUGUI>("Score", s.lyrStageBar.transform);
        s.sprStageWhite = new Sprite { name = "StageWhite" };
        s.sprStageOrange = new Sprite { name = "StageOrange" };
        s.lyrButtons = Ui("Buttons", g.transform);
        s.btnHaptic = Btn("Haptic", s.lyrButtons.transform, s.OnClickHaptic);
        // Store has no field; the Debug layer's Reset, Next and Prev are reached from the shell
        // with press and these names.
        Btn("Store", s.lyrButtons.transform, s.OnClickStore);
        s.btnLowPoly = Btn("Ocean", s.lyrButtons.transform, s.OnClickOcean);
        s.lyrReset = Ui("Debug", g.transform);
        Btn("Reset", s.lyrReset.transform, s.OnClickReset);
        Btn("Next", s.lyrReset.transform, s.OnClickNextLevel);
        Btn("Prev", s.lyrReset.transform, s.OnClickPrevLevel);
        return g;
    }

    static GameObject GameOverScreen()
    {
        GameObject g = Ui("UI GameOver", null);
        UIGameOver s = g.AddComponent<UIGameOver>();
        s.imgEmoji = Img("Emoji", g.transform);
        s.sprEmoji = Art<Sprite>(3, "Emoji");
        Btn("Continue", g.transform, s.OnClickContinue);
        // NoThanks is also kept as goNoThanks; press finds both buttons by these names.
        s.goNoThanks = Btn("NoThanks", g.transform, s.OnClickRestart).gameObject;
        return g;
    }

    static GameObject LevelCompleteScreen()
    {
        GameObject g = Ui("UI LevelComplete", null);
        UILevelComplete s = g.AddComponent<UILevelComplete>();
        s.anim = g.AddComponent<Animator>();
        s.lblLevel = Label<TextMeshProUGUI>("Level", g.transform);
        s.goGift = Ui("Gift", g.transform);
        s.rtBar = (RectTransform)Ui("Bar", s.goGift.transform).transform;
        s.lblGiftLevel = Label<TextMeshProUGUI>("GiftLevel", s.goGift.transform);
        s.imgEmoji = Img("Emoji", g.transform);
        s.sprEmoji = Art<Sprite>(3, "Emoji");
        Btn("Continue", g.transform, s.OnClickContinue);
        return g;
    }

    static GameObject UnlockScreen()
    {
        GameObject g = Ui("UI Unlock", null);
        UIUnlock s = g.AddComponent<UIUnlock>();
        // The unlock animator's only entry has an empty clip name and names OnSunTrigger at 0.5.
        s.anim = Clips(g, ("", 0.5f, "OnSunTrigger"));
        s.lblTitle = Label<TextMeshProUGUI>("Title", g.transform);
        s.imgReward = Img("Reward", g.transform);
        s.sprRewards = Art<Sprite>(8, "Reward");
        Btn("Ad", g.transform, s.OnClickAd);
        s.goNoThanks = Btn("NoThanks", g.transform, s.OnClickThanks).gameObject;
        return g;
    }

    static GameObject StoreScreen()
    {
        GameObject g = Ui("UI Store", null);
        UIStore s = g.AddComponent<UIStore>();
        s.lblScore = Label<TextMeshProUGUI>("Score", g.transform);
        s.lyrSkins = Ui("Skins", g.transform);
        // The skin item is built as a plain root object, not through Host.Prefab like the screens.
        s.preSkin = SkinItem();
        Btn("Close", g.transform, s.OnClickClose);
        return g;
    }

    static GameObject SkinItem()
    {
        GameObject g = Ui("Skin", null);
        UISkinItem s = g.AddComponent<UISkinItem>();
        s.recTransform = (RectTransform)g.transform;
        s.imgSkin = Img("Image", g.transform);
        s.sprSkins = Art<Sprite>(9, "Skin");
        s.btnSelect = Btn("Select", g.transform, null).GetComponent<Button>();
        s.lblCost = Label<TextMeshProUGUI>("Cost", g.transform);
        s.goStar = Ui("Star", g.transform);
        s.goLocked = Ui("Locked", g.transform);
        s.goSelected = Ui("Selected", g.transform);
        return g;
    }

    static GameObject BonusScreen()
    {
        GameObject g = Ui("UI Bonus", null);
        UIBonus s = g.AddComponent<UIBonus>();
        s.sound = g.AddComponent<AudioSource>();
        s.sound.clip = new AudioClip { name = "Bonus", length = 1f };
        // The clip is one second long; the entries name OnPlaySound at 0.3 and OnRemove at 2.5.
        Clips(g, ("", 0.3f, "OnPlaySound"), ("", 2.5f, "OnRemove"));
        Label<TextMeshProUGUI>("Title", g.transform, "BONUS LEVEL");
        return g;
    }

    static GameObject AdScreen()
    {
        GameObject g = Ui("UI Ad", null);
        g.AddComponent<UIAd>().lblTitle = Label<TextMeshProUGUI>("Title", g.transform, "AD");
        return g;
    }
}
