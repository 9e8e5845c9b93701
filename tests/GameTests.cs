/*
 * Drives the scenes that Scenes builds frame by frame and checks the game through public fields,
 * saved prefs and what the engine recorded: openedURL, Social.scores and AndroidJavaClass.calls.
 * Most tests begin with Scenes.Open, which resets scene, prefs, clock and input. They then set
 * prefs, fields, screen or platform before the first Engine.Frame, because the scripts start in
 * that frame and read them. Reset leaves the static AndroidJavaClass.calls and Social.scores
 * alone, so those gather over the whole run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// One engine runs the scenes that the example builds; each test opens its own.
public class GameTests
{
	/// <summary>
	/// xUnit makes a new instance for each test, so each test starts with sound off and language 0;
	/// these are static and survive scene resets.
	/// </summary>
	public GameTests()
	{
		GlobalData.enableMusic = GlobalData.enableSound = false;
		GlobalData.langType = 0;
	}

	static T Find<T>(string name) where T : class
	{
		return GameObject.Find(name).GetComponent<T>();
	}

	/// <summary>
	/// One frame lets the round's scripts start before the manager is read.
	/// </summary>
	static GameManager Round()
	{
		Scenes.Open("maingame");
		Engine.Frame();
		return GameManager.fuckMe;
	}

	/// <summary>
	/// The stars are set after Open, whose reset clears prefs, and before the frame in which the
	/// shop starts and reads them.
	/// </summary>
	static UpgradeManager Shop(int stars)
	{
		Scenes.Open("upgrade");
		PlayerPrefs.SetInt("totalStar", stars);
		Engine.Frame();
		return UpgradeManager.fuckMe;
	}

	[Fact]
	public void SplashTurnsSoundOnPlaysTheTitleAndLoadsTheMenu()
	{
		Scenes.Open("logo");
		Engine.Frame();
		Assert.True(GlobalData.enableSound && GlobalData.enableMusic);
		Assert.Equal(1, GlobalData.langType);
		Assert.Equal(0, GlobalData.fuckMe.curBgm);
		Assert.True(GlobalData.fuckMe.bgms[0].isPlaying);
		while (Time.time < 1.5f) Engine.Frame();
		// The loop stops at the first frame with 1.5 s on the clock. The splash's request takes
		// effect within two more frames, and menu, which has no builder, only renames the level.
		Assert.Equal("logo", Application.loadedLevelName);
		Engine.Frame();
		Engine.Frame();
		Assert.Equal("menu", Application.loadedLevelName);
	}

	[Fact]
	public void MusicAndEffectsPlayOnlyWhenTurnedOn()
	{
		Scenes.Open("logo");
		Engine.Frame();
		var data = GlobalData.fuckMe;
		GlobalData.PlayBGM(1);
		Assert.False(data.bgms[0].isPlaying);
		Assert.True(data.bgms[1].isPlaying);
		GlobalData.StopBGM();
		Assert.False(data.bgms[1].isPlaying);
		GlobalData.PlaySFX(1);
		Assert.True(data.sfxs[1].isPlaying);
		var rush = data.rushSound.mySound;
		GlobalData.CallRushSound(0.2f);
		// RushSound's Update takes 1/30 s per frame, so after five frames about 0.033 s of the 0.2
		// s remain; one of the next two frames ends it, depending on float rounding.
		for (var i = 0; i < 5; i++) Engine.Frame();
		Assert.True(rush.isPlaying);
		Engine.Frame();
		Engine.Frame();
		Assert.False(rush.isPlaying);

		// With both switches off, none of the three calls starts a sound.
		GlobalData.enableMusic = GlobalData.enableSound = false;
		GlobalData.PlayBGM(2);
		GlobalData.PlaySFX(0);
		GlobalData.CallRushSound(1);
		Assert.False(data.bgms[2].isPlaying || data.sfxs[0].isPlaying || rush.isPlaying);
	}

	[Fact]
	public void PiecesFollowTheLanguageTheScreenAndTheReview()
	{
		Scenes.Open("maingame");
		// These are set between Open and the first frame so that the starting scripts read them.
		GlobalData.langType = 1;
		Screen.width = 300;
		Screen.height = 400;
		var title = Find<TextControler>("title");
		var sign = Find<MatTextureControler>("sign");
		var button = Find<TextureControler>("shareButton");
		var camera = Find<Camera>("Camera");
		var size = camera.orthographicSize;
		Engine.Frame();
		Assert.Same(title.fonts[1], title.myText.font);
		Assert.Equal(title.fontsText[1], title.myText.text);
		Assert.Equal(title.color, title.myText.material.color);
		Assert.Same(sign.myTexture[1], sign.renderer.material.mainTexture);
		// 8/9 is the old aspect, 320/480 = 2/3, divided by the new one, 300/400 = 3/4.
		Assert.Equal(size * 8 / 9, camera.orthographicSize, 4);
		Assert.Null(camera.GetComponent<FuckYouIpad>());
		Assert.Null(GameObject.Find("rateButton"));
		// The pushed picture shows on the next frame and the unpushed one on the frame after.
		button.BePushed(2);
		Engine.Frame();
		Assert.Same(button.pushedTexture[1], button.myTexture.texture);
		Engine.Frame();
		Assert.Same(button.unPushedTexture[1], button.myTexture.texture);

		Scenes.Open("logo");
		Engine.Frame();
		// The load destroys the logo object but keeps GlobalCfg.
		Application.LoadLevel("menu");
		Engine.Frame();
		Assert.NotNull(GameObject.Find("GlobalCfg"));
		Assert.Null(GameObject.Find("logo"));
	}

	[Fact]
	public void RoundStartsFromTheSavedPickUpgradesAndBest()
	{
		Scenes.Open("maingame");
		// Prefs go in after Open, which clears them, and before the frame that starts the round.
		PlayerPrefs.SetInt("takoSelect", 3);
		PlayerPrefs.SetInt("upgradeLevel2", 2);
		PlayerPrefs.SetInt("upgradeLevel10", 3);
		PlayerPrefs.SetInt("hiscore", 500);
		var gm = Find<GameManager>("GameManager");
		var itemRate = gm.itemRate[2];
		var starRate = gm.starRate;
		Engine.Frame();
		var bg = gm.bgManager;
		Assert.Equal(gm.chacters[3].group, GlobalData.sceneType);
		Assert.Same(bg.frontPics[GlobalData.sceneType], bg.frontBg.material.mainTexture);
		Assert.Same(bg.backPics[GlobalData.sceneType], bg.backBg.material.mainTexture);
		Assert.Same(gm.chacters[3].pic, gm.playerRenderer.material.mainTexture);
		// Slot 2 starts at 3, and upgrade level 2 with effect 0.5 gives 3 × (1 + 2 × 0.5) = 6.
		Assert.Equal(itemRate * (1 + 2 * gm.upgradeEffect[2]), gm.itemRate[2]);
		// Level 3 of upgrade 10 is expected to raise starRate by 30 percent.
		Assert.Equal(starRate * 1.3f, gm.starRate, 4);
		Assert.Equal("High-Score : 500", gm.hiSoreText.text);

		// With -1, the round must choose a type itself, from 0 to 6.
		GlobalData.sceneType = -1;
		bg = Round().bgManager;
		Assert.InRange(GlobalData.sceneType, 0, 6);
		Assert.Same(bg.frontPics[GlobalData.sceneType], bg.frontBg.material.mainTexture);
	}

	[Fact]
	public void ScoreFollowsTheHighestCameraPoint()
	{
		var gm = Round();
		// A height of 4.5 times scoreMul 10 gives 45, and moving down to 1 keeps the best.
		gm.cameraTF.position = new Vector3(0, 4.5f, 0);
		Engine.Frame();
		Assert.Equal("45", gm.scoreText.text);
		gm.cameraTF.position = new Vector3(0, 1, 0);
		gm.EatStar(3);
		Engine.Frame();
		Assert.Equal("45", gm.scoreText.text);
		Assert.Equal("3", gm.starScoreText.text);
	}

	[Fact]
	public void StarRollPlacesTheWeightedItemAndStarsAddUp()
	{
		Scenes.Open("maingame");
		var gm = Find<GameManager>("GameManager");
		// Only slot 4 has weight, so any item placed is item4.
		gm.itemRate = new float[11];
		gm.itemRate[4] = 1;
		gm.starRate = 1;
		Engine.Frame();
		var delay = gm.transformDelay;
		var pos = new Vector3(2, 30, 0);
		gm.CreatStar(pos);
		Assert.Equal("item4(Clone)", gm.newStar.name);
		Assert.Equal(pos, gm.newStar.transform.position);
		// Placing an item lowers transformDelay by one, and starRate 0 places nothing.
		Assert.Equal(delay - 1, gm.transformDelay);
		gm.newStar = null;
		gm.starRate = 0;
		gm.CreatStar(pos);
		Assert.Null(gm.newStar);
		gm.EatStar();
		gm.EatStar(4);
		Assert.Equal(gm.scorePreStar + 4, gm.starScore);
	}

	[Fact]
	public void TransformTakesAnotherCharacterAndSavesTheUnlock()
	{
		var gm = Round();
		var bg = gm.bgManager;
		var front = bg.frontBg.material.mainTexture;
		// Over twenty transforms there is never the same character twice running and never
		// character 0, and the back picture follows the new character's group while the front
		// stays.
		for (var i = 0; i < 20; i++)
		{
			var last = gm.curChar;
			var pic = gm.PlayerTransform();
			Assert.NotEqual(last, gm.curChar);
			Assert.NotEqual(0, gm.curChar);
			Assert.Same(gm.chacters[gm.curChar].pic, pic);
			Assert.Same(bg.backPics[gm.chacters[gm.curChar].group], bg.backBg.material.mainTexture);
		}
		Assert.Same(front, bg.frontBg.material.mainTexture);
		var unlocked = gm.curChar;
		// The unlock is expected in prefs once the round's level ends.
		Application.LoadLevel("menu");
		Engine.Frame();
		Assert.Equal(1, PlayerPrefs.GetInt("chactersUnlock" + unlocked));
	}

	[Fact]
	public void DeathKeepsTheBestsAndReportsTheRound()
	{
		var gm = Round();
		var over = GravTest.fuckMe;
		// Score 120 beats the saved 100, 20 stars stay under the best of 50, and the earned total
		// goes from 7 to 27. The second death keeps 120 and lifts the star best to 60.
		PlayerPrefs.SetInt("hiscore", 100);
		PlayerPrefs.SetInt("histar", 50);
		PlayerPrefs.SetInt("totalEarnedStar", 7);
		var rounds = GlobalData.playCount;
		gm.score = 120;
		gm.starScore = 20;
		gm.PlayerDied();
		Assert.Equal(new[] { "120", "50", "120", "20" }, new[] { over.overHiScore.text, over.overHiStar.text, over.overScore.text, over.overStar.text });
		Assert.Equal(120, PlayerPrefs.GetInt("hiscore"));
		Assert.Equal(50, PlayerPrefs.GetInt("histar"));
		Assert.Equal(27, PlayerPrefs.GetInt("totalEarnedStar"));
		Assert.Equal(120, Social.scores["hiscore"]);
		Assert.Equal(rounds + 1, GlobalData.playCount);

		gm.score = 10;
		gm.starScore = 60;
		gm.PlayerDied();
		Assert.Equal(new[] { "120", "60" }, new[] { over.overHiScore.text, over.overHiStar.text });
		Assert.Equal(60, PlayerPrefs.GetInt("histar"));
	}

	[Fact]
	public void EndingTheRoundSavesItsStarsAndRestoresTime()
	{
		var gm = Round();
		PlayerPrefs.SetInt("totalStar", 10);
		// The 10 saved stars plus the 5 eaten are expected as 15 after the level ends, with
		// timeScale back at 1.
		gm.EatStar(5);
		Application.LoadLevel("menu");
		Engine.Frame();
		Assert.Equal(15, PlayerPrefs.GetInt("totalStar"));
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void BuyingAnUpgradeSpendsStarsOnThatRowOnly()
	{
		Scenes.Open("upgrade");
		PlayerPrefs.SetInt("totalStar", 100);
		// Row k holds upgradeLevel(k + 1), so this puts row 2 at top level 8, with no price shown
		// and a buy that does nothing.
		PlayerPrefs.SetInt("upgradeLevel3", 8);
		Engine.Frame();
		var um = UpgradeManager.fuckMe;
		var cost = um.upgradeCost[0];
		var other = um.upgradeCost[1];
		Scenes.Click(um.upgradeDisplayer[0].buyBut);
		Assert.Equal(100 - cost, um.totalStar);
		Assert.Equal("" + um.totalStar, um.starText.text);
		Assert.Equal(1, um.upgradeLevel[0]);
		// For row 0 the next cost is price[1] × priceMulit = 20 × 1.1, cut to 22.
		Assert.Equal((int)(um.upgradeItems[0].price[1] * um.upgradeItems[0].priceMulit), um.upgradeCost[0]);
		Assert.Equal("" + um.upgradeCost[0], um.upgradeDisplayer[0].costText.text);
		Assert.Equal(0, um.upgradeLevel[1]);
		Assert.Equal(other, um.upgradeCost[1]);

		Assert.Equal("", um.upgradeDisplayer[2].costText.text);
		Scenes.Click(um.upgradeDisplayer[2].buyBut);
		Assert.Equal(8, um.upgradeLevel[2]);
		// One star short of row 1's price, the click must change neither the level nor the stars.
		um.totalStar = other - 1;
		Scenes.Click(um.upgradeDisplayer[1].buyBut);
		Assert.Equal(0, um.upgradeLevel[1]);
		Assert.Equal(other - 1, um.totalStar);

		Application.LoadLevel("menu");
		Engine.Frame();
		Assert.Equal(1, PlayerPrefs.GetInt("upgradeLevel1"));
		Assert.Equal(other - 1, PlayerPrefs.GetInt("totalStar"));
	}

	[Fact]
	public void PurchasePageRateUsAndBack()
	{
		var um = Shop(0);
		Assert.False(um.iapItemRoot.gameObject.active);
		Scenes.Click(um.switchBut);
		Assert.True(um.iapItemRoot.gameObject.active);
		Assert.Same(um.switchPic[1], um.switchBut.texture);
		Assert.Null(um.iapDisplayer[5]);
		// Rate us gives 1000 stars, opens the store page and sets its row's text to brought.
		Scenes.Click(um.iapDisplayer[7].buyBut);
		Assert.Equal(1000, um.totalStar);
		Assert.Equal("http://itunes.apple.com/app/idYOUR_APP_ID", Application.openedURL);
		Assert.Equal("brought", um.iapDisplayer[7].buyText.text);
		Scenes.Click(um.switchBut);
		Assert.False(um.iapItemRoot.gameObject.active);
		// Asking for the purchase page through the bridge moves the shop to controlPhase 1.
		CSharpFuckFuckFuck.fuckMe.playerWantToIAP();
		Assert.Equal(1, um.controlPhase);
		Scenes.Click(um.backBut);
		Assert.Equal("menu", Application.loadedLevelName);

		// A fresh splash provides a kept GlobalCfg, and ESRT_Game sends back to maingame. Of the
		// two frames, one loads the shop at its end and one starts it.
		Scenes.Open("logo");
		Engine.Frame();
		GlobalCfg.mInstance.SetShopReturnType(EShopReturnType.ESRT_Game);
		Application.LoadLevel("upgrade");
		Engine.Frame();
		Engine.Frame();
		Scenes.Click(UpgradeManager.fuckMe.backBut);
		Assert.Equal("maingame", Application.loadedLevelName);
	}

	[Fact]
	public void StoreCallbacksCountOnlyAfterFocusWasLost()
	{
		var um = Shop(0);
		var bridge = CSharpFuckFuckFuck.fuckMe;
		// Store answers before focus is lost are ignored. Engine.Focus(false) sends
		// OnApplicationFocus(false) to every script, after which 500 stars and the all-avatar pack
		// count and are saved.
		bridge.playerWantToIAP();
		Scenes.Click(um.iapDisplayer[0].buyBut);
		bridge.playerBroughtStar(500);
		bridge.playerBroughtAvatar();
		Assert.Equal(0, um.totalStar);
		Assert.False(um.iapHave[6]);
		Engine.Focus(false);
		bridge.playerBroughtStar(500);
		bridge.playerBroughtAvatar();
		Assert.Equal(500, um.totalStar);
		Assert.True(um.iapHave[6]);
		Assert.Equal(1, PlayerPrefs.GetInt("AllAvatar"));
		Assert.Equal("brought", um.iapDisplayer[6].buyText.text);
	}

	[Fact]
	public void StarsBySmsGoThroughTheDialogToTheJavaBilling()
	{
		var um = Shop(0);
		var dialog = um.buyStarDlg.GetComponent<CommonDialog>();
		// Charge opens the dialog, no closes it without a purchase, and yes closes it and starts
		// one through the Java billing.
		Scenes.Click(um.chargeBtn);
		Assert.True(um.buyStarDlg.active);
		Scenes.Click(dialog.mButton2.guiTexture);
		Assert.False(um.buyStarDlg.active);
		Assert.False(IAPManager.mInstance.IsProcessing());

		Scenes.Click(um.chargeBtn);
		Scenes.Click(dialog.mButton1.guiTexture);
		Assert.False(um.buyStarDlg.active);
		Assert.True(IAPManager.mInstance.IsProcessing());
		Assert.Contains("com.tencent.webnet.TencentTest.Create", AndroidJavaClass.calls);
		Assert.Equal("com.tencent.webnet.TencentTest.Buy2000Star", AndroidJavaClass.calls.Last());
		// While that purchase is processing, charge opens no dialog; the billing never answers, so
		// success is called by hand.
		Scenes.Click(um.chargeBtn);
		Assert.False(um.buyStarDlg.active);
		Assert.Equal(0, um.totalStar);

		um.OnBuy200StarSucc();
		Assert.Equal(2000, um.totalStar);
		Assert.True(um.buySuccTip.active);
	}

	[Fact]
	public void DialogAnswersTouchesOnMobile()
	{
		Scenes.Open("upgrade");
		// On Android the dialog answers touches: Began on charge opens it and Ended on no closes
		// it.
		Application.platform = RuntimePlatform.Android;
		Engine.Frame();
		var um = UpgradeManager.fuckMe;
		Touch(um.chargeBtn, TouchPhase.Began);
		Assert.True(um.buyStarDlg.active);
		Touch(um.buyStarDlg.GetComponent<CommonDialog>().mButton2.guiTexture, TouchPhase.Ended);
		Assert.False(um.buyStarDlg.active);
	}

	/// <summary>
	/// Touches 1 px inside the element's lower-left corner for one frame; the touch stays in Input
	/// until it is replaced or reset.
	/// </summary>
	static void Touch(GUIElement element, TouchPhase phase)
	{
		var r = element.GetScreenRect();
		Input.touches = new[] { new Touch { position = new Vector2(r.x + 1, r.y + 1), phase = phase } };
		Engine.Frame();
	}

	[Fact]
	public void JsonGoesBothWays()
	{
		var table = new Hashtable { { "name", "tako" }, { "score", 42 }, { "items", new ArrayList { 1, "two", true, null } } };
		// Numbers return as double, so 42 and 1 come back as 42.0 and 1.0, and a Dictionary
		// returns as a Hashtable.
		var back = (Hashtable)table.toJson().fromJson();
		Assert.Equal("tako", back["name"]);
		Assert.Equal(42.0, back["score"]);
		Assert.Equal(new ArrayList { 1.0, "two", true, null }, (ArrayList)back["items"]);
		var dictionary = new Dictionary<string, string> { { "a", "b" } };
		Assert.Equal("b", ((Hashtable)dictionary.toJson().fromJson())["a"]);
	}

	[Fact]
	public void TencentCallsReachTheJavaSideCreatedOnce()
	{
		var sms = TencentMgr.Instance;
		sms.BuyFullGame();
		sms.BuyRelife();
		TencentMgr.Instance.OnResume();
		sms.CheckOperator();
		// calls is static and never reset, so Create must appear once in the whole run, and the
		// last four calls must be these, in order.
		Assert.Single(AndroidJavaClass.calls, "com.tencent.webnet.TencentTest.Create");
		Assert.Equal(new[] { "BuyFullGame", "BuyRelife", "OnResume", "CheckSIMOperator" }.Select(m => "com.tencent.webnet.TencentTest." + m), AndroidJavaClass.calls.TakeLast(4));
	}

	[Fact]
	public void SharingOpensTheNetworksPageWithTheScore()
	{
		var gm = Round();
		gm.cameraTF.position = new Vector3(0, 4.5f, 0);
		Engine.Frame();
		// The Twitter page opens on the second frame after the call, carrying the score of 45 from
		// height 4.5; Facebook opens at once.
		CSharpFuckFuckFuck.fuckMe.playerShareOnTwitter();
		Engine.Frame();
		Assert.Null(Application.openedURL);
		Engine.Frame();
		Assert.StartsWith("https://twitter.com/intent/tweet?text=" + Uri.EscapeDataString("I jumped 45 feet"), Application.openedURL);
		CSharpFuckFuckFuck.fuckMe.playerShareOnFB();
		Assert.Equal("https://www.facebook.com/sharer/sharer.php?quote=" + Uri.EscapeDataString("I jumped 45 feet!"), Application.openedURL);
	}

	[Fact]
	public void EscapeQuitsOnAndroidOnly()
	{
		foreach (var platform in new[] { RuntimePlatform.Android, RuntimePlatform.IPhonePlayer })
		{
			Scenes.Open("maingame");
			Application.platform = platform;
			// Escape is held for one frame and released on the next, where GetKeyUp reports it,
			// and only Android is expected to quit.
			Input.keys.Add(KeyCode.Escape);
			Engine.Frame();
			Input.keys.Clear();
			Engine.Frame();
			Assert.Equal(platform == RuntimePlatform.Android, Application.quit);
		}
	}

	[Fact]
	public void TheCounterShowsTheStartTime()
	{
		Round();
		Assert.Matches(@"^\d\d-\d\d-\d\d \d\d:\d\d:\d\d$", Find<TimeCounter>("timeCounter").timeText.text);
	}
}
