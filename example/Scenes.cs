/*
 * Builds the menu and game scenes in code. Make creates each GameObject and records it in objects,
 * then each builder fills the behaviours' fields and wires the button listeners: public fields by
 * plain assignment, private ones through Set's reflection. SceneManager runs BuildMenu or
 * BuildGame when Engine carries out a pending load, after Engine has dropped the old behaviours.
 * Each builder starts by clearing objects (BuildGame clears markers too), so Program's Find and
 * Print see only the new scene. An object stays active until SetActive(false), and a child counts
 * as active only while every parent is, so hiding a panel hides everything made under it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds MenuScene and MainScene as the scene files would: creates the objects, sets the scripts'
/// fields and wires the buttons.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Objects are kept in creation order, so Program's Find returns the earliest-made active
	/// match.
	/// </summary>
	public static readonly List<GameObject> objects = new List<GameObject> ();
	/// <summary>
	/// Objects whose x position Print shows; only MakeMarker adds to this list.
	/// </summary>
	public static readonly List<GameObject> markers = new List<GameObject> ();

	/// <summary>
	/// Each page becomes one TutorialStep, in this order; the tests check the opening words of the
	/// first and the last page.
	/// </summary>
	private static readonly string[] pages = {
		"The round starts with a number. Press Start (OK or Enter) to see the first step.",
		"Each step changes the number: + - x :. Type the result on the keypad and send it with OK or Enter.",
		"Remember: do the step shown and keep it in mind. Recollect: do the remembered step again.",
		"Repeat: do the last step once more.",
		"Inverse: undo the previous step, or the step you remember.",
		"Each step has 30 seconds; when the time runs out, the round ends.",
		"Right answers widen the range: 20, 50, 100, 150 and on. A wrong answer ends the round."
	};

	public static void BuildMenu ()
	{
		// Without this, the previous scene's objects would still be found and printed.
		objects.Clear ();

		GameObject menu = Make ("menu", null);
		MainMenuBehaviour main = menu.AddComponent<MainMenuBehaviour> ();
		NavigateBehaviour navigate = menu.AddComponent<NavigateBehaviour> ();

		main.highscoreText = Make<Text> ("highscoreText", menu);
		main.progressionText = Make<Text> ("progressionText", menu);

		main.settingsUI = Make ("settingsUI", menu);
		MakeButton ("Male", main.settingsUI, main.SetAvatarMale);
		MakeButton ("Female", main.settingsUI, main.SetAvatarFemale);
		main.progressionSlider = Make<Slider> ("progressionSlider", main.settingsUI);
		// The slider rounds every value set on it after clamping to its range, so a "slide 2.4"
		// command stores 2.
		main.progressionSlider.wholeNumbers = true;
		// The listener runs only when the stored value actually changes, so setting the same value
		// twice calls it once.
		main.progressionSlider.onValueChanged.AddListener (main.ProgressionSliderChanged);

		main.buttons = Make ("buttons", menu);
		MakeButton ("Start", main.buttons, main.StartGame);
		MakeButton ("Tutorial", main.buttons, main.ShowTutorial);
		MakeButton ("Delete", main.buttons, main.DeleteAllData);
		// Quit gets no listener of its own; only NavigateBehaviour receives the button.
		navigate.QuitButton = MakeButton ("Quit", main.buttons, null);

		TutorialBehaviour tutorial = Make<TutorialBehaviour> ("tutorial", menu);
		tutorial.text = Make<Text> ("tutorialText", tutorial.gameObject);
		tutorial.image = Make<Image> ("tutorialImage", tutorial.gameObject);
		tutorial.nextButton = MakeButton ("Next", tutorial.gameObject, tutorial.NextStep);
		tutorial.previousButton = MakeButton ("Previous", tutorial.gameObject, tutorial.PreviousStep);
		MakeButton ("Close", tutorial.gameObject, tutorial.Hide);
		tutorial.steps = pages.Select (page => {
			TutorialStep step = ScriptableObject.CreateInstance<TutorialStep> ();
			step.text = page;
			step.sprite = new Sprite ();
			return step;
		}).ToArray ();
		// Hidden from the start: its children, made above, count as inactive through
		// activeInHierarchy, so Print and Find skip them.
		tutorial.gameObject.SetActive (false);
		main.tutorialPanel = tutorial;

		navigate.yesNoPanel = MakeYesNoPanel (menu);
	}

	public static void BuildGame ()
	{
		// Both lists are cleared because only this builder adds markers.
		objects.Clear ();
		markers.Clear ();

		GameObject game = Make ("game", null);
		GameViewBehaviour view = game.AddComponent<GameViewBehaviour> ();
		NavigateBehaviour navigate = game.AddComponent<NavigateBehaviour> ();
		navigate.QuitButton = MakeButton ("Quit", game, null);

		// Each of these GameViewBehaviour fields has the same name as its object, so one loop both
		// creates and assigns all six.
		foreach (string text in new[] { "titleStepText", "stepText", "scoreText", "maxValueText", "nextMaxValueText", "timerText" })
			Set (view, text, Make<Text> (text, game));

		// OK gets its listener only at the end, once GameBehaviour exists.
		Button ok = MakeButton ("OK", game, null);
		Set (view, "okButtonText", Make<Text> ("okButtonText", ok.gameObject));
		Text ok2 = Make<Text> ("okButtonText2", ok.gameObject);
		ok2.text = "OK";
		Set (view, "okButtonText2", ok2);

		// The keypad writes into the same Text that the view holds as inputText.
		Text input = Make<Text> ("inputText", game);
		Set (view, "inputText", input);
		KeyboardBehaviour keyboard = Make<KeyboardBehaviour> ("keyboard", game);
		keyboard.display = input;
		// The buttons are named 0 to 9 in index order, so numberButtons[i] is digit i and "click
		// 7" finds its button by name.
		keyboard.numberButtons = Enumerable.Range (0, 10).Select (i => MakeButton (i.ToString (), keyboard.gameObject, null)).ToArray ();
		keyboard.clearButton = MakeButton ("Clear", keyboard.gameObject, null);
		keyboard.deleteButton = MakeButton ("Delete", keyboard.gameObject, null);
		Set (view, "keyboard", keyboard.gameObject);

		Set (view, "line", Make ("line", game));
		Set (view, "timer", Make<Image> ("timer", game));

		ProgressBehaviour progress = Make<ProgressBehaviour> ("progressBar", game);
		progress.start = Make ("start", progress.gameObject).transform;
		progress.end = Make ("end", progress.gameObject).transform;
		// start keeps the default x 0 and end is placed at x 100; Print shows the two markers' x
		// positions.
		progress.end.position = new Vector3 (100, 0, 0);
		progress.progress = MakeMarker ("progress", progress.gameObject);
		progress.previousProgress = MakeMarker ("previousProgress", progress.gameObject);
		Set (view, "progressBehaviour", progress);

		AskNameBehaviour askName = Make<AskNameBehaviour> ("askName", game);
		askName.panel = Make ("namePanel", askName.gameObject);
		askName.QuestionText = Make<Text> ("nameQuestion", askName.panel);
		askName.QuestionText.text = "New high score! Your name:";
		askName.inputField = Make<InputField> ("nameField", askName.panel);
		askName.okButton = MakeButton ("NameOK", askName.panel, null);
		// Only the panel is hidden; the askName object stays active, so its behaviour still
		// starts.
		askName.panel.SetActive (false);

		navigate.yesNoPanel = MakeYesNoPanel (game);

		// Added last, so that the other behaviours have started when it starts the round.
		GameBehaviour behaviour = game.AddComponent<GameBehaviour> ();
		// Set before any frame runs, since Engine calls Start in the order the behaviours were
		// added.
		Set (behaviour, "askNameView", askName);
		ok.onClick.AddListener (behaviour.OkButtonPressed);
	}

	private static YesNoPanelBehaviour MakeYesNoPanel (GameObject parent)
	{
		YesNoPanelBehaviour yesNo = Make<YesNoPanelBehaviour> ("yesNoPanel", parent);
		yesNo.panel = yesNo.gameObject;
		yesNo.Question = Make<Text> ("question", yesNo.gameObject);
		yesNo.Question.text = "Are you sure?";
		yesNo.yesButton = MakeButton ("Yes", yesNo.gameObject, null);
		yesNo.noButton = MakeButton ("No", yesNo.gameObject, yesNo.NoClicked);
		yesNo.gameObject.SetActive (false);
		return yesNo;
	}

	/// <summary>
	/// Every helper below creates its objects here; a null parent makes a root object.
	/// </summary>
	private static GameObject Make (string name, GameObject parent)
	{
		GameObject o = new GameObject (name);

		if (parent != null)
			o.transform.SetParent (parent.transform);

		objects.Add (o);
		return o;
	}

	private static T Make<T> (string name, GameObject parent) where T : Component, new()
	{
		return Make (name, parent).AddComponent<T> ();
	}

	private static Button MakeButton (string name, GameObject parent, UnityAction call)
	{
		Button button = Make<Button> (name, parent);

		if (call != null)
			button.onClick.AddListener (call);

		return button;
	}

	/// <summary>
	/// Like Make, but also lists the object in markers so Print shows its x.
	/// </summary>
	private static Transform MakeMarker (string name, GameObject parent)
	{
		GameObject marker = Make (name, parent);
		markers.Add (marker);
		return marker.transform;
	}

	/// <summary>
	/// Sets a serialized private field, as Unity does when it loads a scene.
	/// </summary>
	private static void Set (object target, string field, object value)
	{
		// GetField gives null when the type declares no private instance field of that name, so a
		// misspelt name throws here while the scene loads.
		target.GetType ().GetField (field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue (target, value);
	}
}
