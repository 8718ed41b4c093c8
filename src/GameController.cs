using UnityEngine;

/// <summary>
/// Starts the run on its first frame and, while it lasts, creates zombies ahead of the car, taking
/// the sides in turn.
/// </summary>
public class GameController : MonoBehaviour
{
    public static GameController Static;
    public bool isgameOver;
    public bool isGameStarted;
    public GameObject playerobject;
    public GameObject zombiePrefab;
    // One spawn point a side, in ZombieCreateStates order: left, right, middle.
    public Transform[] spawnPoints;
    public float zombieCreateTime = 4;
    public enum ZombieCreateStates { left, right, middle }
    public ZombieCreateStates presentstate;
    public int numberofzombiesleft;
    public int numberofzombiesright;
    float createTimer;
    int nextSide;

    void Awake()
    {
        Static = this;
    }

    void Update()
    {
        if (!isGameStarted)
        {
            isGameStarted = true;
            Ace_IngameUiControl.Static.HudMenu.SetActive(true);
        }
        if (isgameOver || (createTimer += Time.deltaTime) < zombieCreateTime)
        {
            return;
        }
        createTimer = 0;
        // A side is taken only while its pool has a free seat; the zombie claims one in its Start.
        for (int i = 0; i < 3; i++)
        {
            presentstate = (ZombieCreateStates)(nextSide++ % 3);
            if (presentstate == ZombieCreateStates.left)
            {
                if (ZombiestargetLeft.Avalabletargets.Count == 0) continue;
                numberofzombiesleft++;
            }
            else if (presentstate == ZombieCreateStates.right)
            {
                if (ZombiestargetRight.Avalabletargets.Count == 0) continue;
                numberofzombiesright++;
            }
            Instantiate(zombiePrefab, spawnPoints[(int)presentstate].position, Quaternion.identity);
            return;
        }
    }
}
