/*
 * Drives the shop scene, which has two scrolling pages: upgrades bought with stars, and in-app
 * items. Start loads stars, levels and ownership from PlayerPrefs. It builds one displayer row per
 * item under each page root, then hides the in-app page. Each Update coasts and springs the active
 * page, turns mouse or first-touch input into a touch phase, and hands that to dealcontrol.
 * dealcontrol handles back, page switching, the star dialog, drag scrolling and tap-to-buy.
 * OnDestroy writes the state back.
 */
using UnityEngine;

public class UpgradeManager : MonoBehaviour {
	
	//public static var
	public static UpgradeManager fuckMe;
	/// <summary>
	/// Set by the focus and pause callbacks and cleared when a non-rate in-app row is tapped;
	/// AddStar and BuyAllAvatar act only while this or notJB is true.
	/// </summary>
	public static bool lostFocus;
	public static bool notJB = false;
	
	//Level
	public Texture[] levelPic;
	
	//upgradeItem Data
	public UpgradeItem[] upgradeItems;
	public IAPItem[] iapItems;
	
	/// <summary>
	/// Parallel to upgradeItems by position; a level also indexes levelPic, which therefore needs
	/// maxLevel + 1 entries.
	/// </summary>
	public int[] upgradeLevel;
	public bool[] iapHave;
	
	/// <summary>
	/// Each item's price array is read at indices 0 to maxLevel - 1.
	/// </summary>
	public int maxLevel = 8;
	/// <summary>
	/// A cost of -1 marks an upgrade at maxLevel.
	/// </summary>
	public int[] upgradeCost;
	
	//UpgradeDisplayer
	public UpgradeDisplayer[] upgradeDisplayer;
	public UpgradeDisplayer upgradeDisplayerPrefab;
	
	//IAPDisplayer
	public IAPDisplayer[] iapDisplayer;
	public IAPDisplayer iapDisplayerPrefab;
	
	
	//PositionData
	public Transform upgradeItemRoot;
	public Transform iapItemRoot;
	
	public float startY = -0.25f;
	public float lineHeight = 0.125f;
	public float curY = -0.25f;
	/// <summary>
	/// Lower scroll limit of the upgrade root; the upper limit is 0.
	/// </summary>
	public float maxY;
	
	public float iapcurY = -0.25f;
	public float iapmaxY;
	
	public int totalStar;
	
	public GameObject buyStarDlg;
	public GameObject buySuccTip;
	
	
	
	
	public float screenX;
	public float screenY;
	
	/// <summary>
	/// Touch heights are stored divided by screen height, so they lie between 0 and 1.
	/// </summary>
	public float lastTouchY;
	public float lastLastTouchY;
	
	public float thisFrameMove;
	/// <summary>
	/// Set to 2 by every touch inside touchZone; while it is above zero, Update does not coast the
	/// page.
	/// </summary>
	public int lastFrameInTouchZone = 0;
	
	/// <summary>
	/// Stays true while the touch has moved 0.006 of screen height or less from where it began; a
	/// release buys only while it is true.
	/// </summary>
	public bool enableSelect;

	/// <summary>
	/// 0 selects the upgrade page and 1 the in-app page.
	/// </summary>
	public int controlPhase = 0;

		
	public bool notonmob;
	
	public Vector2 touchpoint;
	public Vector2 lasttouchpoint;
	public TouchPhase touchphase;
	public int lasttouchcount;
	public bool didntmove;
	public bool lasttouchongui;
	public int touchphasetoint;
	
	
	
	public GUIText starText;
	
	public GUITexture touchZone;
	public GUITexture backBut;
	
	public GUITexture switchBut;
	public Texture[] switchPic;
	
	public GUITexture chargeBtn;
	
	/// <summary>
	/// These pairs are indexed by GlobalData.langType, so the language index must be 0 or 1.
	/// </summary>
	public string[] buyString = new string[] {"Buy", "购入"};
	public string[] noStarTitle = new string[] {"Short on Stars", "星星不够了"};
	public string[] noStarText = new string[] {"Do you want to get more?", "你想要更多星星吗?"};
	
