/*
 * Plays its sound for dur seconds; each Update subtracts frame time and stops it at zero.
 */
using UnityEngine;

public class RushSound : MonoBehaviour
{
	public AudioSource mySound;
	public float playTime;

	public void StartPlay(float dur)
	{
		mySound.Play();
		playTime = dur;
	}

	public void Update()
	{
		if (playTime > 0)
		{
			playTime -= Time.deltaTime;
			if (playTime <= 0)
				mySound.Stop();
		}
	}
}
