/*
 * Once at start, scales the orthographic camera size by (2/3)/aspect, then removes itself.
 */
using UnityEngine;

[System.Serializable]
public class FuckYouIpad : MonoBehaviour
{
	public Camera mainCamera;
	
	// Use this for initialization
	public void Start () 
	{
		float wScreen = Screen.width;
		float hScreen = Screen.height;
		
		mainCamera.orthographicSize *= (2.0f/3.0f)/(wScreen/hScreen);
		Destroy(this);
	}
}
