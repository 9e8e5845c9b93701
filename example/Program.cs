/*
 * Runs the game once, with no window, through the splash, a round, the death screen and the shop,
 * and prints what each step left behind. Scenes builds each scene and Engine.Frame drives it.
 * Frames advance only by hand, so any step that loads a level or adds scripts needs a frame before
 * its results can be read.
 */
using System;
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		Scenes.Open("logo");
		Engine.Frame();
		Console.WriteLine("splash: title music " + (GlobalData.fuckMe.bgms[0].isPlaying ? "playing" : "silent") + ", language " + GlobalData.langType);
		while (Application.loadedLevelName == "logo") Engine.Frame();
		// The splash asks for menu, which has no builder, so the load only logs and renames the
		// level, and that ends the loop above.
		Console.WriteLine("after " + Time.time.ToString("0.0") + " s the splash asked for \"" + Application.loadedLevelName + "\"");

		// Engine.Load, unlike Scenes.Open, does not reset, so prefs and objects kept by
		// DontDestroyOnLoad carry over into the round.
		Engine.Load("maingame");
		Engine.Frame();
		var gm = GameManager.fuckMe;
		for (var y = 1; y <= 5; y++)
		{
			gm.cameraTF.position = new Vector3(0, y * 2.5f, 0);
			Engine.Frame();
		}
		Console.WriteLine("round: the camera rose to " + gm.cameraTF.position.y + ", score " + gm.scoreText.text);
		// With starRate 1, the next roll places an item, as the star-roll test shows.
		gm.starRate = 1;
		gm.CreatStar(new Vector3(1, 14, 0));
		Console.WriteLine("a star roll placed " + gm.newStar.name + " at " + gm.newStar.transform.position);
		gm.EatStar();
		gm.EatStar(49);
		Engine.Frame();
		Console.WriteLine("stars eaten: " + gm.starScoreText.text);
		gm.playerRenderer.material.mainTexture = gm.PlayerTransform();
		Console.WriteLine("transform into " + gm.playerRenderer.material.mainTexture.name + ", back background " + gm.bgManager.backBg.material.mainTexture.name);
		gm.PlayerDied();
		var over = GravTest.fuckMe;
		Console.WriteLine("death: score " + over.overScore.text + ", best " + over.overHiScore.text + ", stars " + over.overStar.text + ", best stars " + over.overHiStar.text);

		Application.LoadLevel("upgrade");
		// The first frame performs the pending load at its end, and the second starts the shop's
		// scripts.
		Engine.Frame();
		Engine.Frame();
		var um = UpgradeManager.fuckMe;
		Console.WriteLine("shop: " + um.starText.text + " stars");
		var row = um.upgradeDisplayer[0];
		Scenes.Click(row.buyBut);
		Console.WriteLine("click buys " + row.nameText.text + ": level " + um.upgradeLevel[0] + ", next cost " + row.costText.text + ", stars " + um.starText.text);
		Scenes.Click(um.switchBut);
		Console.WriteLine("switch: purchase page " + (um.iapItemRoot.gameObject.active ? "shown" : "hidden"));
		Scenes.Click(um.iapDisplayer[7].buyBut);
		Console.WriteLine("rate us opens " + Application.openedURL + ", stars " + um.starText.text);
		Scenes.Click(um.backBut);
		Console.WriteLine("back: the shop asked for \"" + Application.loadedLevelName + "\"");
	}
}
