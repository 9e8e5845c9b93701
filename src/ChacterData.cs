/*
 * Component holding a character's texture, pick weight and scene group.
 */
using UnityEngine;

[System.Serializable]
public class ChacterData : MonoBehaviour
{
	public Texture pic;
	public float odd;
	public int group;
	public int index;
	public int rareLevel;
}