	public string[] rateUsText = new string[] {"Rate us", "评价我们"};
	public string[] freeText = new string[] {"Free", "免费"};

	public string[] iapCrackTitle = new string[] {"Sorry", "很抱歉"};
	public string[] iapCrackText = new string[] {"We cannot identify your purchase request. Please check your internet connection and remove all the illegal plugins.", "内购验证失败，请检查您的网络连接并移除可能造成内购失败的非法插件。"};

	
	private string[] UmengEventStr = new string[] {
		"BuySuperDonut",
		"BuyMorpher",
		"BuyActionMagnet",
		"BuyRampager",
		"BuySprinter",
		"BuySpeedup",
		"BuySpeeddown",
		"BuyUDOverturner",
		"BuyLROverturner",
		"BuyStarCatalyzer"
	};
	
	/// <summary>
	/// A shared loop counter used by Start, OnDestroy and dealcontrol.
	/// </summary>
	public int i;
	public float foo;
	public Rect temprect;
	public GameObject tempObj;
	
	public void Start () {
		notJB = false;
		fuckMe = this;
		
		controlPhase = 0;

		if ( (Application.platform == RuntimePlatform.Android) || (Application.platform == RuntimePlatform.IPhonePlayer) )
			notonmob = false;
		else
			notonmob = true;
		
		screenX = Screen.width;
		screenY = Screen.height;
		
		
		// PlayerPrefs returns 0 for a missing key, so a first run starts with no stars and level 0
		// everywhere.
		totalStar = PlayerPrefs.GetInt("totalStar");
		
		starText.text = "" + totalStar;
		
		upgradeLevel = new int[upgradeItems.Length];
		upgradeDisplayer = new UpgradeDisplayer[upgradeItems.Length];
		upgradeCost = new int[upgradeItems.Length];
		
		// For example, 12 items with lineHeight 0.125 give -(7)(0.125) = -0.875; with five or
		// fewer items, maxY is zero or above.
		maxY = -( upgradeItems.Length - 5 )*lineHeight;
		
		
		curY = startY;
		
		for( i = 0; i < upgradeItems.Length ; i++ )
		{
			
			// The key uses the item's own index field, not its array position; index 3 gives
			// "upgradeLevel3".
			upgradeLevel[i] = PlayerPrefs.GetInt( "upgradeLevel" + upgradeItems[i].index );
			
			// The cost is truncated to an int; for example, a price of 150 with a multiplier of
			// 1.5 gives 225.
			if( upgradeLevel[i] < maxLevel )
				upgradeCost[i] = (int)(upgradeItems[i].price[upgradeLevel[i]] * upgradeItems[i].priceMulit);
			else
				upgradeCost[i] = -1;
			
			tempObj = (GameObject)Instantiate( upgradeDisplayerPrefab.gameObject );
			
			// Rows stack upward from startY in steps of lineHeight. The world y is set before
			// parenting, and parenting keeps it.
			Vector3 itemPos = tempObj.transform.position;
			itemPos.y = curY;
			tempObj.transform.position = itemPos;
			tempObj.transform.parent = upgradeItemRoot;
			curY += lineHeight;
			upgradeDisplayer[i] = tempObj.GetComponent<UpgradeDisplayer>();
			
			upgradeDisplayer[i].Inti( upgradeItems[i].myName[GlobalData.langType], upgradeItems[i].pic , levelPic[upgradeLevel[i]], upgradeCost[i]);
		}
		
		
		GlobalData.PlayBGM(0);
		
		//IAP
		
		
		iapHave = new bool[iapItems.Length] ;
		iapDisplayer = new IAPDisplayer[iapItems.Length];
		
		iapmaxY = -( iapItems.Length - 5 )*lineHeight;
		
		iapcurY = startY;
		
		for( i = 0; i < iapItems.Length ; i++ )
		{
			// A skipped item keeps iapHave false, leaves its iapDisplayer slot null and uses no
			// row height.
			if (iapItems[i].needAppleReview && !GlobalData.appleReviewed)
			{
				continue;
			}
			
			if( PlayerPrefs.GetInt( "iapHave" + iapItems[i].index ) != 0 )
				iapHave[i] = true;
			
			
			tempObj = (GameObject)Instantiate( iapDisplayerPrefab.gameObject );
			Vector3 itemPos = tempObj.transform.position;
			itemPos.y = iapcurY;
			tempObj.transform.position = itemPos;
			tempObj.transform.parent = iapItemRoot;
			iapcurY += lineHeight;
			iapDisplayer[i] = tempObj.GetComponent<IAPDisplayer>();
			
			// Index 7 shows rate text in the price place and a free label; other owned one-time
			// items read "brought".
			if( i != 7 )
			{
				if( iapHave[i] && iapItems[i].isOnce )
					iapDisplayer[i].Inti( iapItems[i].myName[GlobalData.langType], iapItems[i].myPrice , "brought");	
				else
					iapDisplayer[i].Inti( iapItems[i].myName[GlobalData.langType], iapItems[i].myPrice , buyString[GlobalData.langType]);
			}
			else
			{
				if( iapHave[7] )
					iapDisplayer[i].Inti(  iapItems[i].myName[GlobalData.langType], rateUsText[GlobalData.langType], "brought");
				else
					iapDisplayer[i].Inti(  iapItems[i].myName[GlobalData.langType], rateUsText[GlobalData.langType], freeText[GlobalData.langType] );
			}
			
		}
		// The in-app page starts hidden until toIAP(true).
		iapItemRoot.gameObject.SetActiveRecursively( false );
		
	}
	
