/*
 * Holds where the shop and the avatar room should return to. Start stores the instance in
 * mInstance and resets both targets to the main menu; callers then read or change them through the
 * getter and setter pairs.
 */
using UnityEngine;

public class GlobalCfg : MonoBehaviour {
	/// <summary>
	/// Null until Start has run on some instance.
	/// </summary>
	public static GlobalCfg mInstance;
	
	private EShopReturnType mShopReturnType;
	private EShopReturnType mAvatarRoomReturnType;
	
	// Use this for initialization
	public void Start () {
		mInstance = this;
		
		mShopReturnType = EShopReturnType.ESRT_MainMenu;
		mAvatarRoomReturnType = EShopReturnType.ESRT_MainMenu;
	}
	
	// Update is called once per frame
	public void Update () {
	
	}
	
	public void SetShopReturnType( EShopReturnType type)
	{
		mShopReturnType = type;
	}
	
	public EShopReturnType GetShopReturnType()
	{
		return mShopReturnType;
	}
	
	public void SetAvatarReturnType( EShopReturnType type)
	{
		mAvatarRoomReturnType = type;
	}
	
	public EShopReturnType GetAvatarReturnType()
	{
		return mAvatarRoomReturnType;
	}
}
