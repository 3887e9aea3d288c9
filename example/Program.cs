using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Does the engine's host part on the console: loads the menu, runs frames, takes one command a line
/// and prints the screen after each.
/// </summary>
public static class Program
{
	private const string usage = "commands: click NAME, type TEXT, slide N, enter, escape, wait SECONDS";

	public static void Main ()
	{
		Open ();

		string line;
		while ((line = Console.ReadLine ()) != null && Command (line)) {
		}
	}

	public static void Open ()
	{
		SceneManager.Register ("MenuScene", Scenes.BuildMenu);
		SceneManager.Register ("MainScene", Scenes.BuildGame);
		SceneManager.LoadScene ("MenuScene");

		Run (0.1);
		Print ();
	}

	/// <summary>
	/// Carries out one command, then runs 0.1 s of frames and prints the screen; false when the game has quit.
	/// </summary>
	public static bool Command (string line)
	{
		string[] words = line.Trim ().Split (' ', 2);
		string argument = words.Length > 1 ? words [1] : string.Empty;
		double seconds = 0.1;
		bool known = true;

		switch (words [0]) {
		case "click":
			Find<Button> (argument)?.onClick.Invoke ();
			break;
		case "type":
			InputField field = Find<InputField> (null);
			if (field != null)
				field.text = argument;
			break;
		case "slide":
			known = float.TryParse (argument, out float value);
			Slider slider = known ? Find<Slider> (null) : null;
			if (slider != null)
				slider.value = value;
			break;
		case "enter":
			Input.PressButton ("PressEnter");
			break;
		case "escape":
			Input.PressKey (KeyCode.Escape);
			break;
		case "wait":
			known = double.TryParse (argument, out double wait) && wait >= 0;
			seconds += known ? wait : 0;
			break;
		default:
			known = false;
			break;
		}

		if (known == false)
			Console.WriteLine (usage);

		if (Run (seconds) == false)
			return false;

		Print ();
		return true;
	}

	private static bool Run (double seconds)
	{
		for (int i = 0; i < Math.Round (seconds / Engine.deltaTime); i++) {
			if (Engine.Frame () == false)
				return false;
		}

		return true;
	}

	/// <summary>
	/// The first component T among the objects active in the hierarchy, of the given name if one is given.
	/// </summary>
	private static T Find<T> (string name) where T : Component
	{
		foreach (GameObject o in Scenes.objects) {
			if (o.activeInHierarchy && (name == null || o.name == name) && o.GetComponent<T> () is T found)
				return found;
		}

		Console.WriteLine ("no active " + typeof(T).Name + " " + name);
		return null;
	}

	private static void Print ()
	{
		foreach (GameObject o in Scenes.objects.Where (o => o.activeInHierarchy)) {
			if (o.GetComponent<Text> () is Text text)
				Console.WriteLine (o.name + ": " + text.text);
			if (o.GetComponent<InputField> () is InputField field)
				Console.WriteLine (o.name + ": " + field.text);
			if (o.GetComponent<Button> () != null)
				Console.WriteLine ("[" + o.name + "]");
			if (o.GetComponent<Slider> () is Slider slider)
				Console.WriteLine ("{0}: {1} ({2} to {3})", o.name, slider.value, slider.minValue, slider.maxValue);
			if (o.GetComponent<Image> () is Image image)
				Console.WriteLine ("{0}: fill {1:F2}", o.name, image.fillAmount);
			if (Scenes.markers.Contains (o))
				Console.WriteLine ("{0}: x {1:F1}", o.name, o.transform.position.x);
		}

		Console.WriteLine ();
	}
}
