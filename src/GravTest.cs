using UnityEngine;

// Only what GameManager uses of it: the rest of its logic is not in this code.
public class GravTest : MonoBehaviour
{
	public static GravTest fuckMe;

	public GUIText overHiScore;
	public GUIText overHiStar;
	public GUIText overScore;
	public GUIText overStar;

	public void Start()
	{
		fuckMe = this;
	}
}
