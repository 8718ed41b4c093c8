/*
 * Drives one zombie through a state machine: walk, run, jumpToCar, then Attack or dead. At spawn
 * it takes its side from GameController.presentstate and reserves a random free car slot from the
 * static ZombiestargetLeft or ZombiestargetRight list. OnDisable returns that slot, so destroying
 * the zombie frees it. Trigger contacts apply damage from bullets, damaging cars and the car
 * trigger. Kills raise Ace_IngameUiControl's kill and cash counters, and Attack drains player
 * health every frame.
 */
using UnityEngine;
using UnityEngine.UI;
public class SmartZombieController : MonoBehaviour {
public float speed;
public float moveSpeed;
public GameObject zombiepositionLeft;
public GameObject zombiepositionRight;
Transform thistrans;
Rigidbody rigidbody;
public Animator ZombieAnim;
Collider collider;
public bool isRight;
public bool isLeft;
public bool middle;
int zombiehealth;
public enum ZombieStates
{
	walk,
	jumpToCar,
	Attack,
	dead,
	none,
    run
}
public Transform PlayerTransform;
public GameObject bloodEffect;
[SerializeField] GameObject health;   
[SerializeField] Image healthimage;
public ZombieStates PresentState= ZombieStates.walk;
public GameObject DeadZombie;
float distance;
// Use this for initialization
void Start () {
	thistrans = transform;
	rigidbody=GetComponent<Rigidbody>();
	collider=GetComponent<Collider>();
	PlayerTransform = GameController.Static.playerobject.transform;

	if(GameController.Static.presentstate==GameController.ZombieCreateStates.left)
	{
		thistrans.Rotate(0, 90, 0);
		isLeft=true;
		// With a zero side count, Start returns here, before reserving a slot and before the
		// gun-based health assignment below.
		if(GameController.Static.numberofzombiesleft==0)
		{
			return;
		}
		if(isLeft)
		{
			// The list must hold at least one target. Integer Random.Range excludes its maximum,
			// so the index is 0 to Count-1.
			int randomNum=Random.Range(0,ZombiestargetLeft.Avalabletargets.Count);
			zombiepositionLeft=ZombiestargetLeft.Avalabletargets[randomNum];
			// Removing the slot keeps a second zombie from picking the same attach point until
			// OnDisable adds it back.
			ZombiestargetLeft.Avalabletargets.RemoveAt(randomNum);

		}
	}
else if (GameController.Static.presentstate==GameController.ZombieCreateStates.right)
	{
		thistrans.Rotate(0, -90, 0);
		isRight=true;
		if(GameController.Static.numberofzombiesright==0)
		{
			return;
		}
		if(isRight)
		{
			int randomNum=Random.Range(0,ZombiestargetRight.Avalabletargets.Count);
			zombiepositionRight=ZombiestargetRight.Avalabletargets[randomNum];
			ZombiestargetRight.Avalabletargets.RemoveAt(randomNum);

		}

	}
	else if(GameController.Static.presentstate==GameController.ZombieCreateStates.middle)
	{
		// A middle zombie sets neither side flag, so it reserves no slot and OnDisable returns
		// nothing.
		thistrans.Rotate(0, -90, 0);
		rigidbody.isKinematic=true;
		collider.isTrigger=true;
	}
	if(PlayerPrefs.GetInt("gunindex",0)==0)
	{
		// Hits to kill by gun: 4, 2 or 1, matching the bar fill removed per bullet below (0.25,
		// 0.5 or 1).
		zombiehealth=4;
	}
	else if(PlayerPrefs.GetInt("gunindex",0)==1)
	{
		zombiehealth=2;
	}
	else if(PlayerPrefs.GetInt("gunindex",0)==2)
	{
		zombiehealth=1;
	}
}

void OnDisable()
{
	if(isLeft)
	{ZombiestargetLeft.Avalabletargets.Add(zombiepositionLeft);
	GameController.Static.numberofzombiesleft--;
	// A left zombie also clears the car's leftslots flag when it goes away.
	playerCarControl.Static.leftslots=0;
	}
 else if(isRight)
	{ZombiestargetRight.Avalabletargets.Add(zombiepositionRight);
	GameController.Static.numberofzombiesright--;
	}
}

