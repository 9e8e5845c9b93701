/*
 * Runs one play session. Awake picks the character and background from the saved selection,
 * applies saved upgrades to item odds and nearly freezes time. Start sets the static instance and
 * builds cumulative weight tables for items and characters. Update turns the highest camera height
 * into the score. CreatStar and PlayerTransform draw weighted picks from those tables, so they
 * need Start first. PlayerDied and OnDestroy write records and totals to preferences, and
 * OnDestroy restores time settings.
 */
using UnityEngine;

[System.Serializable]
public class GameManager : MonoBehaviour
{
     public Renderer playerRenderer;
     public int score = 0;
     public GUIText scoreText;
     public GUIText hiSoreText;
     public float scoreMul;
     public float cameraStart;
     public float highestCamera;
     public Transform cameraTF;
     
     public int starScore = 0;
     public int scorePreStar = 1;
     public GUIText starScoreText;
     public float starRate = 0.3f;
     public float[] itemRate;
     public GameObject[] itemObj;
     /// <summary>
     /// Running sums of itemRate built in Start; the last entry is the total weight CreatStar draws
     /// from.
     /// </summary>
     public float[] itemArray;
     public bool[] itemEat;
     
     public GameObject newStar;
     public GameObject starPerfab;
     
     public float transformDelay;
     
     /// <summary>
     /// Awake reads this many upgrade levels, so itemRate and upgradeEffect need at least this many
     /// entries; index 10 also scales starRate.
     /// </summary>
     public int totalUpgradeCount=11;
     public int[] upgradeLevel;
     public float[] upgradeEffect;
     
     public FrontBgManager bgManager;
     
     public static GameManager fuckMe;
     
     public ParticleEmitter PatEmitterCloud;
     public Transform PatTfCloud;
     
     public ParticleEmitter PatEmitterChangeCloud;
     public Transform PatTfChangeCloud;
     
     public ParticleEmitter PatEmitterStar;
     public Transform PatTfStar;
     
     public ParticleEmitter PatEmitterJumpStar;
     public Transform PatTfJumpStar;
     
     public ParticleEmitter PatEmitterExplo;
     public Transform PatTfExplo;
     
     public ParticleEmitter PatEmitterItemLight;
     public Transform PatTfItemLight;
     
     public ParticleEmitter [] ParEmitterDir;
     public Transform [] PatTfDir;
     
     public float fuelTime;
     public float magTime;
     public float timeScaleTime;
     public float lrFuckTime;
     public float udFuckTime;
     public float bubbleTime;
     public float bigTime;
     
     public ChacterData [] chacters;
     public bool [] chactersUnlock;
     /// <summary>
     /// Running sums of character odds with entry 0 fixed at 0, so the search in PlayerTransform
     /// never stops at index 0.
     /// </summary>
     public float [] chacterArray;
     public int curChar=1;
     
     /// <summary>
     /// Shared scratch counter reused by most methods, each resetting it before use.
     /// </summary>
     public int i;
     public int j;
     
     public float foo;
     public Vector3 tempVector3;
     /// <summary>
     /// Frames left before the share post; ShareOnTwitter sets it and Update counts it down.
     /// </summary>
     public int twitterCountDown;
     
    public GameObject showPic;
    public GameObject showTitle;
    public void Awake () 
    {
	    // A saved selection of 1, also the default, gives a random scene; any other value uses
	    // that character's group for the scene and its texture for the player.
	    i = PlayerPrefs.GetInt("takoSelect",1);
	    
	    if(i == 1)
	    {
	    	GlobalData.sceneType = Random.Range(0,7);
	    	
	    	bgManager.IntiBg(GlobalData.sceneType);
	    }
	    else
	    {
			curChar = i;
	    	
	    	GlobalData.sceneType = chacters[i].group;
	    	bgManager.IntiBg(GlobalData.sceneType);
	    	
	    	playerRenderer.material.mainTexture = chacters[i].pic;
	    }
	    
	    upgradeLevel = new int[totalUpgradeCount];
	    
	     i = 0;
	     while(i<totalUpgradeCount)
	     {
	     	upgradeLevel[i] = PlayerPrefs.GetInt("upgradeLevel"+i);
	     	
	     	// Example: rate 0.2, level 3, effect 0.5 gives 0.2*(1+1.5)=0.5.
	     	itemRate[i] = itemRate[i]*(1+upgradeLevel[i]*upgradeEffect[i]);//升级对物品的概率影响
	        
	        i++;
	     }
	     
	     // Example: level 2 turns 0.3 into 0.3*1.2=0.36.
	     starRate *= 1+upgradeLevel[10] * 0.1f;//升级对正餐概率的影响
	     
	     // Time starts almost frozen; OnDestroy sets it back to 1.
	     Time.timeScale = 0.0001f;
     }
     
