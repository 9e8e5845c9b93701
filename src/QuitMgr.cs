using UnityEngine;

[System.Serializable]
public class QuitMgr : MonoBehaviour
{
	private bool bQuitDialogActive = false;

	// Use this for initialization
	public void Start () {

		bQuitDialogActive	= false;
	}
	
	// Update is called once per frame
	public void Update () {
		// Only Android and Windows players handle Escape, since on Android the Back button arrives
		// as that key.
		if(Application.platform == RuntimePlatform.Android ||
			Application.platform == RuntimePlatform.WindowsPlayer)
		{
			if(Input.GetKeyUp(KeyCode.Escape))
			{
				OnQuit();
			}
		}
	}
	
	/**
	 *	When Back Button is pressed or escpe.
	 */
	public void OnQuit()
	{
		Application.Quit();
	}
}