	public void Update () 
	{
		// While a touch was inside the zone within the last two frames, the finger moves the page
		// and coasting waits.
		if (lastFrameInTouchZone > 0)
		{
			lastFrameInTouchZone--;
		}
		else 
		{
			if (controlPhase == 0)
			{
				Vector3 upgradePos = upgradeItemRoot.position;
				upgradePos.y += thisFrameMove;
				upgradeItemRoot.position = upgradePos;
				// Momentum decays toward zero; at 60 fps the factor is 5/60, about 0.083, so each
				// frame keeps about 92% of the speed.
				thisFrameMove = Mathf.Lerp(thisFrameMove, 0, Time.deltaTime*5);
			}
			else if (controlPhase == 1)
			{
				Vector3 iapPos = iapItemRoot.position;
				iapPos.y += thisFrameMove;
				iapItemRoot.position = iapPos;
				thisFrameMove = Mathf.Lerp(thisFrameMove, 0, Time.deltaTime*5);
			}
		}
		// A root past maxY or above 0 eases back toward that limit at a rate of deltaTime * 8;
		// both roots are checked even while hidden.
		if (upgradeItemRoot.position.y <= maxY)
		{
			Vector3 upgradePos = upgradeItemRoot.position;
			upgradePos.y = Mathf.Lerp(upgradePos.y, maxY, Time.deltaTime*8 );
			upgradeItemRoot.position = upgradePos;
		}
		else if(upgradeItemRoot.position.y >= 0) 
		{
			Vector3 upgradePos = upgradeItemRoot.position;
			upgradePos.y = Mathf.Lerp(upgradePos.y, 0, Time.deltaTime*8  );
			upgradeItemRoot.position = upgradePos;
		}

		if (iapItemRoot.position.y <= iapmaxY)
		{
			Vector3 iapPos = iapItemRoot.position;
			iapPos.y = Mathf.Lerp(iapPos.y, iapmaxY, Time.deltaTime*8 );
			iapItemRoot.position = iapPos;
		}
		else if(iapItemRoot.position.y >= 0)
		{
			Vector3 iapPos = iapItemRoot.position;
			iapPos.y = Mathf.Lerp(iapPos.y, 0, Time.deltaTime*8  );
			iapItemRoot.position = iapPos;
		}


	

		if ( notonmob )
		{
			touchpoint = Input.mousePosition;
			
			// Mouse emulation: no button gives Canceled, and a held button gives Stationary or
			// Moved by comparing positions. Press and release frames override this with Began or
			// Ended. Canceled frames are not dispatched.
			touchphase = TouchPhase.Canceled;
			if( Input.GetMouseButton(0) )
				if(touchpoint == lasttouchpoint)
					touchphase = TouchPhase.Stationary;
				else
					touchphase = TouchPhase.Moved;
			
			
			if ( Input.GetMouseButtonDown(0) )
				touchphase = TouchPhase.Began;
			if ( Input.GetMouseButtonUp(0) )
				touchphase = TouchPhase.Ended;
				
			if( touchphase != TouchPhase.Canceled  )
				dealcontrol();
			
			lasttouchpoint = touchpoint;
		}
		else
		{
			if(Input.touchCount > 0)
			{
				// Only the first touch is used.
				touchpoint = Input.touches[0].position;
				touchphase = Input.touches[0].phase;
				dealcontrol();
			}
		}
		
	}
	
