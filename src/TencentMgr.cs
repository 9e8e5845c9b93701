/*
 * Wraps a Java class behind a lazily built singleton. The first Instance read creates the wrapper
 * and hands the current Android activity to the Java Create method. Each later method forwards one
 * static call to that class.
 */
using UnityEngine;

public class TencentMgr
{
	AndroidJavaClass kSMSClass = new AndroidJavaClass ("com.tencent.webnet.TencentTest");
	private static TencentMgr _instance;
	public static TencentMgr Instance{
		get{
			if (_instance == null) {
				_instance =  new TencentMgr ();

				// The activity and player handles are disposed right after Create, releasing their
				// native references; Create runs once, before any purchase or resume call.
				using (AndroidJavaClass unityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) {
					using (AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity")) {
						_instance.kSMSClass.CallStatic("Create", activity);
					}
				}
			}
			return _instance;
		}
	}

	public void Buy200Stars()
	{
		kSMSClass.CallStatic ("Buy2000Star");
	}

	public void BuyFullGame()
	{
		kSMSClass.CallStatic ("BuyFullGame");
	}
	
	public void BuyRelife()
	{
		kSMSClass.CallStatic ("BuyRelife");
	}
	public void OnResume()
	{
		kSMSClass.CallStatic ("OnResume");
	}

	/// <summary>
	/// The call returns nothing here, so any operator result has to come back through some other
	/// channel.
	/// </summary>
	public void CheckOperator()
	{
		kSMSClass.CallStatic ("CheckSIMOperator");
	}

}
