/*
 * Fills one purchase row's three texts: name, price and buy label.
 */
using UnityEngine;

public class IAPDisplayer : MonoBehaviour
{
	public GUITexture buyBut;
	public GUIText nameText;
	public GUIText priceText;
	public GUIText buyText;

	public void Inti(string itemName, string price, string buy)
	{
		nameText.text = itemName;
		priceText.text = price;
		buyText.text = buy;
	}
}
