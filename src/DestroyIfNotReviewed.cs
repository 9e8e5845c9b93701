using UnityEngine;

public class DestroyIfNotReviewed : MonoBehaviour {

	// Use this for initialization
	public void Awake () {
		// This destroys the whole GameObject, not only this component, unless appleReviewed is
		// set.
		if (!GlobalData.appleReviewed)
			Destroy(this.gameObject);
		
	}
}
