/*
 * Localises a GUIText at Start. With haveMutilLang set, it takes the font, material, scale and
 * optionally the text at index GlobalData.langType. It then tints the material with color.
 */
using UnityEngine;

public class TextControler : MonoBehaviour {

	public Transform myTF;
	public GUIText myText;

	public Color color;

	public bool haveMutilLang;
	public bool useSingleText;
	public bool justChangeTheStupidText;
	public Font[] fonts;
	public Material[] fontsMat;
	public Vector3[] fontsSize;
	public string[] fontsText;

	public void Start () {	
		
		if(haveMutilLang)
		{
			myText.font = fonts[GlobalData.langType];
			myText.material = fontsMat[GlobalData.langType];
			myTF.localScale = fontsSize[GlobalData.langType];
			if( useSingleText )
				myText.text = fontsText[GlobalData.langType];
		}
		myText.material.color = color;
		
		// This runs whether or not haveMutilLang is set, so fontsText needs an entry for the
		// current language.
		if( justChangeTheStupidText )
			myText.text = fontsText[GlobalData.langType];
		
	}
}
