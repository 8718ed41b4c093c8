// The start: does the host's part that Unity would. It builds the two scenes in code, as their
// scene files would (placeholders for art), runs the frames at 60 a second and turns typed
// commands into key presses and button clicks.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Object = UnityEngine.Object;

/// <summary>
/// All state here is static. MainMenu and Game are the scene builders that Engine.Load calls on
/// each load, so each of them first empties the lists it fills.
/// </summary>
public static class Host
{
    /// <summary>
    /// Filled only by MainMenu. Do reads it only outside the Game scene, because the Game case is
    /// tested first.
    /// </summary>
    static Dictionary<string, Action> menuButtons = new Dictionary<string, Action>();
    // Panels and effects whose showing is printed.
    static List<GameObject> shown = new List<GameObject>();

    public static void Main()
    {
        Start();
        Console.WriteLine(Screen());
        // The loop stops at end of input, or once Application.Quit has set isPlaying to false. The
        // screen is printed after every command.
        for (string line; Application.isPlaying && (line = Console.ReadLine()) != null;)
        {
            Do(line);
            Console.WriteLine(Screen());
        }
    }

    public static void Start()
    {
        // AddScene stores each scene under both its index and its name, so Load("MainMenu") and
        // Load(1) find the same builder.
        Application.AddScene(1, "MainMenu", MainMenu);
        Application.AddScene(2, "Game", Game);
        Engine.Load("MainMenu");
    }

    /// <summary>One typed command: wait S, key Escape, click NAME, pref KEY N, level N.</summary>
    public static void Do(string line)
    {
        // Splitting into at most two parts keeps everything after the first space as one argument.
        // For example, "pref Sound 0" gives "Sound 0", which the pref case splits again.
        string[] words = line.Trim().Split(' ', 2);
        string arg = words.Length > 1 ? words[1].Trim('"') : "";
        switch (words[0])
        {
            case "wait":
                // Each second is 60 frames and the cast truncates. "wait 0.5" runs 30 frames,
                // "wait 0.01" gives 0.6 and runs none, and text that is not a number makes
                // float.Parse throw.
                for (int i = (int)(float.Parse(arg) * 60); i > 0; i--) Engine.Frame();
                break;
            case "key":
                // Press marks the key as down in the next frame and up in the frame after, so two
                // frames are needed for GetKeyDown and then GetKeyUp to be seen.
                Input.Press(Enum.Parse<KeyCode>(arg));
                Engine.Frame();
                Engine.Frame();
                break;
            // Guards are tested in order. In the Game scene every click goes to the in-game UI,
            // whatever the name. Elsewhere an unknown name falls through to the help text.
            case "click" when Application.loadedLevelName == "Game":
                Ace_IngameUiControl.Static.OnButtonClick(arg);
                Engine.Frame();
                break;
            case "click" when menuButtons.ContainsKey(arg):
                menuButtons[arg]();
                Engine.Frame();
                break;
            case "pref":
                string[] pref = arg.Split(' ');
                // Needs both a key and a number. "pref Sound" alone throws when reading pref[1].
                PlayerPrefs.SetInt(pref[0], int.Parse(pref[1]));
                break;
            case "level":
                // The static level is set before loading, so the Game scene's scripts can read it
                // from their Awake or Start. The single frame then runs their Start.
                levelselectionz.Level = int.Parse(arg);
                Engine.Load("Game");
                Engine.Frame();
                break;
            default:
                Console.WriteLine("commands: wait S | key Escape | click NAME | pref KEY N | level N");
                break;
        }
    }

