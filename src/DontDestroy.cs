using UnityEngine;

public class DontDestroy : MonoBehaviour {

	// Use this for initialization
	public void Start () {
		// Keeps this object alive when later scenes load.
		DontDestroyOnLoad (gameObject);
	}
}
