/*
 * Runs a modal dialog with up to three GUITexture buttons. Start picks the input path, so it must
 * run before Update matters. Each frame, Update waits for a lift of the first touch on Android or
 * iPhone, or a Fire1 release elsewhere. It hit-tests that screen point against each assigned
 * button. On a hit, it sends that button's message name to the handler object and deactivates the
 * dialog's whole hierarchy. While no handler is set, all input is ignored.
 */
using UnityEngine;

public class CommonDialog : MonoBehaviour {
	public GameObject mButton1;
	public GameObject mButton2;
	public GameObject mButton3;
	
	/// <summary>
	/// Receives SendMessage with mBtn1Msg, mBtn2Msg or mBtn3Msg, matched by button position.
	/// </summary>
	public GameObject mHanderlerObj;
	public string mBtn1Msg;
	public string mBtn2Msg;
	public string mBtn3Msg;
	
	private bool mbMobileDevice;

	// Use this for initialization
	public void Start () {
		if( (Application.platform == RuntimePlatform.Android) || (Application.platform == RuntimePlatform.IPhonePlayer) )
			mbMobileDevice = true;
		else
			mbMobileDevice = false;
	}
	
	// Update is called once per frame
	public void Update () {

		if( mHanderlerObj == null ) return;
		
		if( mbMobileDevice )
		{
			if( Input.touchCount > 0 )
			{
				if( Input.GetTouch(0).phase == TouchPhase.Ended )
				{
					// Only touch 0 is read; z is zeroed because HitTest works on screen x and y.
					Vector3 mousePos = new Vector3( Input.GetTouch(0).position.x, Input.GetTouch(0).position.y, 0 );
				
					// The three tests are separate ifs, so where button rects overlap, every hit
					// button sends its message in the same frame.
					if( (mButton1 != null) &&  (mButton1.guiTexture.HitTest(mousePos)))
					{
						mHanderlerObj.SendMessage(mBtn1Msg);
						this.gameObject.SetActiveRecursively(false);
					}
				
					if( (mButton2 != null) &&  (mButton2.guiTexture.HitTest(mousePos)))
					{
						mHanderlerObj.SendMessage(mBtn2Msg);
						this.gameObject.SetActiveRecursively(false);
					}
				
					if( (mButton3 != null) &&  (mButton3.guiTexture.HitTest(mousePos)))
					{
						mHanderlerObj.SendMessage(mBtn3Msg);
						this.gameObject.SetActiveRecursively(false);
					}
				}
			}
		}
		else
		{
			// On a Fire1 release the point tested is the current mouse position.
			if( Input.GetButtonUp("Fire1") == true )
			{
				Vector3 buttonmousePos = new Vector3( Input.mousePosition.x,
					Input.mousePosition.y, 0 );
				
				if( (mButton1 != null) &&  (mButton1.guiTexture.HitTest(buttonmousePos)))
				{
					mHanderlerObj.SendMessage(mBtn1Msg);
					this.gameObject.SetActiveRecursively(false);
				}
				
				if( (mButton2 != null) &&  (mButton2.guiTexture.HitTest(buttonmousePos)))
				{
					mHanderlerObj.SendMessage(mBtn2Msg);
					this.gameObject.SetActiveRecursively(false);
				}
				
				if( (mButton3 != null) &&  (mButton3.guiTexture.HitTest(buttonmousePos)))
				{
					mHanderlerObj.SendMessage(mBtn3Msg);
					this.gameObject.SetActiveRecursively(false);
				}
			}
		}
			
			
	}
}