	public void OnDestroy()
	{
		PlayerPrefs.SetInt("totalStar" , totalStar);
		
		for( i = 0; i < upgradeItems.Length ; i++ )
		{
			PlayerPrefs.SetInt( "upgradeLevel" + upgradeItems[i].index , upgradeLevel[i] );
		}
		
		for( i = 0; i < iapItems.Length ; i++ )
		{
			// Ownership is only ever written as 1 here, so a saved purchase is never cleared.
			if( iapHave[i] )
				PlayerPrefs.SetInt( "iapHave" + iapItems[i].index , 1 );
		}
		
		
		PlayerPrefs.Save();

	}
	
	public void OnApplicationFocus()
	{ 
		lostFocus = true;
	}
	public void OnApplicationPause()
	{ 
		
		lostFocus = true;
	}
	
	public void dealcontrol()
	{
		// No input is handled while the star dialog is open or a purchase is in progress.
		if (buyStarDlg.active)
			return;
	

		if (IAPManager.mInstance.IsProcessing() == true)
			return;
	
		// Maps the phase to 1 for press, 2 for move or hold, 3 for release, and 0 for anything
		// else.
		touchphasetoint = 0; // canceled
		if(touchphase == TouchPhase.Began)
			touchphasetoint = 1;
		else if( touchphase == TouchPhase.Moved || touchphase == TouchPhase.Stationary )
			touchphasetoint = 2;
		else if( touchphase == TouchPhase.Ended )
			touchphasetoint = 3;
			
			
		if( isingui(backBut) && touchphasetoint == 1 ){
			GlobalData.PlaySFX(0);	
			
			// The return goes to maingame only when an object named GlobalCfg exists and the
			// return type is the game, and the type is reset to the main menu. Otherwise it goes
			// to menu.
			if( (GameObject.Find("GlobalCfg") != null) && (GlobalCfg.mInstance.GetShopReturnType() == EShopReturnType.ESRT_Game))
			{
				GlobalCfg.mInstance.SetShopReturnType(EShopReturnType.ESRT_MainMenu);
				Application.LoadLevel("maingame");
			}
			else
			{
				Application.LoadLevel("menu");	
			}
			return;
		}

		if( controlPhase == 0)	
		{
			if( isingui(touchZone) )
			{
				// In the first frame inside the zone, the start height is recorded and selection
				// enabled. Later frames keep the counter at 2. Once the finger moves past 0.006 of
				// screen height from the start (about 6 px on a 960 px screen), selection turns
				// off. From then on, each frame moves the root by the change since the last frame.
				if(lastFrameInTouchZone > 0)
				{
					lastFrameInTouchZone = 2;
					if( enableSelect )
					{
						if( Mathf.Abs(lastTouchY - touchpoint.y / screenY) > 0.006f )
							enableSelect = false;
					}
					else
					{
						thisFrameMove = touchpoint.y / screenY - lastTouchY;
						lastLastTouchY = lastTouchY;
						lastTouchY = touchpoint.y / screenY;
						
						Vector3 upgradePos = upgradeItemRoot.position;
						upgradePos.y += thisFrameMove;
						upgradeItemRoot.position = upgradePos;
			
					}
				}
				else
				{
					lastFrameInTouchZone = 2;
					enableSelect = true;
					thisFrameMove = 0;
					lastTouchY = touchpoint.y / screenY;
					lastLastTouchY = lastTouchY;
				}
				
				// On a release without a drag, every row's buy button is hit-tested. A maxed row
				// or a shortage of stars changes nothing, but the sound still plays.
				if( touchphasetoint == 3 && enableSelect)
				{
					for( i = 0; i < upgradeDisplayer.Length; i++)
						if( isingui(upgradeDisplayer[i].buyBut) )
						{
							if(upgradeLevel[i] >= maxLevel )
							{
							
							}
							else if( totalStar >= upgradeCost[i] )
							{
								totalStar -= upgradeCost[i];
								starText.text = "" + totalStar;
								upgradeLevel[i] = upgradeLevel[i] + 1;
								// Reaching maxLevel sets the cost to -1; for example, level 7
								// becoming 8 shows levelPic[8].
								if( upgradeLevel[i] < maxLevel )
									upgradeCost[i] = (int)(upgradeItems[i].price[upgradeLevel[i]] * upgradeItems[i].priceMulit);
								else
									upgradeCost[i] = -1;
								upgradeDisplayer[i].Inti( upgradeItems[i].myName[GlobalData.langType] , upgradeItems[i].pic , levelPic[upgradeLevel[i]] , upgradeCost[i]);
							}
							GlobalData.PlaySFX(0);
						}
							
				}
			
			}
			
			
			// The switch and charge buttons respond on press, even outside touchZone.
			if(touchphasetoint == 1)
			{
				if( isingui(switchBut) ) //switch page
				{
					GlobalData.PlaySFX(0);
					toIAP(true);
				}
				
				if( isingui(chargeBtn) )
				{
					// While the dialog is active, dealcontrol returns early until onBuyStarYes or
					// onBuyStarNo hides it.
					buyStarDlg.SetActiveRecursively( true );
					GlobalData.PlaySFX(0);
				}
			}
		}
		else if( controlPhase == 1)
		{
			
			if( isingui(touchZone) )
			{
				if(lastFrameInTouchZone > 0)
				{
					lastFrameInTouchZone = 2;
					if( enableSelect )
					{
						if( Mathf.Abs(lastTouchY - touchpoint.y / screenY) > 0.006f )
							enableSelect = false;
					}
					else
					{
						thisFrameMove = touchpoint.y / screenY - lastTouchY;
						lastLastTouchY = lastTouchY;
						lastTouchY = touchpoint.y / screenY;
						
						Vector3 iapPos = iapItemRoot.position;
						iapPos.y += thisFrameMove;
						iapItemRoot.position = iapPos;
			
					}
				}
				else
				{
					lastFrameInTouchZone = 2;
					enableSelect = true;
					thisFrameMove = 0;
					lastTouchY = touchpoint.y / screenY;
					lastLastTouchY = lastTouchY;
				}
				
				if( touchphasetoint == 3 && enableSelect)
				{
					// A row must exist, since review-skipped items are null, and its buy button
					// must be active.
					for( i = 0; i < iapDisplayer.Length; i++)
						if( (iapDisplayer[i] != null) && isingui(iapDisplayer[i].buyBut) && iapDisplayer[i].buyBut.gameObject.active )
						{
							
							//IAP
							if( i == 7)
							{
								// The rate row is marked owned and saved at once, and grants 1000
								// stars.
								Application.OpenURL("http://itunes.apple.com/app/idYOUR_APP_ID");
								iapHave[7] = true;	
								PlayerPrefs.SetInt( "iapHave7" , 1 );
								iapDisplayer[i].Inti( iapItems[i].myName[GlobalData.langType], rateUsText[GlobalData.langType] , "brought");
								totalStar += 1000;
								starText.text = "" + totalStar;
								
							}
							else
							{
								GlobalData.PlaySFX(0);
								// Other rows only play the sound and clear lostFocus, so AddStar
								// and BuyAllAvatar wait until a focus or pause callback sets it
								// again, unless notJB is true.
								lostFocus = false;	
								
							}
							
						}
							
				}
			
			}
			
			
			if(touchphasetoint == 1)
			if( isingui(switchBut) ) //switch page
			{
				GlobalData.PlaySFX(0);
				toIAP(false);
			}
		}			
	}
	
