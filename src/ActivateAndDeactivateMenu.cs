using UnityEngine;

/// <summary>
/// A back step of the menu: DeactivateMenu is hidden and ActivateMenu shown; isDisable hides the
/// back button.
/// </summary>
[System.Serializable]
public class ActivateAndDeactivateMenu
{
    public GameObject ActivateMenu;
    public GameObject DeactivateMenu;
    public bool isDisable;
}
