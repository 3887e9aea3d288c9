/*
 * One tutorial page: a sprite and multi-line text, created as an asset.
 */
using UnityEngine;

[CreateAssetMenu]
public class TutorialStep : ScriptableObject
{
    public Sprite sprite;
    [TextArea] public string text;
}
