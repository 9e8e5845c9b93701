/// <summary>
/// One purchasable pack: names per language, price text, once-only and review flags.
/// </summary>
[System.Serializable]
public class IAPItem
{
	public int index;
	public string[] myName;
	public string myPrice;
	public bool isOnce;
	public bool needAppleReview;
}
