/*
 * Lights one corner's flash object and schedules a hide through a static handle set in Awake. Each
 * flash starts its own timer, and that timer hides all four corners.
 */
using UnityEngine;

/// <summary>
/// Shows the muzzle flash at one corner of the car for a moment.
/// </summary>
public class carMuzzleFlash : MonoBehaviour
{
    public static carMuzzleFlash Static;
    public GameObject frontLeft;
    public GameObject frontRight;
    public GameObject backLeft;
    public GameObject backRight;
    public float flashTime = 0.1f;

    void Awake()
    {
        Static = this;
    }

    public void flashPositionfrontLeft() { Flash(frontLeft); }
    public void flashPositionFrontRight() { Flash(frontRight); }
    public void flashPositionbackLeft() { Flash(backLeft); }
    public void flashPositionbackRight() { Flash(backRight); }

    void Flash(GameObject flash)
    {
        flash.SetActive(true);
        // Each flash schedules its own HideFlashes, which hides every corner. A flash at 0 s and
        // another at 0.05 s both go out at 0.1 s.
        Invoke("HideFlashes", flashTime);
    }

    void HideFlashes()
    {
        frontLeft.SetActive(false);
        frontRight.SetActive(false);
        backLeft.SetActive(false);
        backRight.SetActive(false);
    }
}
