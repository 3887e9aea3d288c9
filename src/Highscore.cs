/*
 * Best score and the name entered for it, saved as JSON by SaveLoad.
 */
using UnityEngine;

[System.Serializable]
public class Highscore
{
	public int score;
	public string name;
}
