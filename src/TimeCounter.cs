/*
 * Shows a given time string in its text.
 */
using UnityEngine;

public class TimeCounter : MonoBehaviour
{
	public GUIText timeText;

	public void CountTime(string time)
	{
		timeText.text = time;
	}
}
