using UnityEngine;

/// <summary>
/// The level being played, set by the level selection screen.
/// </summary>
public class levelselectionz : MonoBehaviour
{
    public static int Level;
}