	void Update () {

	switch(PresentState)
	{
		case ZombieStates.walk:
		ZombieAnim.SetBool("Walk",true);
		transform.Translate(Vector3.forward* moveSpeed*Time.deltaTime);
		distance=Vector3.Distance(thistrans.position,PlayerTransform.position);
		health.SetActive(false);
		// Within 20 units of the player the zombie switches to running, which moves five times
		// faster.
		if(distance<20)
		{PresentState=ZombieStates.run;
		}

		break;
		case ZombieStates.run:
		ZombieAnim.SetBool("Run",true);
		ZombieAnim.SetBool("Walk",false);
		transform.Translate(Vector3.forward* moveSpeed*5*Time.deltaTime);
		distance=Vector3.Distance(thistrans.position,PlayerTransform.position);
		if(distance<12)
		{
				RaycastHit hit;
				Vector3 forward = transform.TransformDirection(Vector3.forward);

				// The forward ray must hit a Player-tagged collider within 100 units before the
				// zombie jumps.
				if (Physics.Raycast(transform.position, forward, out hit, 100))
				{


					Debug.DrawRay(transform.position, forward);
					if(hit.collider.tag.Contains("Player"))
					{
						if(isLeft)
						{
							// A side zombie that has already passed the player's x position stays
							// running; return leaves Update for this frame.
							if(thistrans.position.x>PlayerTransform.position.x)
							{return;}
						}

						if(isRight)
						{
							if(thistrans.position.x<PlayerTransform.position.x)
							{return;}
						}
						
						PresentState=ZombieStates.jumpToCar;
						ZombieAnim.SetBool("Run",true);
						ZombieAnim.SetBool("Walk",false);

					}
				}
		}
		health.SetActive(false);
		break;
		case ZombieStates.jumpToCar:
		ZombieAnim.SetBool("Run",false);
		ZombieAnim.SetBool("Walk",false);
		collider.isTrigger=true;
	
		if(isRight)
		{
			// Moves toward the reserved slot. Arrival is detected by OnTriggerEnter on the slot's
			// tag, not here.
			thistrans.position = Vector3.MoveTowards(thistrans.position, zombiepositionRight.transform.position, Time.deltaTime * speed);
		}
		else if(isLeft)
		{
			thistrans.position = Vector3.MoveTowards(thistrans.position, zombiepositionLeft.transform.position, Time.deltaTime * speed);
		}
		health.SetActive(false);
		break;
	case ZombieStates.Attack:
		rigidbody.isKinematic=true; 
		speed=0;
		ZombieAnim.SetBool("Attack",true);
		ZombieAnim.SetBool("Walk",false);
		// Runs every frame while attached: it parents the zombie to the car, flags the occupied
		// side and drains player health.
		thistrans.parent = playerCarControl.Static.parent.transform;
		if(isLeft&&thistrans.parent==playerCarControl.Static.parent.transform)
		{
			playerCarControl.Static.leftslots=1;
		}else if(isRight&&thistrans.parent==playerCarControl.Static.parent.transform)
		{
			playerCarControl.Static.rightslots=1;
		}
		collider.isTrigger=true;
		health.SetActive(true);
		Ace_IngameUiControl.Static.DecreasePlayerHealth();
		break;
		case ZombieStates.dead:
		ZombieAnim.SetBool("death",true);
		break;
	}

	}
	void OnBecameInvisible() {
		// Unity calls this when no camera renders the zombie any longer; destroying it also runs
		// OnDisable, which frees the slot.
		Destroy(gameObject);
	}
	bool isOnce;
int danagecarhit=2;
	void OnTriggerEnter(Collider Hit)
	{
		//for debuging
		if(Hit.tag==null)
			print("no tag obj is "+Hit.name);
		
	// Only a slot on the zombie's own side counts, and isOnce latches so later slot contacts are
	// ignored.
	if(Hit.tag=="ZombiePositionLeft" && PresentState!=ZombieStates.dead && !isOnce && isLeft)
		{

				if(Ace_IngameUiControl.Static.isN2o)
				{
					PresentState=ZombieStates.dead;
					// The 2.5 second delay leaves time for the death animation set by the dead
					// state.
					Destroy(gameObject,2.5f);
					Ace_IngameUiControl.Static.inGameKillsCount++;
					Ace_IngameUiControl.Static.inGameCashCount+=15;

				}
				else if(!Ace_IngameUiControl.Static.isN2o)
				{ 
					rigidbody.isKinematic=true; 
					isOnce=true;
					PresentState=ZombieStates.Attack;
					// Snaps to the slot's exact position before attacking.
					thistrans.position = Hit.transform.position;
					SoundController.Static.playSoundFromName("ZomieHit");
				}

		}
	else if(Hit.tag=="ZombiePositionRight" && PresentState!=ZombieStates.dead && !isOnce && isRight)
		{
			if(Ace_IngameUiControl.Static.isN2o)
				{
					PresentState=ZombieStates.dead;
					Destroy(gameObject,2.5f);
					Ace_IngameUiControl.Static.inGameKillsCount++;
					Ace_IngameUiControl.Static.inGameCashCount+=15;
				}
				else if(!Ace_IngameUiControl.Static.isN2o)
				{
					rigidbody.isKinematic=true; 
					isOnce=true;
					PresentState=ZombieStates.Attack;
					thistrans.position = Hit.transform.position;
					SoundController.Static.playSoundFromName("ZomieHit");
				}


		}
	if(Hit.tag.Contains("Damagecars") && PresentState!=ZombieStates.dead)
		{
			SoundController.Static.playSoundFromName("ZomieHit");
			SoundController.Static.playSoundFromName("ZomieRoar");
			danagecarhit--;
			// Each damaging-car hit removes half the bar, so a full bar empties in two hits.
			healthimage.fillAmount -= 0.5f;
			if (healthimage.fillAmount == 0)
            {
                PresentState = ZombieStates.dead;
                Destroy(gameObject, 2.5f);
                Ace_IngameUiControl.Static.inGameKillsCount++;
                Ace_IngameUiControl.Static.inGameCashCount += 15;
                // The zombie is unparented so it no longer rides the car, and both slot flags are
                // cleared.
                transform.parent = null;
                playerCarControl.Static.leftslots = 0;
                playerCarControl.Static.rightslots = 0;
                Ace_IngameUiControl.Static.DecreasePlayerHealth();
            }
		}
	if(Hit.tag.Contains("Bullets") && PresentState!=ZombieStates.dead)
		{
			SoundController.Static.playSoundFromName("ZomieRoar2");
		zombiehealth--;
		 // The blood effect is removed after 0.06 s.
		 GameObject _bleed = Instantiate(bloodEffect,Hit.transform.position,Hit.transform.rotation);
       		Destroy(_bleed,.06f);
		if(PlayerPrefs.GetInt("gunindex",0)==0)
		{
		healthimage.fillAmount -=0.25f;
		}
		else if(PlayerPrefs.GetInt("gunindex",0)==1)
		{
			healthimage.fillAmount -=0.5f;
		}
		else if(PlayerPrefs.GetInt("gunindex",0)==2)
		{
			healthimage.fillAmount --;
		}
		// Bullet kills pay 5 cash, car-damage and nitro kills pay 15.
		if(healthimage.fillAmount<=0)
		{
						PresentState=ZombieStates.dead;
					Destroy(gameObject,2.5f);
					Ace_IngameUiControl.Static.inGameKillsCount++;
					Ace_IngameUiControl.Static.inGameCashCount+=5;
					transform.parent = null;
					playerCarControl.Static.leftslots=0;
					playerCarControl.Static.rightslots=0;
					// Adds 0.00005 to the player's health bar fill only; playerCarControl health
					// is unchanged.
					Ace_IngameUiControl.Static.playerhealthimage.fillAmount += 0.00005f;
		}

		}
else if(Hit.name.Contains("carTrigger"))
		{
			collider.isTrigger=true;
			Destroy(gameObject);
			SoundController.Static.playSoundFromName("ZomieRoar");
					Ace_IngameUiControl.Static.inGameKillsCount++;

					Ace_IngameUiControl.Static.inGameCashCount+=5;
			GameObject _KillEffect = Instantiate(DeadZombie,Hit.transform.position,Hit.transform.rotation);
			Destroy(_KillEffect,1.1f);
		}
}
}
