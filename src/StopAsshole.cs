/*
 * Handles OnLevelWasLoaded with an empty body, so level loads run nothing here.
 */
using UnityEngine;

public class StopAsshole : MonoBehaviour {
	
	public void OnLevelWasLoaded (int level){ 
	
	}
	
}
