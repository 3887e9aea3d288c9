/*
 * Highest level ceiling reached, which caps the menu's start-level slider.
 */
using UnityEngine;

[System.Serializable]
public class Progression
{
	public int progress;
}
