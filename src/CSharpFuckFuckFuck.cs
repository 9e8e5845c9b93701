/*
 * Relays purchase and social-share events to two scene objects through Unity's SendMessage, using
 * method names that must exist on their components. Start stores the component in a static field
 * so other code can reach it without a scene lookup.
 */
using UnityEngine;
public class CSharpFuckFuckFuck : MonoBehaviour
{
	public static CSharpFuckFuckFuck fuckMe;
	public GameObject upgradeManager;
	public GameObject gameManager;
	void Start()
	{
		// The static field stays null until Start runs, so callers reaching it earlier get
		// nothing.
		fuckMe = this;
	}
	public void playerWantToIAP()
	{
		upgradeManager.SendMessage("toIAP",true);
	}
	public void playerBroughtStar(int count)
	{
		upgradeManager.SendMessage("AddStar",count);
	}
	public void playerBroughtAvatar()
	{
		upgradeManager.SendMessage("BuyAllAvatar");
	}
	public void playerShareOnTwitter()
	{
		gameManager.SendMessage("ShareOnTwitter");
	}
	public void playerShareOnFB()
	{
		gameManager.SendMessage("ShareOnFB");
	}
}
