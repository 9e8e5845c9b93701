// The engine's part: builds each scene that the code names, as its scene file would, with blank
// placeholder textures, fonts and sounds, then runs frames and feeds input. The tests reuse it.
using System;
using System.Linq;
using UnityEngine;

public static class Scenes
{
	// Empties the engine and opens the level; its scripts start on the next frame.
	public static void Open(string level)
	{
		// The three builders are registered again on every open, so these names map to this file's
		// scenes whatever a test did before.
		Engine.levels["logo"] = Logo;
		Engine.levels["maingame"] = MainGame;
		Engine.levels["upgrade"] = Upgrade;
		// Reset comes first, so nothing from an earlier scene survives: not saved prefs, not the
		// clock, and not objects kept by DontDestroyOnLoad.
		Engine.Reset();
		Engine.Load(level);
	}

	public static void Logo()
	{
		var data = Add<GlobalData>("GlobalData");
		data.bgms = Sounds("bgm", 3, data.transform);
		// -1 stands for no track, and after the splash's first frame the tests expect track 0 to
		// be playing.
		data.curBgm = -1;
		data.sfxs = Sounds("sfx", 2, data.transform);
		data.rushSound = Add<RushSound>("rushSound", data.transform);
		data.rushSound.mySound = data.rushSound.gameObject.AddComponent<AudioSource>();
		// This is what lets GlobalCfg outlive the next level load while the logo object is
		// destroyed, as the tests check.
		Add<GlobalCfg>("GlobalCfg").gameObject.AddComponent<DontDestroy>();
		Add<logomanager>("logo").fuckdoudoutext = Text("logoText");
	}

	public static void MainGame()
	{
		var camera = Add<Camera>("Camera");
		camera.gameObject.AddComponent<FuckYouIpad>().mainCamera = camera;
		var gm = Add<GameManager>("GameManager");
		gm.cameraTF = camera.transform;
		gm.scoreMul = 10;
		gm.playerRenderer = Add<Renderer>("player");
		gm.scoreText = Text("score");
		gm.hiSoreText = Text("hiScore");
		gm.starScoreText = Text("starScore");
		// Item i gets weight i + 1, from 1 to 11, and the roll picks by weight, so a test that
		// wants one certain item zeroes the others.
		gm.itemRate = Enumerable.Range(1, 11).Select(i => (float)i).ToArray();
		// Each upgrade level adds 0.5 of the base weight: level 2 on slot 2 turns 3 into 3 × (1 +
		// 2 × 0.5) = 6, as a test checks.
		gm.upgradeEffect = Enumerable.Repeat(0.5f, 11).ToArray();
		// These are plain top-level objects, and CreatStar places copies of them, named like
		// item4(Clone).
		gm.itemObj = Enumerable.Range(0, 11).Select(i => new GameObject("item" + i)).ToArray();
		var bg = gm.bgManager = Add<FrontBgManager>("background");
		bg.frontBg = Add<Renderer>("frontBg", bg.transform);
		bg.backBg = Add<Renderer>("backBg", bg.transform);
		bg.frontPics = Pics("front", 7);
		bg.backPics = Pics("back", 7);
		// There are eight characters over seven groups: group i % 7 gives chacter7 the same group
		// 0 as chacter0, and a character's group picks the back background.
		gm.chacters = Enumerable.Range(0, 8).Select(i =>
		{
			var c = Add<ChacterData>("chacter" + i);
			c.index = i;
			c.group = i % 7;
			c.odd = 1;
			c.pic = new Texture { name = "chacter" + i };
			return c;
		}).ToArray();
		// Each emitter is its own top-level object, and its transform comes back through the out
		// parameter.
		gm.PatEmitterCloud = Emitter("cloud", out gm.PatTfCloud);
		gm.PatEmitterChangeCloud = Emitter("changeCloud", out gm.PatTfChangeCloud);
		gm.PatEmitterStar = Emitter("star", out gm.PatTfStar);
		gm.PatEmitterJumpStar = Emitter("jumpStar", out gm.PatTfJumpStar);
		gm.PatEmitterExplo = Emitter("explo", out gm.PatTfExplo);
		gm.PatEmitterItemLight = Emitter("itemLight", out gm.PatTfItemLight);
		gm.ParEmitterDir = new[] { Emitter("dir", out var dir) };
		gm.PatTfDir = new[] { dir };
		var grav = Add<GravTest>("GravTest");
		grav.overHiScore = Text("overHiScore");
		grav.overHiStar = Text("overHiStar");
		grav.overScore = Text("overScore");
		grav.overStar = Text("overStar");

		// In each two-entry array, index 0 serves langType 0 and index 1 serves langType 1; the
		// tests read index 1 after setting langType 1.
		var title = Add<TextControler>("title");
		title.myTF = title.transform;
		title.myText = title.gameObject.AddComponent<GUIText>();
		title.haveMutilLang = title.useSingleText = true;
		title.fonts = new[] { new Font { name = "font0" }, new Font { name = "font1" } };
		title.fontsMat = new[] { new Material(), new Material() };
		title.fontsSize = new[] { new Vector3(1, 1, 1), new Vector3(2, 2, 1) };
		title.fontsText = new[] { "Game Over", "游戏结束" };
		title.color = new Color(1, 0.8f, 0, 1);
		var share = Add<TextureControler>("shareButton");
		share.gameObject.AddComponent<GUITexture>();
		share.haveMutilLang = true;
		share.unPushedTexture = Pics("share", 2);
		share.pushedTexture = Pics("sharePushed", 2);
		var sign = Add<MatTextureControler>("sign");
		sign.gameObject.AddComponent<Renderer>();
		sign.myTexture = Pics("sign", 2);
		Add<QuitMgr>("QuitMgr");
		// The tests find no rateButton left after the round's first frame.
		Add<DestroyIfNotReviewed>("rateButton");
		var counter = Add<TimeCounter>("timeCounter");
		counter.timeText = counter.gameObject.AddComponent<GUIText>();
		// Meow gets the counter's object, and the tests find the round's start time written into
		// the counter's text.
		Add<Meow>("Meow").timeCounter = counter.gameObject;
		// The tests reach the round through this bridge for sharing; in the shop, a second bridge
		// handles store answers and the purchase page.
		Add<CSharpFuckFuckFuck>("bridge").gameManager = gm.gameObject;
	}

