/*
 * At Start, sets this renderer's main texture to the myTexture entry for GlobalData.langType.
 */
using UnityEngine;

public class MatTextureControler : MonoBehaviour {
	public Texture[] myTexture;
		
	public void Start () {
		renderer.material.mainTexture = myTexture[GlobalData.langType];
	}

}
