/*
 * Menu choices saved as JSON: the avatar and the starting level ceiling.
 */
using UnityEngine;

[System.Serializable]
public class Settings
{
	public enum Avatar{
		Male,
		Female
	}

	public Avatar avatar;
	public int progression;
}
