/*
 * Shows a press highlight on a GUITexture. BePushed shows the pressed texture and sets a frame
 * countdown; Update restores the unpressed texture when the countdown reaches zero. Both textures
 * are chosen by language index.
 */
using UnityEngine;

public class TextureControler : MonoBehaviour {

	public GUITexture myTexture;
	

	
	public bool haveMutilLang = false;
	
	public int langIndex;
	
	public Texture[] unPushedTexture;
	public Texture[] pushedTexture;
	
	public int bePushedInfo = 0;
	
	public void Start () {
		
		myTexture = guiTexture;
				
		if(haveMutilLang)		
			langIndex = GlobalData.langType;
		else
		{
			langIndex = GlobalData.DefaultLang;
			
			// If the arrays are too short for DefaultLang, both are rebuilt to hold the current
			// texture, so a press shows no change; for example, DefaultLang 0 with empty arrays
			// gives two one-element arrays.
			if( unPushedTexture.Length <= langIndex)
			{
				unPushedTexture = new Texture[langIndex + 1];
				pushedTexture = new Texture[langIndex + 1];
				unPushedTexture[langIndex] = myTexture.texture;
				pushedTexture[langIndex] = myTexture.texture;
			}
		}
			myTexture.texture = unPushedTexture[langIndex];
	}
	
	public void Update () {
		if (bePushedInfo > 0)
		{
			// The unpressed texture comes back only on the frame the count reaches zero; for
			// example, 2 becomes 1, then 0, and the texture is restored.
			bePushedInfo--;
			if (bePushedInfo <= 0)
				myTexture.texture = unPushedTexture[langIndex];	
		}
	}
	
	public void BePushed()
	{
		// A press during a running countdown leaves the pressed texture up and only resets the
		// count.
		if (bePushedInfo <= 0)
			myTexture.texture = pushedTexture[langIndex];		
		
		bePushedInfo = 2;
	}
	
	public void BePushed(int lightTime)
	{
		if (bePushedInfo <= 0)
			myTexture.texture = pushedTexture[langIndex];
		
		// lightTime is the number of frames the highlight lasts; a value of 0 or less leaves the
		// pressed texture in place until a later press.
		bePushedInfo = lightTime;
	}
}
