/*
 * Turns off the main camera's Antialiasing image effect at startup.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

public class AntiAliasDisable : MonoBehaviour {

	// Use this for initialization
	void Start () {
		Camera.main.GetComponent<Antialiasing>().enabled=false;
	}
	

}