    /// <summary>What a player would see now.</summary>
    public static string Screen()
    {
        var lines = new List<string> { $"[{Application.loadedLevelName}] time {Time.time:F1} s, time scale {Time.timeScale}" };
        // Only entries that are active along their whole parent chain are listed. A panel whose
        // parent is hidden does not appear.
        lines.Add("showing: " + string.Join(", ", shown.Where(g => g.activeInHierarchy).Select(g => g.name)));
        // The menu scene stops after these two lines, because the camera, HUD, sound and zombies
        // exist only in the Game scene.
        if (Application.loadedLevelName != "Game") return string.Join("\n", lines);
        Camera cam = Camera.main;
        lines.Add($"camera: field of view {cam.fieldOfView:F1}, at {cam.transform.localPosition} on the car, antialiasing {(cam.GetComponent<Antialiasing>().enabled ? "on" : "off")}");
        // FindObjectsOfType skips inactive objects, so hiding the HUD also drops its labels and
        // health bar from this line.
        lines.Add("HUD: " + string.Join(" | ", Object.FindObjectsOfType<Text>().Select(t => t.name + " " + t.text)
            .Concat(Object.FindObjectsOfType<Image>().Where(i => i.name == "PlayerHealth").Select(i => $"health {i.fillAmount:F2}"))));
        SoundController sound = SoundController.Static;
        lines.Add($"sound: background {(sound.bgSound.enabled && sound.bgSound.gameObject.activeSelf ? "on" : "off")}, effects {(sound.clickSound.mute ? "muted" : "on")}, booster {sound.Booster.volume}");
        foreach (BestDistanceUIMover label in Object.FindObjectsOfType<BestDistanceUIMover>())
            lines.Add($"best-distance label at x {label.transform.position.x:F0}");
        // The side label is chosen in order: isLeft, then isRight, then "new" while no player
        // transform is set, else "middle". The distance is the zombie's z minus the car's z.
        foreach (SmartZombieController z in Object.FindObjectsOfType<SmartZombieController>())
            lines.Add($"zombie {(z.isLeft ? "left" : z.isRight ? "right" : z.PlayerTransform == null ? "new" : "middle")} {z.PresentState}, bar {z.GetComponentInChildren<Image>().fillAmount:F2}, {z.transform.position.z - playerCarControl.Static.transform.position.z:F0} ahead of the car");
        lines.Add($"bullets in flight: {Object.FindObjectsOfType<BulletController>().Length}");
        return string.Join("\n", lines);
    }

    /// <summary>
    /// The position is set after parenting, so x, y and z are relative to the parent.
    /// Make("SpawnLeft", car, -14, 0, 40) sits 14 left of and 40 ahead of the car.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0, string tag = "Untagged")
    {
        var g = new GameObject(name) { tag = tag };
        if (parent != null) g.transform.parent = parent.transform;
        g.transform.localPosition = new Vector3(x, y, z);
        return g;
    }

    /// <summary>
    /// Scene builders run while the engine is loading, so SetActive here only records the flag.
    /// Awake and OnEnable wait until the build ends.
    /// </summary>
    static GameObject Shown(string name, bool on, GameObject parent = null)
    {
        GameObject g = Make(name, parent);
        g.SetActive(on);
        shown.Add(g);
        return g;
    }

    static void Body(GameObject g, float radius, bool trigger)
    {
        Collider c = g.AddComponent<Collider>();
        c.radius = radius;
        c.isTrigger = trigger;
    }

    /// <summary>
    /// A prefab is never active in the hierarchy, so its scripts never run. Only copies made by
    /// Instantiate do.
    /// </summary>
    static GameObject Prefab(string name, string tag = "Untagged") => new GameObject(name) { isPrefab = true, tag = tag };

    // As a scene file sets a private [SerializeField].
    static void Serialized(object script, string field, object value) =>
        script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(script, value);

