using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// One engine runs the scenes that the example builds; each test opens its own.
public class GameTests
{
	public GameTests()
	{
		GlobalData.enableMusic = GlobalData.enableSound = false;
		GlobalData.langType = 0;
	}

	static T Find<T>(string name) where T : class
	{
		return GameObject.Find(name).GetComponent<T>();
	}

	static GameManager Round()
	{
		Scenes.Open("maingame");
		Engine.Frame();
		return GameManager.fuckMe;
	}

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
		Assert.Equal("logo", Application.loadedLevelName);
		Engine.Frame();
		Engine.Frame();
		Assert.Equal("menu", Application.loadedLevelName);
	}
}
