using UnityEngine;

public class UpgradeDisplayer : MonoBehaviour
{
	public GUITexture buyBut;
	public GUIText nameText;
	public GUITexture itemPic;
	public GUITexture levelPic;
	public GUIText costText;

	// A cost of -1 is the top level: no price is shown.
	public void Inti(string itemName, Texture pic, Texture level, int cost)
	{
		nameText.text = itemName;
		itemPic.texture = pic;
		levelPic.texture = level;
		costText.text = cost == -1 ? "" : "" + cost;
	}
}
