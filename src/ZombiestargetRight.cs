/*
 * Rebuilds the static list of right-side attach points from objects tagged ZombiePositionRight
 * whenever enabled. Zombies remove and re-add entries as they take and free slots.
 */
using System.Collections.Generic;
using UnityEngine;

public class ZombiestargetRight : MonoBehaviour {
public static List<GameObject> Avalabletargets;
	// Use this for initialization
	void OnEnable () {
	    // A new list replaces the old one, so any slots reserved earlier are forgotten.
	    Avalabletargets = new List<GameObject>();
        AddAllTargets();
    }
	
	   public void AddAllTargets()
    {
        GameObject[] targets = GameObject.FindGameObjectsWithTag("ZombiePositionRight");
        foreach (GameObject target in targets)
        {
            Avalabletargets.Add(target);
        }
	}
}
