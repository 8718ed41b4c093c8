using UnityEngine;

/// <summary>
/// The player's car: drives forward while the game runs, fires from its four fire positions and
/// ends the game when its health is spent.
/// </summary>
public class playerCarControl : MonoBehaviour
{
    public static playerCarControl Static;
    // 1, or 1.5 while nitro is on.
    public static float speedMultiplier = 1;
    public float speed = 10;
    public float health = 1;
    public int leftslots;
    public int rightslots;
    // The object that attacking zombies ride on.
    public GameObject parent;
    public GameObject bullet;
    public Transform[] firePositions;
    public Animator carAnimator;

    void Awake()
    {
        Static = this;
    }

    void Update()
    {
        if (!GameController.Static.isGameStarted || GameController.Static.isgameOver)
        {
            return;
        }
        transform.Translate(Vector3.forward * speed * speedMultiplier * Time.deltaTime);
        if (health <= 0)
        {
            Ace_IngameUiControl.Static.GameEnd();
        }
    }

    // Positions 1 and 2 fire to the left, 3 and 4 to the right.
    public void Bulletegenerateinposition1() { Fire(0, BulletController.BulletMove.left); }
    public void Bulletegenerateinposition2() { Fire(1, BulletController.BulletMove.left); }
    public void Bulletegenerateinposition3() { Fire(2, BulletController.BulletMove.right); }
    public void Bulletegenerateinposition4() { Fire(3, BulletController.BulletMove.right); }

    void Fire(int position, BulletController.BulletMove side)
    {
        GameObject shot = Instantiate(bullet, firePositions[position].position, firePositions[position].rotation);
        shot.GetComponent<BulletController>().PresentMoveSide = side;
        Destroy(shot, 2);
    }

    public void NitroAnimTrigger()
    {
        carAnimator.SetTrigger("Nitro");
    }
}
