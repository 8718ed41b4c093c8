/*
 * Turns every nitro effect object on or off together, through a static handle set in Awake.
 */
using UnityEngine;

public class carParticleController : MonoBehaviour
{
    public static carParticleController Static;
    public GameObject[] nitroEffects;

    void Awake()
    {
        Static = this;
    }

    public void SwithchNitrousEffect(bool on)
    {
        foreach (GameObject effect in nitroEffects) effect.SetActive(on);
    }
}
