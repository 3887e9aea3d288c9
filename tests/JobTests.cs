/*
 * Plays the example's menu and game through Program.Open and Program.Command and reads the screen
 * back from the console text. The constructor empties the save folder and sends Console output to
 * a StringWriter, and Dispose restores the console. Capture returns only the text one call
 * printed, by slicing from the writer's length taken before the call. Last picks one named value
 * out of that text, while Answer reads the printed line of the current step, works out the result
 * and keys it in. Each test first saves any records it needs, then calls Open, which queues
 * MenuScene and runs its first frames.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// The jobs of the menu and the game, played through the example's scenes and commands.
/// </summary>
public class JobTests : IDisposable
{
	private readonly TextWriter console = Console.Out;
	private readonly StringWriter output = new StringWriter ();

	public JobTests ()
	{
		Saves.Clear ();
		Console.SetOut (output);
	}

	public void Dispose ()
	{
		Console.SetOut (console);
	}

	private string Capture (Action action)
	{
		int start = output.GetStringBuilder ().Length;
		action ();
		return output.ToString ().Substring (start);
	}

	private string Open () => Capture (Program.Open);

	private string Do (params string[] commands) => Capture (() => Array.ForEach (commands, command => Program.Command (command)));

	/// <summary>
	/// What the last line of that name shows.
	/// </summary>
	private static string Last (string printed, string name)
	{
		// Enumerable.Last throws when no line of that name was printed, which fails the test.
		return printed.Split ('\n').Last (line => line.StartsWith (name + ": ")).Substring (name.Length + 2);
	}

	/// <summary>
	/// Types the result of the last step that the game printed, plus offset, and sends it with Enter;
	/// checks on the way that only normal and remember steps are shown.
	/// </summary>
	private string Answer (string printed, int offset)
	{
		// Matches a four-word line such as "12 summation 3 normal": the value before the step, the
		// operation, the operand and the step's kind; the last match is the current step.
		Match step = Regex.Matches (printed, @"^(\d+) (\w+) (\d+) (\w+)$", RegexOptions.Multiline).Last ();
		Step.Operation operation = Enum.Parse<Step.Operation> (step.Groups [2].Value);
		int operand = int.Parse (step.Groups [3].Value);
		// stepText is read only up to the blank line that ends the screen printed with that step
		// line.
		string shown = Last (printed.Substring (0, printed.IndexOf ("\n\n", step.Index) + 1), "stepText");

		if (step.Groups [4].Value == "normal" || step.Groups [4].Value == "remember")
			Assert.Equal (new Step (operand, operation).ToString (), shown);
		else
			Assert.DoesNotMatch (@"\d", shown);

		// For example, 12 summation 3 gives 15; with offset 1, 16 is typed, which is a wrong
		// answer.
		int result = Saves.Apply (int.Parse (step.Groups [1].Value), operation, operand);

		// 15 becomes "click 1", "click 5", "enter".
		return Do ((result + offset).ToString ().Select (digit => "click " + digit).Append ("enter").ToArray ());
	}

	[Fact]
	public void TheMenuShowsTheSavedRecordsAndHidesTheSettingsWithoutThem ()
	{
		// With no saved records, the settings buttons are not on screen.
		Assert.DoesNotContain ("[Male]", Open ());

		SaveLoad.Save (new Highscore { score = 7, name = "Ann" });
		SaveLoad.Save (new Progression { progress = 150 });
		SaveLoad.Save (new Settings { progression = 100 });
		string printed = Open ();

		Assert.Equal ("Ann: 7", Last (printed, "highscoreText"));
		// With progress 150 the slider spans 0 to 3, and the saved range of 100 puts it at 2.
		Assert.Equal ("2 (0 to 3)", Last (printed, "progressionSlider"));
		Assert.Contains ("[Male]", printed);
	}

	[Fact]
	public void StartSavesTheAvatarAndRangeAndOpensTheGameAtThatRange ()
	{
		SaveLoad.Save (new Progression { progress = 150 });
		SaveLoad.Save (new Settings ());
		Open ();

		// Slider indexes map to the ranges 20, 50, 100, 150: index 2 shows 100 and index 0 shows
		// 20.
		Assert.Equal ("100", Last (Do ("slide 2"), "progressionText"));
		Assert.Equal ("20", Last (Do ("slide 0"), "progressionText"));

		string printed = Do ("click Female", "slide 3", "click Start", "enter");

		Assert.Contains ("avatar = Female", printed);
		Assert.Equal ("150", Last (printed, "maxValueText"));
		Assert.Equal (Settings.Avatar.Female, SaveLoad.Load<Settings> ().avatar);
		Assert.Equal (150, SaveLoad.Load<Settings> ().progression);
	}

	[Fact]
	public void ARoundWidensTheRangeAndAWrongAnswerEndsItWithANewHighScore ()
	{
		Open ();
		string printed = Answer (Do ("click Start", "enter"), 0);
		Assert.NotEqual ("x 0.0", Last (printed, "progress"));

		// After eleven right answers in all, the range is expected to be 50 and the score 1.
		for (int i = 1; i < 11; i++)
			printed = Answer (printed, 0);

		Assert.Equal ("50", Last (printed, "maxValueText"));
		Assert.Equal ("score: 1", Last (printed, "scoreText"));

		// An answer off by one ends the round; with no saved score it asks for a name, prefilled
		// with the login name.
		printed = Answer (printed, 1);
		Assert.Equal (Environment.UserName, Last (printed, "nameField"));
		Assert.Equal ("Game Over", Last (Do ("type Ann", "click NameOK"), "titleStepText"));
		Assert.Equal ("Ann", SaveLoad.Load<Highscore> ().name);
		Assert.Equal (1, SaveLoad.Load<Highscore> ().score);
		Assert.Equal (50, SaveLoad.Load<Progression> ().progress);

		printed = Do ("click OK");
		Assert.Equal ("Press Start", Last (printed, "titleStepText"));
		Assert.Equal ("x 100.0", Last (printed, "previousProgress"));
	}

	[Fact]
	public void AGameStartedAt50WidensEvery20Points ()
	{
		SaveLoad.Save (new Progression { progress = 50 });
		SaveLoad.Save (new Settings ());
		Open ();
		// Index 1 picks the 50 range, which the saved progress of 50 allows.
		string printed = Do ("slide 1", "click Start", "enter");

		for (int i = 0; i < 10; i++)
			printed = Answer (printed, 0);

		Assert.Equal ("50", Last (printed, "maxValueText"));

		for (int i = 0; i < 10; i++)
			printed = Answer (printed, 0);

		// From 50, ten right answers keep the range and ten more widen it to 100.
		Assert.Equal ("100", Last (printed, "maxValueText"));
	}

	[Fact]
	public void TheTimerEndsTheRound ()
	{
		SaveLoad.Save (new Highscore { score = 100, name = "Ann" });
		SaveLoad.Save (new Progression { progress = 20 });
		Open ();

		// Each command adds 0.1 s to its wait, so 29.1 s pass after enter and the 30-second timer
		// shows under one second.
		Assert.StartsWith ("time: 0.", Last (Do ("click Start", "enter", "wait 29"), "timerText"));
		// The saved score of 100 is not beaten, so no name is asked for.
		Assert.Equal ("Game Over", Last (Do ("wait 1"), "titleStepText"));

		Saves.Clear ();
		Open ();
		string printed = Do ("click Start", "enter", "wait 30");
		Assert.Equal (Environment.UserName, Last (printed, "nameField"));
		// Once the time has run out, a keyed answer prints no answer line.
		Assert.DoesNotContain ("answer = ", Answer (printed, 0));
		Assert.Equal ("Game Over", Last (Do ("click NameOK"), "titleStepText"));
	}

	[Fact]
	public void TheKeypadAppendsDeletesAndClears ()
	{
		Open ();
		Do ("click Start", "enter");

		Assert.Equal ("12", Last (Do ("click 1", "click 2"), "inputText"));
		Assert.Equal ("1", Last (Do ("click Delete"), "inputText"));
		Assert.Equal ("", Last (Do ("click Clear"), "inputText"));
	}

	[Fact]
	public void TheTutorialPagesFromTheFirstToTheLast ()
	{
		Open ();
		string printed = Do ("click Tutorial");
		Assert.StartsWith ("The round starts", Last (printed, "tutorialText"));
		Assert.DoesNotContain ("[Previous]", printed);

		// Five Next clicks reach the sixth page; the sixth click reaches the last, where Next is
		// hidden.
		Do ("click Next", "click Next", "click Next", "click Next", "click Next");
		printed = Do ("click Next");
		Assert.StartsWith ("Right answers", Last (printed, "tutorialText"));
		Assert.DoesNotContain ("[Next]", printed);

		Assert.Contains ("[Next]", Do ("click Previous"));
		Assert.DoesNotContain ("tutorialText", Do ("click Close"));
	}

	[Fact]
	public void DeleteRemovesTheSavedRecords ()
	{
		SaveLoad.Save (new Highscore { score = 7, name = "Ann" });
		SaveLoad.Save (new Progression { progress = 150 });
		SaveLoad.Save (new Settings ());
		Open ();
		Do ("click Delete");

		Assert.Null (SaveLoad.Load<Highscore> ());
		Assert.Null (SaveLoad.Load<Progression> ());
		Assert.Null (SaveLoad.Load<Settings> ());
	}

	[Fact]
	public void QuitAsksFirstAndStoresTheWindowSettings ()
	{
		Open ();
		Assert.Contains ("[Yes]", Do ("click Quit"));
		Assert.DoesNotContain ("[Yes]", Do ("click No"));

		Do ("click Quit");
		// Yes makes the frames stop, so Command returns false.
		Assert.False (Program.Command ("click Yes"));

		string[] prefs = File.ReadAllLines (Path.Combine (Application.persistentDataPath, "PlayerPrefs"));
		// The quit writes the window size and mode as player prefs, in this order.
		Assert.Equal (new[] { "Screenmanager Resolution Width=720", "Screenmanager Resolution Height=1280", "Screenmanager Is Fullscreen Mode=0" }, prefs);
	}

	[Fact]
	public void EscapeQuitsTheMenuAndLeavesTheGameForTheMenu ()
	{
		Open ();
		Assert.Contains ("[Yes]", Do ("escape"));
		Assert.False (Program.Command ("click Yes"));

		Open ();
		// In the game, Escape hides the menu's buttons behind the panel, and Yes returns to the
		// menu.
		Assert.DoesNotContain ("[Tutorial]", Do ("click Start", "escape"));
		Assert.Contains ("[Tutorial]", Do ("click Yes"));

		Open ();
		Do ("click Start", "click Quit", "escape", "click No", "escape");
		Assert.Contains ("[Tutorial]", Do ("click Yes"));
	}
}