     public void Start () 
     {
     fuckMe = this;
     
     cameraStart = cameraTF.position.y;
     highestCamera = cameraStart;
     
     i = PlayerPrefs.GetInt("hiscore");
     hiSoreText.text = "High-Score : "+i; 
     
     // Example: rates 2, 1, 3 give 2, 3, 6, and CreatStar then draws from 0 to 6.
     itemArray = new float[itemRate.Length];
     itemArray[0] = itemRate[0];
     i = 1;
     while(i < itemArray.Length)
     {
  		itemArray[i] = itemArray[i-1] + itemRate[i];
  		i++;
  	 }
  	 
     itemEat = new bool[itemRate.Length];
     
     chacterArray = new float[chacters.Length];
     chactersUnlock = new bool[chacters.Length];
     chacterArray[0] = 0;
     i = 1;
     while(i < chacterArray.Length)
     {
  		chacterArray[i] = chacterArray[i-1] + chacters[i].odd;
  		i++;
  	 }
  	 
  	 Screen.sleepTimeout = 0;
  	 
  	 GlobalData.PlayBGM(Random.Range(1,3));
  	 	
     }
     
     public void Update()
    {
    	if(cameraTF.position.y > highestCamera)
    	{
    		highestCamera = cameraTF.position.y;
    	}
		
		// Only the highest height counts, so falling never lowers the score; 12.5 units above
		// start with scoreMul 10 gives 125.
		score = (int)((highestCamera-cameraStart)*scoreMul);
		
		scoreText.text = "" + score;
		starScoreText.text = ""+starScore;
		
		if( magTime > 0 )
		{
			magTime -= Time.deltaTime;
		}
		if(twitterCountDown > 0)
		{
			twitterCountDown -= 1;
			// The post happens on the second Update after ShareOnTwitter, not during that call.
			if(twitterCountDown<=0)
			{
				GlobalData.PostOnTwitter("I jumped "+score+" feet in Cos! Tako Jump. It's available at http://itunes.apple.com/app/idYOUR_APP_ID");
			}
		}
    }
    
  	public void OnDestroy()
  	{
  		// Only unlocks set this session are written; saved flags are never cleared here.
  		i = 0;
  		while(i < chactersUnlock.Length)
  		{
  			if(chactersUnlock[i])
  				PlayerPrefs.SetInt("chactersUnlock"+i,1);
  				
  			i++;
  		}
  		
  		// Adds this session's stars to the saved total, apart from totalEarnedStar written in
  		// PlayerDied.
  		PlayerPrefs.SetInt("totalStar" , PlayerPrefs.GetInt("totalStar") + starScore);
  		
  		
  		// Restores normal speed and a 0.02 fixed step for the next scene.
  		Time.timeScale = 1.0f;
  		Time.fixedDeltaTime = 0.02f;
  		GlobalData.StopBGM();
  	}
  	
  	public Texture PlayerTransform()
  	{
  		// Example: odds 0, 2, 1, 3 give sums 0, 2, 3, 6; foo 2.5 stops at index 2. A character
  		// with odd 0 is never chosen by the search itself.
  		foo = Random.Range(0, chacterArray[chacterArray.Length-1]);
  		i=0;
  		while(i < chacterArray.Length)
  		{
  			if(foo < chacterArray[i])
  			{
  				break;
  			}
  			i++;
  		}
  		// Picking the current character moves on to the next index, wrapping to 1.
  		if(i == curChar)
  		{
  			i++;
  			if(i >= chacters.Length)
  			{
  				i = 1;
  			}
  		}
  		curChar = i;
  		GlobalData.sceneType = chacters[i].group;
  		bgManager.ChangeBackBg(GlobalData.sceneType);
  		// Unlock is kept for this session and saved in OnDestroy.
  		chactersUnlock[i] = true;
  		
  		return chacters[i].pic;
  	}
  	
  	public Texture GetChacterPic(int index)
  	{
  		return chacters[index].pic;
  	}
  	
