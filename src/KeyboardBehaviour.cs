/*
 * Wires an on-screen keypad to a text display: digit buttons append their index, clear empties the
 * display and delete drops its last character.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class KeyboardBehaviour : MonoBehaviour {

	public Button clearButton;
	public Button deleteButton;
	public Button[] numberButtons;
	public Text display;

	void Start () {
		for (int i = 0; i < numberButtons.Length; i++) {
			// Copying i gives each lambda its own digit; capturing the loop variable itself would
			// share a single variable.
			int number = i;

			numberButtons [i].onClick.AddListener (() => {
				display.text += number;
			});
		}

		clearButton.onClick.AddListener (() => {
			display.text = string.Empty;
		});

		deleteButton.onClick.AddListener (() => {
			if(display.text.Length > 0)
			{
				display.text = display.text.Remove (display.text.Length - 1);
			}
		});
	}
}