	public static void Upgrade()
	{
		var um = Add<UpgradeManager>("UpgradeManager");
		// There are nine level pictures, one for each level from 0 to 8.
		um.levelPic = Pics("level", 9);
		// Items are numbered 1 to 10, so shop row k saves as upgradeLevel(k + 1). Eight prices
		// make level 8 the top. priceMulit runs from 1.1 to 2.0, so Upgrade 1 at level 1 costs
		// (int)(20 × 1.1) = 22.
		um.upgradeItems = Enumerable.Range(1, 10).Select(i => new UpgradeItem
		{
			index = i,
			price = new[] { 10, 20, 40, 80, 160, 320, 640, 1280 },
			priceMulit = 1 + i / 10f,
			myName = new[] { "Upgrade " + i, "升级 " + i },
			pic = new Texture { name = "upgrade" + i }
		}).ToArray();
		// 5 waits for the app's review, 6 is all avatars, 7 is rate-us.
		um.iapItems = Enumerable.Range(0, 8).Select(i => new IAPItem
		{
			index = i,
			myName = new[] { "Pack " + i, "礼包 " + i },
			myPrice = "$0.99",
			isOnce = i == 6,
			needAppleReview = i == 5
		}).ToArray();
		// These rows are templates handed to the shop; the tests click the rows the shop keeps in
		// upgradeDisplayer and iapDisplayer.
		var row = Add<UpgradeDisplayer>("upgradeRow");
		row.buyBut = Button("buy", 0.8f, 0.3f, row.transform);
		row.nameText = Text("name", row.transform);
		row.itemPic = Add<GUITexture>("pic", row.transform);
		row.levelPic = Add<GUITexture>("level", row.transform);
		row.costText = Text("cost", row.transform);
		um.upgradeDisplayerPrefab = row;
		var iapRow = Add<IAPDisplayer>("iapRow");
		iapRow.buyBut = Button("buy", 0.8f, 0.3f, iapRow.transform);
		iapRow.nameText = Text("name", iapRow.transform);
		iapRow.priceText = Text("price", iapRow.transform);
		iapRow.buyText = Text("buyText", iapRow.transform);
		um.iapDisplayerPrefab = iapRow;
		um.upgradeItemRoot = new GameObject("upgradeItems").transform;
		um.iapItemRoot = new GameObject("iapItems").transform;
		um.starText = Text("stars");
		// On the 320 × 480 screen the zone covers y from 0 to 422 px. The back, switch and charge
		// buttons at y 0.9 start at 432 px, above it.
		um.touchZone = Button("touchZone", 0, 0, null, 320, 422);
		um.backBut = Button("back", 0, 0.9f);
		um.switchBut = Button("switch", 0.5f, 0.9f);
		um.switchPic = Pics("switch", 2);
		um.chargeBtn = Button("charge", 0.8f, 0.9f);

		var dialog = Add<CommonDialog>("buyStarDialog");
		// Both answer buttons are children of the dialog, so hiding the dialog recursively hides
		// them too.
		dialog.mButton1 = Button("yes", 0.2f, 0.5f, dialog.transform).gameObject;
		dialog.mButton2 = Button("no", 0.6f, 0.5f, dialog.transform).gameObject;
		dialog.mHanderlerObj = um.gameObject;
		dialog.mBtn1Msg = "onBuyStarYes";
		dialog.mBtn2Msg = "onBuyStarNo";
		um.buyStarDlg = dialog.gameObject;
		// The dialog and the success tip start hidden; the tests open the dialog with the charge
		// button and see the tip after a successful purchase.
		um.buyStarDlg.SetActiveRecursively(false);
		um.buySuccTip = Text("buySuccTip").gameObject;
		um.buySuccTip.SetActiveRecursively(false);
		Add<IAPManager>("IAPManager");
		Add<CSharpFuckFuckFuck>("bridge").upgradeManager = um.gameObject;
	}