  	public void PlayerDied()
  	{
  		// Shows the saved best and replaces it only when this run beats it; stars follow the same
  		// steps below.
  		i = PlayerPrefs.GetInt("hiscore");
  		
  		GravTest.fuckMe.overHiScore.text = ""+i;
  		if(score > i)
  		{
  			PlayerPrefs.SetInt("hiscore" , score);
  			i = score;
  			GravTest.fuckMe.overHiScore.text = ""+score;
  		}
  		GMCommitScore(score);
  		
		i = PlayerPrefs.GetInt("histar");
		
		GravTest.fuckMe.overHiStar.text = ""+i;
  		if(starScore > i)
  		{
  			PlayerPrefs.SetInt("histar" , starScore);
  			
  			GravTest.fuckMe.overHiStar.text = ""+starScore;
  		}
  		
  		
  		GravTest.fuckMe.overScore.text = ""+score;
  		GravTest.fuckMe.overStar.text = ""+starScore;
  		
  		GlobalData.StopBGM();
  		GlobalData.PlaySFX(1);
  		
  		GlobalData.SubmitHiScore(score);
  		
  		i = PlayerPrefs.GetInt("totalEarnedStar");
  		i += starScore;
  		PlayerPrefs.SetInt("totalEarnedStar" , i);
  		
  		// Counts the true entries of itemEat and passes that count with the score and stars.
  		int num = 0;
  		i=0;
  		while(i < itemEat.Length)
  		{
  			if(itemEat[i])
  				num ++;
  			i++;
  		}
  		GlobalData.TrackPlayOver(score,starScore,num);
  	}
  	public void GMCommitScore(int tScore)
  	{
  		
  	}
  	public void ShareOnFB()
  	{
  		GlobalData.PostOnFacebook("I jumped "+score+" feet!");
  	}
  	
  	public void ShareOnTwitter()
  	{
  		twitterCountDown = 2;
  	}
  	
  	/// <summary>
  	/// Adds scorePreStar, 1 by default; the overload below adds a given amount.
  	/// </summary>
  	public void EatStar()
  	{
  		starScore += scorePreStar;
  	}
  	
  	public void EatStar(int amount)
  	{
  		starScore += amount;
  	}
  	
  	public void CreatStar( Vector3 pos)
  	{
  		
  		// An item spawns only with chance starRate, and its type comes from the same cumulative
  		// search as PlayerTransform, where index 0 can be picked.
  		if(Random.Range(0f, 1f) < starRate)
  		{
  			// Each spawn lowers transformDelay by one.
  			transformDelay -= 1;
  			foo = Random.Range(0, itemArray[itemArray.Length-1]);
  			i=0;
  			while(i < itemArray.Length)
  			{
  				if(foo < itemArray[i])
  				{
  					break;
  				}
  				i++;
  			}
  			newStar = (GameObject)Instantiate(itemObj[i]);
  			newStar.transform.position = pos;
  		}
  	}
  	
	public void CallCloud(Vector3 pos, int amount)
	{
		PatTfCloud.position = pos;
		PatEmitterCloud.Emit(amount);
	}
	
	public void CallStar(Vector3 pos, int amount)
	{
		PatTfStar.position = pos;
		PatEmitterStar.Emit(amount);
	}
	public void CallJumpStar(Vector3 pos, int amount)
	{
		PatTfJumpStar.position = pos;
		PatEmitterJumpStar.Emit(amount);
	}
	public void CallExplo(Vector3 pos)
	{
		PatTfExplo.position = pos;
		PatEmitterExplo.Emit(1);
	}
	public void CallItemLight(Vector3 pos)
	{
		PatTfItemLight.position = pos;
		PatEmitterItemLight.Emit(1);
	}
  	
	public void CallChangeCloud(Vector3 pos)
	{
		// Keeps the emitter's z and moves only x and y before emitting 10 particles.
		Vector3 cloudPos = PatTfChangeCloud.position;
		cloudPos.x = pos.x;
		cloudPos.y = pos.y;
		PatTfChangeCloud.position = cloudPos;
		PatEmitterChangeCloud.Emit(10);
	}
  	
  	/// <summary>
  	/// type indexes both PatTfDir and ParEmitterDir; the emitter's up axis is aimed from pos toward
  	/// target, then one particle is emitted.
  	/// </summary>
  	public void CallPatWithDir(Vector3 pos,Vector3 target,int type)
  	{
  		tempVector3 = target-pos;
  		PatTfDir[type].position = pos;
  		PatTfDir[type].up = tempVector3;
  		ParEmitterDir[type].Emit(1);
  	}
  	
  	   
}