	/// <summary>
	/// true shows the in-app page and false the upgrade page; switchPic needs two textures.
	/// Clearing thisFrameMove stops momentum from carrying over to the other page.
	/// </summary>
	public void toIAP(bool bol)
	{
				
		if(bol)
		{
			upgradeItemRoot.gameObject.SetActiveRecursively( false );
			iapItemRoot.gameObject.SetActiveRecursively( true );
			switchBut.texture = switchPic[1];
			controlPhase = 1;			
		}
		else
		{
			upgradeItemRoot.gameObject.SetActiveRecursively( true );
			iapItemRoot.gameObject.SetActiveRecursively( false );
			switchBut.texture = switchPic[0];
			controlPhase = 0;						
		}
		thisFrameMove = 0;
	}

	public void AddStar( int count )
	{
		// Otherwise the stars are ignored; they are saved only by OnDestroy.
		if (lostFocus || notJB)
		{
			totalStar += count;
			starText.text = "" + totalStar;
		}
	}
	
	public void BuyAllAvatar()
	{
		if (lostFocus || notJB)
		{
			PlayerPrefs.SetInt( "AllAvatar" , 1 );
			// Uses fixed index 6, so iapItems needs at least seven entries, and row 6 must have
			// been built in Start.
			iapHave[6] = true;	
			PlayerPrefs.SetInt( "iapHave6" , 1 );
			iapDisplayer[6].Inti(  iapItems[6].myName[GlobalData.langType], iapItems[6].myPrice , "brought");	
		}
	
	}
	
