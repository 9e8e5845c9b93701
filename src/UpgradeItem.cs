using UnityEngine;

[System.Serializable]
public class UpgradeItem
{
	// Saved as "upgradeLevel"+index, which is also GameManager's upgrade slot.
	public int index;
	// One price per level below the shop's maxLevel.
	public int[] price;
	public float priceMulit = 1;
	// One name per language.
	public string[] myName;
	public Texture pic;
}
