/*
 * Rebuilds the static list of left-side attach points from objects tagged ZombiePositionLeft
 * whenever enabled. Zombies remove and re-add entries as they take and free slots.
 */
using System.Collections.Generic;
using UnityEngine;

public class ZombiestargetLeft : MonoBehaviour {
public static List<GameObject> Avalabletargets;
	// Use this for initialization
	void OnEnable () { 
		    // A new list replaces the old one, so any slots reserved earlier are forgotten.
		    Avalabletargets = new List<GameObject>();
        AddAllTargets();
    }
	   public void AddAllTargets()
    {
        GameObject[] targets = GameObject.FindGameObjectsWithTag("ZombiePositionLeft");
        foreach (GameObject target in targets)
        {
            Avalabletargets.Add(target);
        }
	}
}
