/*
 * Handles Escape in the menus. When the back button is hidden, Escape quits the application.
 * Otherwise Action swaps every configured menu pair whose deactivate-side menu is showing, and it
 * always hides the car selection object. A pair flagged isDisable also hides the back button, so
 * the next Escape quits.
 */
using UnityEngine;

public class BackButtonHandler : MonoBehaviour
{

    public ActivateAndDeactivateMenu[] MenusCombinations;
    public GameObject backButton;
    public GameObject playercarsSelectionGO;


    public void Update()
    {

        if (Input.GetKeyDown(KeyCode.Escape)) //To handle Back key press
        {

            if(!backButton.activeSelf)
            {
                Application.Quit();
                return;
            }
            else
            {
                Action();
            }

            //Here the back button action is defined           
        }
    }
    public void playselectionGoFun()
    {
        playercarsSelectionGO.SetActive(false);
    }
    public void Action()
    {
        // Pairs are checked in array order, so a later pair sees any menus that earlier pairs
        // switched.
        foreach (ActivateAndDeactivateMenu combo in MenusCombinations)  //loop through all the elements of this list
        {
            if (combo.DeactivateMenu.activeSelf)
            {
                combo.ActivateMenu.SetActive(true);
                combo.DeactivateMenu.SetActive(false);

                if(combo.isDisable)
                {
                    backButton.SetActive(false);
                 }
			}
		}

        playselectionGoFun();
    }
}
