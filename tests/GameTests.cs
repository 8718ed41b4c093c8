/*
 * Drives the game end to end through text commands handed to Host, then checks the rules those
 * behaviours rest on. The constructor gives each test a fresh start: console output goes into a
 * private log, stored preferences are cleared, time and car speed multipliers are set to 1, and
 * the host is started. Helpers read the live HUD, car and zombies, step frames until a condition
 * holds, and count exact log lines, so the ad and sound checks depend on the precise text the game
 * writes. Tests share static singletons, PlayerPrefs and the console, which is why parallel runs
 * are disabled for the assembly.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Xunit;
using Object = UnityEngine.Object;
using State = SmartZombieController.ZombieStates;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The jobs of the game, played through the start as a player would, then the rules they rest on.</summary>
public class GameTests
{
    /// <summary>
    /// Collects everything the game writes to the console during one test, so Logged can count
    /// lines such as "ads: applovin".
    /// </summary>
    readonly StringWriter log = new StringWriter();

    /// <summary>
    /// xUnit builds a new instance per test, so this reset runs before every test.
    /// </summary>
    public GameTests()
    {
        // Must come before Host.Start so that lines written during start-up are captured too.
        Console.SetOut(log);
        PlayerPrefs.DeleteAll();
        // Both are static and a nitro or pause test can leave them changed, so they are put back
        // to 1 here.
        Time.timeScale = playerCarControl.speedMultiplier = 1;
        Application.isPlaying = true;
        Host.Start();
    }

    /// <summary>
    /// Commands run strictly in order, and each one finishes before the next begins.
    /// </summary>
    static void Do(params string[] commands) { foreach (string c in commands) Host.Do(c); }
    static Ace_IngameUiControl Hud => Ace_IngameUiControl.Static;
    static Transform Car => playerCarControl.Static.transform;
    static SmartZombieController[] Zombies => Object.FindObjectsOfType<SmartZombieController>();
    /// <summary>
    /// Waits until at least one live zombie matches, then returns the first match; it fails the
    /// test if none appears in time.
    /// </summary>
    static SmartZombieController First(Func<SmartZombieController, bool> which) { Until(() => Zombies.Any(which)); return Zombies.First(which); }
    static float Gap(Component z) => Vector3.Distance(z.transform.position, Car.position);
    /// <summary>
    /// Steps at most 3600 frames, then asserts the condition, so a wait that never ends fails
    /// instead of hanging.
    /// </summary>
    static void Until(Func<bool> done) { for (int i = 0; i < 3600 && !done(); i++) Engine.Frame(); Assert.True(done()); }
    static bool Shows(string name) => GameObject.Find(name) != null;
    /// <summary>
    /// Counts whole lines equal to the text after trimming, which also strips a trailing carriage
    /// return; the count covers the whole log since construction.
    /// </summary>
    int Logged(string line) => log.ToString().Split('\n').Count(l => l.Trim() == line);

    [Fact]
    public void NitroChargesAreTheVehicleBasePlusItsUpgrades()
    {
        Do("pref Nitrous1 1", "pref Nitrous2 2", "pref Nitrous3 3");
        foreach (var (vehicle, charges) in new[] { (0, "3 3"), (1, "5 5"), (2, "7 7") })
        {
            Do($"pref VehicleIndex {vehicle}", "level 1");
            // Joining both labels with a space checks the button-mode and acceleration-mode
            // counters in a single assert, for example "5 5" for vehicle 1.
            Assert.Equal(charges, Hud.nitrousCount_ForButtonMode.text + " " + Hud.nitrousCount_ForAccelarationMode.text);
        }
    }

    [Fact]
    public void CountersShowDistanceKillsCashAndTheStoredBest()
    {
        PlayerPrefs.SetFloat("BestDistance", 42);
        // Ten seconds plus seven more; the "17 m" expectation means distance rises one metre per
        // second at normal speed.
        Do("level 10", "wait 17");
        Assert.True(Hud.inGameKillsCount > 0);
        Assert.Equal($"17 m {Hud.inGameKillsCount} {Hud.inGameCashCount} 42",
            $"{Hud.distanceCountText.text} {Hud.ZombiekillsText.text} {Hud.cashCountText.text} {Hud.bestDistancecount.text}");
    }

    [Fact]
    public void BackKeyPausesAndResumes()
    {
        Do("level 1", "wait 1", "key Escape");
        AudioSource effect = SoundController.Static.effects[1];
        // Pausing hides the HUD and background sound, mutes effect source 1, freezes time and logs
        // one applovin ad line.
        Assert.True(Shows("PauseMenu") && !Shows("HUD") && !Shows("BgSound") && effect.mute && Time.timeScale == 0 && Logged("ads: applovin") == 1);
        Do("key Escape");
        // The banner-hidden count of 2 is taken over the whole log, so it includes any such line
        // logged before the pause.
        Assert.True(!Shows("PauseMenu") && Shows("HUD") && Shows("BgSound") && !effect.mute && Time.timeScale == 1 && Logged("ads: banner hidden") == 2);
    }

    [Fact]
    public void NitroBoostsForFiveSecondsWhileChargesLast()
    {
        Do("level 1", "click N20");
        float start = Car.position.z;
        Do("wait 1");
        // A precision of 0 rounds both sides to whole units, so 15 units in one boosted second
        // passes within rounding.
        Assert.Equal(15, Car.position.z - start, 0);
        Assert.True(Shows("NitroEffect") && SoundController.Static.Booster.volume == 1 && Camera.main.fieldOfView > 80);
        // The first boost ends after five seconds in total; the later clicks use up the charges,
        // after which every nitro effect must be off and the counter must read 0.
        Do("wait 4", "click N20", "wait 5", "click N20");
        Assert.True(playerCarControl.speedMultiplier == 1 && !Shows("NitroEffect") && SoundController.Static.Booster.volume == 0 && Hud.nitrousCount_ForButtonMode.text == "0");
    }

    [Fact]
    public void KillingTwoZombiesCompletesLevelOne()
    {
        Do("level 1");
        Until(() => Shows("LevelComplete"));
        // The completion screen appears at once, but its ad is not logged yet.
        Assert.True(Hud.inGameKillsCount == 2 && PlayerPrefs.GetInt("levels") == 1 && PlayerPrefs.GetInt("Completedscore") == 1 && Logged("ads: applovin") == 0);
        Do("wait 0.1");
        // The ad line follows a short delay after completion.
        Assert.Equal(1, Logged("ads: applovin"));
    }

    [Fact]
    public void AttackersDrainHealthUntilTheGameEnds()
    {
        Do("level 10", "wait 15");
        Assert.InRange(playerCarControl.Static.health, 0.1f, 0.9f);
        // The health bar's fill mirrors the car's health value exactly.
        Assert.Equal(playerCarControl.Static.health, Hud.playerhealthimage.fillAmount);
        Until(() => GameController.Static.isgameOver);
        // At game over the HUD, background sound and nitro state are cleared, but the end menu is
        // still held back.
        Assert.True(!Shows("HUD") && !Shows("GameEndMenu") && !SoundController.Static.bgSound.enabled && !Hud.isN2o);
        Do("wait 0.6");
        // About 0.6 seconds later the end menu shows and the StartAppAds line is logged exactly
        // once.
        Assert.True(Shows("GameEndMenu") && Logged("ads: StartAppAds") == 1);
        float best = Hud.inGameDistance;
        Do("level 10");
        // The distance reached in the lost run becomes the stored best that the next run shows.
        Assert.Equal($"{best}", Hud.bestDistancecount.text);
    }

    [Fact]
    public void BackKeyAfterGameOverLoadsTheMenu()
    {
        Do("level 10");
        Hud.GameEnd();
        Do("key Escape");
        Assert.Equal("MainMenu", Application.loadedLevelName);
    }

    [Fact]
    public void FireButtonsShootFromTheirCornerAndFlashIt()
    {
        Do("level 1");
        // Corners 0 and 1 are the left fire positions and 2 and 3 the right; the last button name
        // keeps its quotes and trailing space as written.
        foreach (var (button, at, flash) in new[] { ("Topleft", 0, "FrontLeft"), ("BottomLeft", 1, "BackLeft"), ("TopRight", 2, "FrontRight"), ("\"BottomRight \"", 3, "BackRight") })
        {
            Do("click " + button);
            BulletController bullet = Object.FindObjectsOfType<BulletController>().Last();
            Assert.Equal(at < 2 ? "left" : "right", $"{bullet.PresentMoveSide}");
            // A new bullet spawns up to 0.5 units behind its fire position along z.
            Assert.InRange(playerCarControl.Static.firePositions[at].position.z - bullet.transform.position.z, 0, 0.5f);
            Assert.True(Shows("Flash" + flash));
        }
    }

    [Fact]
    public void PlayAgainHomeAndFbLike()
    {
        Do("level 1", "wait 2");
        Ace_IngameUiControl played = Hud;
        Do("click PlayAgain", "wait 0.1");
        // Play again reloads the Game scene with a new HUD instance whose distance starts at zero.
        Assert.True(Hud != played && Hud.inGameDistance == 0 && Application.loadedLevelName == "Game");
        Do("click FbLike");
        Assert.Equal(2, Logged("sound: Click"));
        Do("click Pause", "click Home");
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Do("level 1", "wait 1");
        Assert.Equal("1 m", Hud.distanceCountText.text);
    }

    [Fact]
    public void MenuBackKeyStepsBackThenQuits()
    {
        Do("click Play", "click Garage", "key Escape");
        Assert.True(Shows("LevelSelection") && !Shows("Garage") && !Shows("CarSelectionView"));
        Do("click Back");
        // Back from level selection returns to the main menu, where the back button is hidden and
        // the application keeps running.
        Assert.True(Shows("MainMenu") && !Shows("BackButton") && Application.isPlaying);
        Do("key Escape");
        // Escape on the main menu quits, which clears Application.isPlaying.
        Assert.False(Application.isPlaying);
    }

    [Fact]
    public void BestDistanceLabelSlidesInThenOut()
    {
        Do("level 1");
        Transform label = GameObject.Find("BestDistanceLabel").transform;
        // Traced positions: x is 200 at start, 400 at 2.5 seconds, 1200 at 6.5 seconds, and the
        // label is destroyed by 10.5 seconds.
        Assert.Equal(200, label.position.x);
        Do("wait 2.5");
        Assert.Equal(400, label.position.x, 0);
        Do("wait 4");
        Assert.Equal(1200, label.position.x, 0);
        Do("wait 4");
        Assert.Null(GameObject.Find("BestDistanceLabel"));
    }

    [Fact]
    public void FieldOfViewEasesToItsTargetAndResets()
    {
        Do("level 1");
        CameraFieldOfViewChange.Static.SmoothChangeFov(90);
        Do("wait 0.5");
        // Half a second in, the view is strictly between the starting 60 and the target 90, so the
        // change eases in rather than jumping.
        Assert.InRange(Camera.main.fieldOfView, 61, 89);
        Do("wait 4");
        Assert.Equal(90, Camera.main.fieldOfView, 0);
        CameraFieldOfViewChange.Static.Reset();
        Do("wait 5");
        Assert.Equal(60, Camera.main.fieldOfView, 0);
    }

    [Fact]
    public void CameraShakesWhileShakeLastsThenRests()
    {
        Do("level 1", "wait 0.5");
        Vector3 rest = new Vector3(0, 5, -10);
        // While shake is above zero the camera is offset from its rest point (0, 5, -10) by more
        // than 0 and at most 0.7.
        Assert.True(Vector3.Distance(Camera.main.transform.localPosition, rest) is > 0 and <= 0.7f && CameraShake.Static.shake > 0);
        Do("wait 1");
        Assert.Equal(rest, Camera.main.transform.localPosition);
    }

    [Fact]
    public void AntialiasingIsOffAfterStart()
    {
        Do("level 1");
        Assert.False(Camera.main.GetComponent<Antialiasing>().enabled);
    }

    [Fact]
    public void BulletFliesAtTenTimesItsSpeed()
    {
        Do("level 1", "click Topleft");
        Transform bullet = Object.FindObjectsOfType<BulletController>()[0].transform;
        float x = bullet.position.x;
        Do("wait 1");
        // The top-left bullet travels 50 units toward negative x in one second.
        Assert.Equal(-50, bullet.position.x - x, 0);
    }

    [Fact]
    public void ZombieClaimsAFreeSeatOfItsSide()
    {
        Do("level 10");
        // Level 10 starts with two free seats on each side; a left zombie takes one, which removes
        // it from the left list.
        Assert.Equal((2, 2), (ZombiestargetLeft.Avalabletargets.Count, ZombiestargetRight.Avalabletargets.Count));
        SmartZombieController z = First(z => z.isLeft);
        Assert.True(z.zombiepositionLeft.tag == "ZombiePositionLeft" && ZombiestargetLeft.Avalabletargets.Count == 1 && !ZombiestargetLeft.Avalabletargets.Contains(z.zombiepositionLeft));
    }

    [Fact]
    public void ZombiesFaceTheRoadWalkRunAndJump()
    {
        Do("level 10");
        SmartZombieController z = First(z => z.isLeft);
        // A left zombie faces positive x, toward the road.
        Assert.Equal(1, z.transform.TransformDirection(Vector3.forward).x, 3);
        Until(() => z.PresentState == State.run);
        // Running begins when the zombie is 19 to 20 units from the car.
        Assert.InRange(Gap(z), 19, 20);
        Until(() => z.PresentState == State.jumpToCar);
        // The jump starts within 12 units, while the zombie is still on the car's left.
        Assert.True(Gap(z) < 12 && z.transform.position.x < Car.position.x);
        Until(() => z.PresentState == State.Attack);
        SmartZombieController middle = First(m => m.PlayerTransform != null && !m.isLeft && !m.isRight);
        Do("wait 3");
        // A chasing zombie that is neither left nor right stays unseated, and two seats stay free
        // across both sides.
        Assert.True(!middle.isLeft && !middle.isRight && ZombiestargetLeft.Avalabletargets.Count + ZombiestargetRight.Avalabletargets.Count == 2);
    }

    [Fact]
    public void LatchedZombieRidesAlongAndDrainsHealth()
    {
        Do("level 10");
        SmartZombieController z = First(z => z.PresentState == State.Attack);
        // A latched zombie is parented to the car, shows its health bar image and logs one hit
        // sound.
        Assert.True(z.transform.parent == Car && z.GetComponentInChildren<Image>().gameObject.activeSelf && Logged("sound: ZomieHit") == 1);
        float health = playerCarControl.Static.health, ahead = z.transform.position.z - Car.position.z;
        Do("wait 1");
        // Health falls by 0.0005 each frame; 60 frames in one second cost 0.03.
        Assert.Equal(health - 60 * 0.0005f, playerCarControl.Static.health, 4);
        // Because the zombie is parented to the car, its z offset from the car stays the same
        // while both move.
        Assert.Equal(ahead, z.transform.position.z - Car.position.z, 3);
    }

    [Fact]
    public void WrecksScrapeZombiesOffAndTheFrontRunsThemOver()
    {
        Do("level 10");
        SmartZombieController latched = First(z => z.PresentState == State.Attack);
        Until(() => latched.PresentState == State.dead);
        GameObject.Find("WreckedCar").transform.position = latched.transform.position;
        Engine.Frame();
        // The wreck's scrape counts a kill worth 15 cash and detaches the dead zombie from the
        // car.
        Assert.True(Hud.inGameKillsCount == 1 && Hud.inGameCashCount == 15 && latched.transform.parent == null);
        Until(() => Hud.inGameKillsCount == 2);
        // The next kill, under the car's front, adds 5 cash (20 in total) and spawns a kill
        // effect.
        Assert.True(Hud.inGameCashCount == 20 && GameObject.Find("ZombieKillEffect(Clone)") != null);
        Do("wait 2.5");
        Assert.DoesNotContain(latched, Zombies);
    }

    [Fact]
    public void NitroKillsAtARightSeatCount()
    {
        Do("level 10");
        SmartZombieController z = First(z => z.isRight);
        Until(() => z.PresentState == State.jumpToCar);
        Do("click N20");
        Until(() => z.PresentState == State.dead);
        // A nitro kill during a right-seat jump counts one kill and pays 15.
        Assert.Equal((1, 15), (Hud.inGameKillsCount, Hud.inGameCashCount));
    }

    [Fact]
    public void ZombieOutOfViewIsDestroyedAndFreesItsSeat()
    {
        Do("level 10");
        First(z => z.isLeft);
        Car.position += new Vector3(0, 0, 200);
        Do("wait 0.1");
        // Moving the car 200 units ahead puts the zombies out of view; they are destroyed, both
        // left seats are freed and the zombies-left counter reaches 0.
        Assert.True(Zombies.Length == 0 && ZombiestargetLeft.Avalabletargets.Count == 2 && GameController.Static.numberofzombiesleft == 0);
    }

    // The rules that the jobs rest on.

    [Fact]
    public void LevelNIsWonAtNPlusOneKillsAndProgressOnlyMovesForward()
    {
        PlayerPrefs.SetInt("levels", 5);
        Do("level 3");
        Hud.inGameKillsCount = 3;
        Do("wait 0.1");
        // Level 3 needs 4 kills, so 3 is not enough.
        Assert.False(Shows("LevelComplete"));
        Hud.inGameKillsCount = 4;
        Do("wait 0.1");
        Assert.True(Shows("LevelComplete"));
        // The stored level stays at 5; completing a lower level never lowers it.
        Assert.Equal(5, PlayerPrefs.GetInt("levels"));
        Do("level 7");
        Hud.inGameKillsCount = 9;
        Do("wait 0.1");
        // Level 7 needs 8 kills, and 9 also completes it.
        Assert.Equal(7, PlayerPrefs.GetInt("Completedscore"));
    }

    [Fact]
    public void GameEndsOnceAndNeverAfterACompletedLevel()
    {
        Do("level 10");
        Hud.GameEnd();
        Hud.GameEnd();
        Do("wait 1");
        // Calling GameEnd twice still logs the end-screen ad only once.
        Assert.Equal(1, Logged("ads: StartAppAds"));
        Do("level 10", "click TestEndScreen");
        Assert.True(Shows("GameEndMenu"));
        Do("level 1");
        Hud.missionComplete();
        Hud.GameEnd();
        Do("click TestEndScreen", "wait 1");
        // Once a level is complete, neither GameEnd nor the test button starts a game over.
        Assert.False(Shows("GameEndMenu") || GameController.Static.isgameOver);
    }

    [Fact]
    public void BulletsTakeTheGunsShareOfTheZombiesHealth()
    {
        foreach (var (gun, hits) in new[] { (0, 4), (1, 2), (2, 1) })
        {
            // Gun indices 0, 1 and 2 take 4, 2 and 1 hits to empty the bar; waiting 4.1 seconds
            // lets the first zombie appear.
            Do($"pref gunindex {gun}", "level 10", "wait 4.1");
            SmartZombieController z = Zombies[0];
            var bar = z.GetComponentInChildren<Image>();
            for (int hit = 1; hit <= hits; hit++)
            {
                Assert.NotEqual(State.dead, z.PresentState);
                Object.Instantiate(playerCarControl.Static.bullet, z.transform.position, Quaternion.identity);
                Engine.Frame();
                // Each bullet cuts the bar by 1/hits, for example 0.75, 0.5, 0.25 and 0 for gun 0.
                Assert.Equal(1 - (float)hit / hits, bar.fillAmount, 3);
            }
            Object.Instantiate(playerCarControl.Static.bullet, z.transform.position, Quaternion.identity);
            Engine.Frame();
            // The zombie dies only on the bullet after its bar reaches 0, and a bullet kill pays 5
            // cash.
            Assert.True(z.PresentState == State.dead && Hud.inGameKillsCount == 1 && Hud.inGameCashCount == 5);
        }
    }
}
