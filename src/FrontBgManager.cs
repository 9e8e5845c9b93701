/*
 * Puts scene pictures on two renderers: IntiBg sets front and back to one type, while ChangeBackBg
 * swaps only the back.
 */
using UnityEngine;

public class FrontBgManager : MonoBehaviour
{
	public Renderer frontBg;
	public Renderer backBg;
	// One picture per scene type, 0 to 6.
	public Texture[] frontPics;
	public Texture[] backPics;

	public void IntiBg(int type)
	{
		frontBg.material.mainTexture = frontPics[type];
		ChangeBackBg(type);
	}

	public void ChangeBackBg(int type)
	{
		backBg.material.mainTexture = backPics[type];
	}
}
