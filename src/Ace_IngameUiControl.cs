/*
 * Runs the in-game HUD and menus for one run. Each frame until game over it refreshes the
 * distance, kill, cash and nitro labels. It handles Escape, and through OnButtonClick it handles
 * pause and resume, nitro boosts, the fire buttons and scene changes. Zombie scripts raise the
 * public kill and cash counters, and Update compares kills with the current level's target to call
 * missionComplete once. A win sets completechecked, which blocks the game-over path in GameEnd,
 * while doOnce stops GameEnd from running twice.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
public class Ace_IngameUiControl : MonoBehaviour
{
    public GameObject ResumeMenuParent;
    public GameObject GameEndMenuParent;
    public GameObject HudMenu;
    /// <summary>
    /// Zombie scripts add one per kill; Update compares it with the current level's target.
    /// </summary>
    public int inGameKillsCount = 0;
    /// <summary>
    /// Zombie kills add 15 on nitro or car-damage kills and 5 on bullet or car-trigger kills.
    /// </summary>
    public int inGameCashCount = 0;
    public int ingamebestDistance = 0;
     public int inGameDistance = 0;
    /// <summary>
    /// Set by a level win, this stops GameEnd and the TestEndScreen button from opening the
    /// game-over menu.
    /// </summary>
    public bool completechecked=false;
    public Text cashCountText;
    public Text ZombiekillsText;
    public Text distanceCountText;
    public Text bestDistancecount;
    /// <summary>
    /// Set in Start; zombie scripts read it for the counters and the nitro state.
    /// </summary>
    public static Ace_IngameUiControl Static;
    public int inGameNitrousCount=2;
    void OnEnable()
    {
        HudMenu.SetActive(false);}

    void Start()
    {	completechecked=false;
onetimecall=true;
		Static=this;
        // Base charges rise with the vehicle index (2, 3 or 4) plus the stored purchased count.
        // For example, index 1 with Nitrous2 = 2 gives 5. Any other index keeps the field's
        // current value.
        if (PlayerPrefs.GetInt("VehicleIndex", 0) == 0)
        {
            inGameNitrousCount = 2 + PlayerPrefs.GetInt("Nitrous1");
        }
        else if (PlayerPrefs.GetInt("VehicleIndex", 0) == 1)
        {
            inGameNitrousCount = 3 + PlayerPrefs.GetInt("Nitrous2");
        }
        else if (PlayerPrefs.GetInt("VehicleIndex", 0) == 2)
        {
            inGameNitrousCount = 4 + PlayerPrefs.GetInt("Nitrous3");
        }
        // Runs at start, when inGameDistance is still zero, so it only displays the stored best;
        // GameEnd saves a beaten best.
        BestDistance();
        AdsManager.Instance.HideBanner();
    }
    void Update()
    {
        // Labels refresh only while the run is active, so they stay at their final values after
        // game over.
        if (!GameController.Static.isgameOver)
        {
            Distance_IngameCount();
            Kills_IngameCount();
            Cash_IngameCount();
            NitrousCount();
            
        }
        // After game over, Escape loads scene index 1. Otherwise it switches between paused and
        // running, depending on which menu is visible.
        if (Input.GetKeyUp(KeyCode.Escape))
        {

            if (GameController.Static.isgameOver)
            {
                Application.LoadLevelAsync(1);
            }
            else if (ResumeMenuParent.activeSelf)
            {
                OnButtonClick("Resume");
            }
            else if (HudMenu.activeSelf)
            {
                OnButtonClick("Pause");
            }
        }

		// Level N is won once the kills reach N+1, even when a frame jumps past the target.
		if(inGameKillsCount>=2&& levelselectionz.Level==1 && onetimecall)
		{
			print("zombies 22222222222222222222222222222 "+inGameKillsCount);
			// The flag is cleared first so the win fires once per scene, even though later frames
			// still meet the kill target.
			onetimecall=false;
		missionComplete();}

		if(inGameKillsCount>=3&& levelselectionz.Level==2 && onetimecall)
		{
			onetimecall=false;
			missionComplete();}
		if(inGameKillsCount>=4&& levelselectionz.Level==3 && onetimecall)
		{
			onetimecall=false;
			missionComplete();}
		if(inGameKillsCount>=5&& levelselectionz.Level==4 && onetimecall)
		{
			onetimecall=false;
			missionComplete();}
		if(inGameKillsCount>=6&& levelselectionz.Level==5 && onetimecall)
		{
			onetimecall=false;
			missionComplete();}
		if(inGameKillsCount>=7&& levelselectionz.Level==6 && onetimecall)
		{
			onetimecall=false;
			missionComplete();}
		if(inGameKillsCount>=8&& levelselectionz.Level==7 && onetimecall)
		{
			onetimecall=false;
			missionComplete();}
		if(inGameKillsCount>=9&& levelselectionz.Level==8 && onetimecall)
		{
			onetimecall=false;
			missionComplete();}
		if(inGameKillsCount>=10&& levelselectionz.Level==9 && onetimecall)
		{
			onetimecall=false;
			missionComplete();}
		if(inGameKillsCount>=11&& levelselectionz.Level==10 && onetimecall)
		{
			onetimecall=false;
			missionComplete();}
		if(inGameKillsCount>=12&& levelselectionz.Level==11 && onetimecall)
		{
			onetimecall=false;
			missionComplete();}
		if(inGameKillsCount>=13&& levelselectionz.Level==12 && onetimecall)
		{
			onetimecall=false;
			missionComplete();}
		if(inGameKillsCount>=14&& levelselectionz.Level==13 && onetimecall)
		{
			onetimecall=false;
			missionComplete();}
		if(inGameKillsCount>=15&& levelselectionz.Level==14 && onetimecall)
		{
			onetimecall=false;
			missionComplete();}
		if(inGameKillsCount>=16&& levelselectionz.Level==15 && onetimecall)
		{
			onetimecall=false;
			missionComplete();}
		if(inGameKillsCount>=17&& levelselectionz.Level==16 && onetimecall)
		{
			onetimecall=false;
			missionComplete();}
		if(inGameKillsCount>=18&& levelselectionz.Level==17 && onetimecall)
		{
			onetimecall=false;
			missionComplete();}
		if(inGameKillsCount>=19&& levelselectionz.Level==18 && onetimecall)
		{
			onetimecall=false;
			missionComplete();}
		if(inGameKillsCount>=20&& levelselectionz.Level==19 && onetimecall)
		{
			onetimecall=false;
			missionComplete();}
		if(inGameKillsCount>=21&& levelselectionz.Level==20 && onetimecall)
		{
			onetimecall=false;
			missionComplete();}
	
	}

	
	public bool onetimecall=true;
	public void missionComplete()
	{
				// Keeps the highest level reached. With 4 stored, winning level 3 changes nothing,
				// while winning level 5 stores 5 under both keys.
				if(levelselectionz.Level>=PlayerPrefs.GetInt("levels"))
		{PlayerPrefs.SetInt("levels",levelselectionz.Level);
				PlayerPrefs.SetInt("Completedscore",PlayerPrefs.GetInt("levels"));
		}
	completechecked=true;
	completelvl.SetActive(true);
	StartCoroutine("lateApplovin");
	}
	public GameObject completelvl;
	IEnumerator lateApplovin ()
	{
		// Six zero-second waits push the broadcast a few frames past the completion panel's
		// activation.
		for (int a = 0; a <= 5; ++a) {
yield return new WaitForSeconds (0);
		}
		GameObject.Find ("alladsCallings").BroadcastMessage ("applovin", SendMessageOptions.RequireReceiver);
	}

    public void DecreasePlayerHealth()
    {
        // Each zombie in its Attack state calls this every frame, so the drain grows with frame
        // rate and the number of zombies. One zombie at 60 frames per second removes 0.03 per
        // second.
        playerCarControl.Static.health -= 0.0005f;
        playerhealthimage.fillAmount = playerCarControl.Static.health;
    }

    public void OnButtonClick(string ButtonName)
    {
        // ButtonName must match a case label exactly, including spaces and letter case; a name
        // that matches nothing does nothing.
        switch (ButtonName)
        {
            case "Pause":
                print("Pressed");
                HudMenu.SetActive(false);
                ResumeMenuParent.SetActive(true);
                GameObject.Find("alladsCallings").BroadcastMessage("applovin", SendMessageOptions.RequireReceiver);
                SoundController.Static.bgSound.gameObject.SetActive(false);
                SoundController.Static.PlayClickSound();
                // Pause and Resume each toggle mute once, so they must run in pairs. The Escape
                // path calls Resume only while the resume menu is visible.
                SoundController.Static.ToggleMute();
                // A zero time scale stops deltaTime-based movement, the distance counter and
                // pending Invoke timers until Resume.
                Time.timeScale = 0;
                break;

            case "Resume":

                Time.timeScale = 1;

                ResumeMenuParent.SetActive(false);
                HudMenu.SetActive(true);
                SoundController.Static.ToggleMute();
                SoundController.Static.bgSound.gameObject.SetActive(true);
                SoundController.Static.PlayClickSound();
                AdsManager.Instance.HideBanner();
                break;

            case "N20":
                if (!isN2o)
                {
                    // With no charges left, bootupN2OSpeed returns without boosting, and the
                    // scheduled DisableN2oSpeed only reapplies the normal values.
                    bootupN2OSpeed();
                    // Only the press that starts a boost schedules its end, five seconds later.
                    Invoke("DisableN2oSpeed", 5.0f);
                }
                break;

            case "PlayAgain":
                SoundController.Static.PlayClickSound();
                Application.LoadLevel(Application.loadedLevelName);

                break;
            case "Home":
                // Time scale carries over between scenes, so it is restored before leaving a
                // paused game.
                Time.timeScale = 1;
                ResumeMenuParent.SetActive(false);
                SoundController.Static.PlayClickSound();
                Application.LoadLevelAsync("MainMenu");
                break;
            case "Topleft":
                // Each corner button pairs a bullet spawn with its muzzle flash. Spawn 1 is top
                // left, 3 top right, 2 bottom left and 4 bottom right.
                playerCarControl.Static.Bulletegenerateinposition1();
                carMuzzleFlash.Static.flashPositionfrontLeft();
                break;
            case "TopRight":
                playerCarControl.Static.Bulletegenerateinposition3();
                carMuzzleFlash.Static.flashPositionFrontRight();
                break;
            case "BottomLeft":
                playerCarControl.Static.Bulletegenerateinposition2();
                carMuzzleFlash.Static.flashPositionbackLeft();
                break;
            case "BottomRight ":
                playerCarControl.Static.Bulletegenerateinposition4();
                carMuzzleFlash.Static.flashPositionbackRight();
                break;

            case "FbLike":
                SoundController.Static.PlayClickSound();
                break;
			case "TestEndScreen":

                // Opens the game-over menu at once, without GameEnd's state changes, unless the
                // level was already won.
                if(!completechecked)
 lateActiveGameEndMenu();
                break;
        }
    }

    void bootupN2OSpeed()
    {

        if (inGameNitrousCount == 0)
        {
            return;
        }

        // Spending a charge sets the static speed multiplier and updates the label on the next
        // frame, for example from 2 to 1.
        playerCarControl.speedMultiplier = 1.5f;
        isN2o = true;
        inGameNitrousCount--;
        SoundController.Static.Booster.volume = 1;
        playerCarControl.Static.NitroAnimTrigger();
        carParticleController.Static.SwithchNitrousEffect(true);
        CameraFieldOfViewChange.Static.SmoothChangeFov(90);
    }

    void DisableN2oSpeed()
    {
        playerCarControl.speedMultiplier = 1;
        isN2o = false;
        SoundController.Static.Booster.volume = 0;
        carParticleController.Static.SwithchNitrousEffect(false);
        CameraFieldOfViewChange.Static.Reset();
    }

    bool doOnce = false;
    public void GameEnd()
    {
        if (!doOnce && !completechecked)
        {	doOnce=true;
            // Clears any active boost at game over.
            DisableN2oSpeed();
            BestDistance();

            // This stops the HUD refreshes in Update and makes Escape load scene index 1.
            GameController.Static.isgameOver = true;
            HudMenu.SetActive(false);
            SoundController.Static.bgSound.enabled = false;
            // Invoke uses scaled time, so the menu appears half a second later.
            Invoke("lateActiveGameEndMenu", 0.5f);

        }

    }

    public void lateActiveGameEndMenu()
    {
        GameEndMenuParent.SetActive(true);
        // RequireReceiver makes Unity log an error when nothing under alladsCallings handles the
        // message.
        GameObject.Find("alladsCallings").BroadcastMessage("StartAppAds", SendMessageOptions.RequireReceiver);
	}
  

    void Multiplier_IngameCount()
    {

    }
    void NitrousCount()
    {
        nitrousCount_ForButtonMode.text = inGameNitrousCount.ToString();
        nitrousCount_ForAccelarationMode.text = inGameNitrousCount.ToString();
    }

    void Kills_IngameCount()
    {
        ZombiekillsText.text = inGameKillsCount.ToString();
    }

    float distanceCount;
    void Distance_IngameCount()
    {
        if (GameController.Static.isGameStarted)
        {
            // Adds up scaled seconds since the game started, so the shown distance is elapsed
            // time: 12.6 s shows 13 m. Mathf.RoundToInt rounds halves to even, so 2.5 s shows 2 m.
            inGameDistance = Mathf.RoundToInt(distanceCount += Time.deltaTime);
            distanceCountText.text = inGameDistance+" m";
        }

    }
    void Cash_IngameCount()
    {
        cashCountText.text = inGameCashCount.ToString();
    }

    void BestDistance()
    {
        // The best is stored as a float and compared with the whole-number run distance. With 40
        // stored and a 55 m run, 55 is saved; the label then shows the stored value.
        if (PlayerPrefs.GetFloat("BestDistance", 0.0f) < inGameDistance)
        {
            ingamebestDistance = inGameDistance;
            PlayerPrefs.SetFloat("BestDistance", inGameDistance);
        }
        bestDistancecount.text = PlayerPrefs.GetFloat("BestDistance", 0.0f).ToString();
    }


	/// <summary>
	/// Read by zombies on slot contact: while it is true, reaching the car kills the zombie instead
	/// of attaching it.
	/// </summary>
	public bool isN2o = false;
	public Text nitrousCount_ForButtonMode;
	public Text nitrousCount_ForAccelarationMode;
	public Image playerhealthimage;
}