    static void MainMenu()
    {
        shown.Clear();
        menuButtons.Clear();
        // Only MainMenu starts visible. The other panels are opened by the closures below.
        GameObject main = Shown("MainMenu", true), levels = Shown("LevelSelection", false), garage = Shown("Garage", false),
            settings = Shown("Settings", false), back = Shown("BackButton", false), cars = Shown("CarSelectionView", false);
        var menu = Make("BackButtonHandler").AddComponent<BackButtonHandler>();
        menu.backButton = back;
        menu.playercarsSelectionGO = cars;
        // The back steps are levels to main, which also hides the back button; garage to levels,
        // which keeps it; and settings to main, which hides it.
        menu.MenusCombinations = new[]
        {
            new ActivateAndDeactivateMenu { ActivateMenu = main, DeactivateMenu = levels, isDisable = true },
            new ActivateAndDeactivateMenu { ActivateMenu = levels, DeactivateMenu = garage },
            new ActivateAndDeactivateMenu { ActivateMenu = main, DeactivateMenu = settings, isDisable = true },
        };
        // Each button hides its own panel and shows the target and the back button. The Garage
        // button also shows the car selection view.
        void Opens(string button, GameObject from, GameObject to, GameObject view = null) => menuButtons[button] = () =>
        {
            from.SetActive(false);
            to.SetActive(true);
            back.SetActive(true);
            view?.SetActive(true);
        };
        Opens("Play", main, levels);
        Opens("Garage", levels, garage, cars);
        Opens("Settings", main, settings);
        // Back is bound to the handler's own Action method, not to a closure built here.
        menuButtons["Back"] = menu.Action;
    }