	public bool isingui(GUIElement guitransform)
	{
		// Compares the GUI element's screen rect with the stored touchpoint, both in screen
		// pixels.
		temprect = guitransform.GetScreenRect();
		return temprect.Contains(new Vector2( touchpoint.x , touchpoint.y) );
	}
	
	public bool isinguirect(Rect guirect)
	{
		return guirect.Contains(new Vector2( touchpoint.x , touchpoint.y) );
	}
	
	
	public Vector3 isinguiwithpos( GUIElement guitransform)
	{
		temprect = guitransform.GetScreenRect();
		// Returns the offset from the touch to the rect's centre, or zero outside; a touch at the
		// exact centre also gives zero. For example, x 100, width 40 and touch x 110 give 100 + 20
		// - 110 = 10.
		if(temprect.Contains(new Vector2( touchpoint.x , touchpoint.y) ))
			return new Vector3( temprect.x + temprect.width/2 - touchpoint.x , temprect.y + temprect.height/2 - touchpoint.y , 0);
		else
			return Vector3.zero;
	}
	
	public Vector3 isinguirectwithpos(Rect guirect)
	{
		if(guirect.Contains(new Vector2( touchpoint.x , touchpoint.y) ))
			return new Vector3( guirect.x + guirect.width/2 - touchpoint.x , guirect.y + guirect.height/2 - touchpoint.y , 0);
		else
			return Vector3.zero;
	}
	
	public Vector3 inguipos(Rect guirect)
	{
		// Same offset as isinguirectwithpos, without the containment test.
		return new Vector3( guirect.x + guirect.width/2 - touchpoint.x , guirect.y + guirect.height/2 - touchpoint.y , 0);
	}

	public void OnBuy200StarSucc()
	{
		// Adds 2000 stars and saves them at once instead of waiting for OnDestroy.
		totalStar += 2000;
		PlayerPrefs.SetInt("totalStar" , totalStar);
		starText.text = "" + totalStar ;

		// Switching the tip off then on re-enables it even if it is already showing.
		buySuccTip.SetActiveRecursively( false );
		buySuccTip.SetActiveRecursively( true );
	
	}
	
	public void onBuyStarYes()
	{
		// Processing stays true, blocking dealcontrol, until something clears it.
		IAPManager.mInstance.SetProcessing(true);
		TencentMgr.Instance.Buy200Stars();

		buyStarDlg.SetActiveRecursively( false );
		GlobalData.PlaySFX(0);
		
		
	}
	
	public void onBuyStarNo()
	{
		// Clearing processing lets dealcontrol handle touches again.
		IAPManager.mInstance.SetProcessing(false);
		buyStarDlg.SetActiveRecursively( false );
		GlobalData.PlaySFX(0);
	}
}