	// A press and a release of mouse button 0 on the element, a frame each.
	public static void Click(GUIElement element)
	{
		// The click lands on the rectangle's centre: a 40 × 20 button at (0.5, 0.9) is pressed at
		// (180, 442).
		var r = element.GetScreenRect();
		Input.mousePosition = new Vector3(r.x + r.width / 2, r.y + r.height / 2, 0);
		// The press frame makes GetMouseButtonDown true and the release frame makes
		// GetMouseButtonUp true, so scripts that act on either one see the click.
		Input.mouse = true;
		Engine.Frame();
		Input.mouse = false;
		Engine.Frame();
	}

	/// <summary>
	/// The object joins the scene at once, but a script component starts only on the next frame. A
	/// null parent makes the object top-level, so the next level load destroys it.
	/// </summary>
	static T Add<T>(string name, Transform parent = null) where T : Component, new()
	{
		var g = new GameObject(name);
		g.transform.parent = parent;
		return g.AddComponent<T>();
	}

	static GUIText Text(string name, Transform parent = null)
	{
		return Add<GUIText>(name, parent);
	}

	/// <summary>
	/// x and y are fractions of the screen, and width and height are pixels: under a parent at the
	/// origin, (0.8, 0.3) on 320 × 480 starts at (256, 144).
	/// </summary>
	static GUITexture Button(string name, float x, float y, Transform parent = null, float width = 40, float height = 20)
	{
		var b = Add<GUITexture>(name, parent);
		b.transform.localPosition = new Vector3(x, y, 0);
		b.pixelInset = new Rect(0, 0, width, height);
		return b;
	}

	static Texture[] Pics(string name, int count)
	{
		return Enumerable.Range(0, count).Select(i => new Texture { name = name + i }).ToArray();
	}

	static AudioSource[] Sounds(string name, int count, Transform parent)
	{
		// The sources are children of parent, so they go when parent is destroyed.
		return Enumerable.Range(0, count).Select(i => Add<AudioSource>(name + i, parent)).ToArray();
	}

	static ParticleEmitter Emitter(string name, out Transform tf)
	{
		var e = Add<ParticleEmitter>(name);
		tf = e.transform;
		return e;
	}
}
