/*
 * Holds process-wide state and audio helpers. Static fields carry the scene type, language, sound
 * switches, review flag and play count. The instance, kept across scene loads by Start, owns the
 * music and effect sources that the static audio methods drive. Each audio method does nothing
 * until Start has stored the instance in fuckMe.
 */
using UnityEngine;

public class GlobalData : MonoBehaviour {
	
	public static GlobalData fuckMe;
	
	public static int sceneType;
	
	public static bool enableMusic;
	public static bool enableSound;
	
	public static int langType = 0;
	
	public static int DefaultLang = 0;
	
	public static bool isMulitPlayer = false;
	public static bool imIServer;
	
	public static bool appleReviewed = false;
	

	public static int playCount = 0;
	
	public AudioSource[] bgms;
	/// <summary>
	/// Index of the playing music track, with -1 meaning none; StopBGM sets it to -1.
	/// </summary>
	public int curBgm;
	public AudioSource[] sfxs;
	public RushSound rushSound;
	
	// Use this for initialization
	public void Start () {
		fuckMe = this;
		DontDestroyOnLoad ( gameObject );
	}
	
	public static void PlayBGM(int index)
	{
		// Calling again with the current index does nothing, so a track already playing is not
		// restarted.
		if( fuckMe && enableMusic && fuckMe.curBgm != index)
		{
			if( fuckMe.curBgm != -1)
				fuckMe.bgms[fuckMe.curBgm].Stop();
			fuckMe.bgms[index].Play();
			fuckMe.curBgm = index;	
		}
	}
	
	public static void StopBGM()
	{
		if( fuckMe && fuckMe.curBgm != -1)
		{
			fuckMe.bgms[ fuckMe.curBgm].Stop();
			fuckMe.curBgm = -1;
		}
	}
	
	public static void PlaySFX(int index)
	{
		if( fuckMe && enableSound)
		{
			// Stop before Play makes a repeated effect restart from its beginning instead of being
			// skipped.
			fuckMe.sfxs[index].Stop();
			fuckMe.sfxs[index].Play();
		}
	}
	
	public static void CallRushSound( float dur )
	{
		if( fuckMe && enableSound)
			 fuckMe.rushSound.StartPlay(dur);
	}
	
	
	public static void SubmitHiScore(int score)
	{
		// The result callback is empty, so a failed report is not noticed.
		Social.ReportScore(score, "hiscore", success => {});
	}
	
	public static void TrackPlayOver(int score, int stars, int kinds)
	{
		// Only the counter changes; score, stars and kinds are not read.
		playCount++;
	}
	
	public static void PostOnFacebook(string text)
	{
		// Escaping keeps spaces and symbols in the text from breaking the query string.
		Application.OpenURL("https://www.facebook.com/sharer/sharer.php?quote=" + System.Uri.EscapeDataString(text));
	}

	public static void PostOnTwitter(string text)
	{
		Application.OpenURL("https://twitter.com/intent/tweet?text=" + System.Uri.EscapeDataString(text));
	}

}
