/*
 * Splash startup: records version 1 if lower, loads sound and music switches into GlobalData with
 * music starting, sets the language, then loads the menu scene after 1.5 seconds.
 */
using UnityEngine;

[System.Serializable]
public class logomanager : MonoBehaviour
{
	public GUIText fuckdoudoutext;
	public static logomanager mInstance = null;
	public void Start () 
	{
		mInstance = this;
		
		if(PlayerPrefs.GetFloat("version",0) < 1)
		{	
			PlayerPrefs.SetFloat("version",1);
		}
		
		if(PlayerPrefs.GetInt("enableSound",1) != 0)
			GlobalData.enableSound = true;
		
		GlobalData.langType = 1;
		
		if(PlayerPrefs.GetInt("enableMusic",1) != 0)
		{
			GlobalData.enableMusic = true;
			GlobalData.PlayBGM(0);
		}
		Invoke("LoadMenuScene",1.5f);
	}
	
	public void LoadMenuScene()
	{
		Application.LoadLevel("menu");
	}
}
