/*
 * Switches the game screen's widgets between the start, answering and game-over layouts, and
 * writes the step, score, level ceilings and timer that GameBehaviour supplies. It also forwards
 * current and previous progress to ProgressBehaviour, and its only input is the text the on-screen
 * keyboard has built up.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameViewBehaviour : MonoBehaviour 
{
	[SerializeField] private Text stepText;
	[SerializeField] private Text titleStepText;
	[SerializeField] private Text okButtonText;
	[SerializeField] private Text okButtonText2;
	[SerializeField] private Text inputText;
	[SerializeField] private Text scoreText;
	[SerializeField] private Text maxValueText;
	[SerializeField] private Text nextMaxValueText;
	[SerializeField] private Text timerText;
	[SerializeField] private GameObject keyboard;
	[SerializeField] private GameObject line;

	[SerializeField] private ProgressBehaviour progressBehaviour;
	[SerializeField] private Image timer;


	/// <summary>
	/// Shows the starting value alone in the step text, with only the Start button visible.
	/// </summary>
	public void SetStarted(int value)
	{
		stepText.text = value.ToString ();
		titleStepText.text = "Press Start";
		okButtonText.text = "Start";

		okButtonText.gameObject.SetActive (true);
		okButtonText2.gameObject.SetActive (false);
		inputText.gameObject.SetActive (false);
		scoreText.gameObject.SetActive (false);
		maxValueText.gameObject.SetActive (false);
		nextMaxValueText.gameObject.SetActive (false);
		timerText.gameObject.SetActive (false);

		keyboard.SetActive (false);
		line.SetActive (false);
		timer.gameObject.SetActive (false);
	}

	/// <summary>
	/// Only normal and remember show the operation itself; the other types show an instruction and
	/// leave the step to the player's memory. Example: a summation of 7 shows " + 7".
	/// </summary>
	public void SetAnswering(GameBehaviour.StepType stepType, Step step, int score, int maxValue, int nextMaxValue)
	{
		switch(stepType)
		{
			case GameBehaviour.StepType.normal:
				titleStepText.text = string.Empty;
				stepText.text = step.ToString();
				break;
			case GameBehaviour.StepType.remember:
				titleStepText.text = "Remember";
				stepText.text = step.ToString();
				break;
			case GameBehaviour.StepType.recollect:
				titleStepText.text = "Recollect";
				stepText.text = "Do the step you remember";
				break;
			case GameBehaviour.StepType.repeat:
				titleStepText.text = "Repeat";
				stepText.text = "the last step";
				break;
			case GameBehaviour.StepType.inverse_previous:
				titleStepText.text = "Inverse";
				stepText.text = "the previous step";
				break;
			case GameBehaviour.StepType.inverse_remembered:
				titleStepText.text = "Inverse";
				stepText.text = "the step you remember";
				break;
		}

		okButtonText.gameObject.SetActive (false);
		okButtonText2.gameObject.SetActive (true);
		inputText.gameObject.SetActive (true);
		// Clearing the input here starts each turn with an empty answer, which OkButtonPressed
		// ignores until a digit is typed.
		inputText.text = string.Empty;
		scoreText.gameObject.SetActive (true);
		maxValueText.gameObject.SetActive (true);
		nextMaxValueText.gameObject.SetActive (true);
		scoreText.text = string.Format("score: {0}", score);
		maxValueText.text = string.Format("{0}", maxValue);
		nextMaxValueText.text = string.Format ("{0}", nextMaxValue);
		timerText.gameObject.SetActive (true);

		keyboard.SetActive (true);
		line.SetActive (true);
		timer.gameObject.SetActive (true);
	}

	/// <summary>
	/// Score and ceiling texts stay active here, so the last score remains on screen.
	/// </summary>
	public void SetEnded()
	{
		titleStepText.text = "Game Over";
		stepText.text = string.Empty;
		inputText.gameObject.SetActive (false);
		timerText.gameObject.SetActive (false);
		timer.gameObject.SetActive (false);

		keyboard.SetActive (false);
		line.SetActive (false);

		okButtonText.text = "Restart";
		okButtonText.gameObject.SetActive (true);
		okButtonText2.gameObject.SetActive (false);
	}

	public string GetInputText()
	{
		return inputText.text;
	}

	public void SetTimerText(float time, float maxTime)
	{
		timerText.text = string.Format ("time: {0}", time);
		// The fill is the remaining fraction: 15 of 30 seconds gives 0.5.
		timer.fillAmount = time / maxTime;
	}

	public void SetAvatar(Settings.Avatar avatar)
	{
		print ("avatar = " + avatar);
	}

	public void SetProgress(int points, int maxPoints)
	{
		progressBehaviour.SetProgress (points, maxPoints);
	}

	/// <summary>
	/// Places the previous-best marker at the saved score when the saved progression equals the
	/// current ceiling, at the full bar when the saved progression is higher, and at the start when
	/// it is lower. Example: saved 100 with a current ceiling of 50 gives a full bar.
	/// </summary>
	public void SetPreviousProgress(Progression progression, Highscore highscore, int maxPoints, int maxValue)
	{
		print ("test");
		if (progression.progress == maxValue) {

			progressBehaviour.SetPreviousProgress (highscore.score, maxPoints);
		}
		else if (progression.progress > maxValue) {
			progressBehaviour.SetPreviousProgress (maxPoints, maxPoints);
		} else {
			progressBehaviour.SetPreviousProgress (0, maxPoints);
		}

	}
}
