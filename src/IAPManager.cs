/*
 * Registers itself as mInstance on Start and keeps a purchase-in-progress flag.
 */
using UnityEngine;

public class IAPManager : MonoBehaviour
{
	public static IAPManager mInstance;

	private bool mProcessing;

	public void Start()
	{
		mInstance = this;
	}

	public bool IsProcessing()
	{
		return mProcessing;
	}

	public void SetProcessing(bool processing)
	{
		mProcessing = processing;
	}
}