    static void Game()
    {
        shown.Clear();
        GameObject car = Make("PlayerCar", tag: "Player");
        Body(car, 2, false);
        var control = car.AddComponent<playerCarControl>();
        control.parent = car;
        control.carAnimator = car.AddComponent<Animator>();
        // Positions 1 and 2 are on the left side (x -1.5) and 3 and 4 on the right. In each pair
        // the first is at the front (z 2) and the second at the back (z -2).
        control.firePositions = new[] { Make("FirePosition1", car, -1.5f, 0, 2).transform, Make("FirePosition2", car, -1.5f, 0, -2).transform,
            Make("FirePosition3", car, 1.5f, 0, 2).transform, Make("FirePosition4", car, 1.5f, 0, -2).transform };
        // There are four seat triggers, left and right at z 2 and -2, tagged by side. Their radius
        // is 0.5 against the car body's 2.
        foreach (float z in new[] { 2f, -2f })
        {
            Body(Make("SeatLeft", car, -3, 0, z, "ZombiePositionLeft"), 0.5f, true);
            Body(Make("SeatRight", car, 3, 0, z, "ZombiePositionRight"), 0.5f, true);
        }
        Body(Make("carTrigger", car, 0, 0, 3.5f), 1.5f, true);
        var flash = car.AddComponent<carMuzzleFlash>();
        flash.frontLeft = Shown("FlashFrontLeft", false, car);
        flash.frontRight = Shown("FlashFrontRight", false, car);
        flash.backLeft = Shown("FlashBackLeft", false, car);
        flash.backRight = Shown("FlashBackRight", false, car);
        car.AddComponent<carParticleController>().nitroEffects = new[] { Shown("NitroEffect", false, car) };

        // As a child of the car, the camera moves with it, 5 up and 10 behind. A far clip of 70
        // means the frame step treats objects more than 70 away as invisible.
        GameObject cam = Make("Main Camera", car, 0, 5, -10, "MainCamera");
        cam.AddComponent<Camera>().farClipPlane = 70;
        cam.AddComponent<CameraFieldOfViewChange>().SpeedtoChange = 2;
        cam.AddComponent<CameraShake>().shake = 1;
        cam.AddComponent<Antialiasing>();
        cam.AddComponent<AntiAliasDisable>();

        var ui = Make("IngameUI").AddComponent<Ace_IngameUiControl>();
        ui.HudMenu = Shown("HUD", true);
        ui.ResumeMenuParent = Shown("PauseMenu", false);
        ui.GameEndMenuParent = Shown("GameEndMenu", false);
        ui.completelvl = Shown("LevelComplete", false);
        // The labels are children of the HUD, so they show and hide with it.
        Text Label(string name) => Make(name, ui.HudMenu).AddComponent<Text>();
        ui.distanceCountText = Label("Distance");
        ui.ZombiekillsText = Label("Kills");
        ui.cashCountText = Label("Cash");
        ui.bestDistancecount = Label("Best");
        ui.nitrousCount_ForButtonMode = Label("Nitro");
        ui.nitrousCount_ForAccelarationMode = Label("NitroPedal");
        ui.playerhealthimage = Make("PlayerHealth", ui.HudMenu).AddComponent<Image>();
        // Not under the HUD, so its x at 400 is reported even while the HUD is hidden.
        var mover = Make("BestDistanceLabel", null, 400, 300).AddComponent<BestDistanceUIMover>();
        mover.curve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
        mover.move_delay_time = 1;

        GameObject pools = Make("ZombieTargets");
        pools.AddComponent<ZombiestargetLeft>();
        pools.AddComponent<ZombiestargetRight>();
        GameObject zombie = Prefab("Zombie");
        var brain = zombie.AddComponent<SmartZombieController>();
        brain.speed = 25;
        brain.moveSpeed = 0.7f;
        brain.ZombieAnim = zombie.AddComponent<Animator>();
        zombie.AddComponent<Rigidbody>();
        Body(zombie, 1, false);
        brain.bloodEffect = Prefab("Blood");
        brain.DeadZombie = Prefab("ZombieKillEffect");
        // The bar is a child of the prefab, so each copy gets its own bar. Serialized sets the
        // controller's private fields as a scene file would.
        GameObject bar = Make("HealthBar", zombie, 0, 2.5f);
        Serialized(brain, "health", bar);
        Serialized(brain, "healthimage", bar.AddComponent<Image>());
        var game = Make("GameController").AddComponent<GameController>();
        game.playerobject = car;
        game.zombiePrefab = zombie;
        // The order left, right, middle matches GameController's ZombieCreateStates. Being
        // children of the car, the points stay 40 to 45 ahead of it as it drives.
        game.spawnPoints = new[] { Make("SpawnLeft", car, -14, 0, 40).transform, Make("SpawnRight", car, 14, 0, 40).transform,
            Make("SpawnMiddle", car, 7, 0, 45).transform };
        // This gives 19 steps from z 150 to 2850, each placing a pair of wrecks 8 apart. A z that
        // divides by 300 puts the pair on the right (x 4.5), otherwise on the left. For example,
        // 150 and 158 are at -4.5, and 300 and 308 are at 4.5.
        for (int z = 150; z < 3000; z += 150)
        {
            Body(Make("WreckedCar", null, z % 300 == 0 ? 4.5f : -4.5f, 0, z, "Damagecars"), 1, true);
            Body(Make("WreckedCar", null, z % 300 == 0 ? 4.5f : -4.5f, 0, z + 8, "Damagecars"), 1, true);
        }

        var sound = Make("SoundController").AddComponent<SoundController>();
        AudioSource Source(string name) => Make(name, sound.gameObject).AddComponent<AudioSource>();
        sound.bgSound = Source("BgSound");
        sound.Booster = Source("Booster");
        sound.Booster.volume = 0;
        sound.clickSound = Source("Click");
        // playSoundFromName and ToggleMute work only on this array, so the background and booster
        // sources are outside them.
        sound.effects = new[] { sound.clickSound, Source("ZomieHit"), Source("ZomieRoar"), Source("ZomieRoar2") };
        // Tagged "Bullets". As a prefab it never moves itself; playerCarControl copies it per
        // shot.
        GameObject bullet = Prefab("Bullet", "Bullets");
        bullet.AddComponent<BulletController>().Speed = 5;
        Body(bullet, 0.5f, true);
        control.bullet = bullet;
        Make("alladsCallings").AddComponent<AdsCallings>();
    }
}
