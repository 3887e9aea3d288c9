/*
 * Runs a mental arithmetic game: each turn it rolls a step type, shows an operation to apply to a
 * hidden running value, and checks the typed result before a countdown expires. A correct answer
 * adds points and can raise maxValue, the ceiling every value must stay under; a wrong answer or a
 * timeout ends the game. GameViewBehaviour draws each state, StepCreator builds new operations,
 * and SaveLoad keeps the high score and progression, with AskNameBehaviour collecting a name for a
 * new high score. OK or PressEnter drives the states started, answering, answered and ended, and
 * restarting reloads the saved records.
 */
using UnityEngine;

[RequireComponent(typeof(GameViewBehaviour))]
public class GameBehaviour : MonoBehaviour
{
	[SerializeField] private int pointsEarned = 1;
	[SerializeField] private int firstMaxValue = 20;
	[SerializeField] private int secondMaxValue = 50;
	[SerializeField] private int firstPointsForProgress = 10;
	[SerializeField] private int furtherPointsForProgress= 20;
	[SerializeField] private int progressFactor = 50;
	[SerializeField] private int timeEveryTurn = 30;

	[SerializeField] private AskNameBehaviour askNameView;

	/// <summary>
	/// Static so the menu scene can set it before this scene loads; Start then replaces it with
	/// whatever SaveLoad returns.
	/// </summary>
	public static Settings settings;

	private int maxValue;
	private int nextMaxValue;
	private int pointsForProgression;
	private int value;

	private GameState gameState;

	/// <summary>
	/// True while a remembered step waits to be recollected or inverted; rememberedStep holds that
	/// step.
	/// </summary>
	private bool remembered;
	private Step rememberedStep;

	private Step step;
	private int points;
	private StepType stepType;
	private StepCreator stepCreator;

	private LootTable<StepType> table;

	private float timeLeft;
	private bool gotHighestScore;
	private bool gotHighestProgression;

	private Highscore highscore;
	private Progression progression;

	private Settings.Avatar avatar;

	private GameViewBehaviour view;

	private enum GameState
	{
		started,
		answering,
		answered,
		ended
	}

	public enum StepType
	{
		normal,
		remember,
		recollect,
		repeat,
		inverse_remembered,
		inverse_previous
	}

	/// <summary>
	/// Presses are ignored in the answered state, while the name prompt may be open, and when the
	/// input is still empty.
	/// </summary>
	public void OkButtonPressed()
	{
		if( gameState == GameState.started)
		{
			StartGame ();
		}
		else if( gameState == GameState.answering)
		{
			if(string.Empty != view.GetInputText())
			{
				Answer (int.Parse(view.GetInputText()));
			}
		}
		else if(gameState == GameState.ended)
		{
			InitializeGame ();
		}
	}

	void Update()
	{
		if (Input.GetButtonUp ("PressEnter")) {
			OkButtonPressed ();
		}
	}

	private void SetGameState(GameState state)
	{
		if(state == GameState.started)
		{
			view.SetStarted (value);
		}
		else if(state == GameState.answering)
		{
			view.SetAnswering (stepType, step, points, maxValue, nextMaxValue);
			SetTimerText (timeLeft);
		}
		else if(state == GameState.ended)
		{
			view.SetEnded ();
		}
			
		gameState = state;
	}

	private void SetTimerText(float time)
	{
		view.SetTimerText (time, timeEveryTurn);
	}

	private void Start()
	{
		view = GetComponent<GameViewBehaviour> ();

		stepCreator = new StepCreator ();

		// Slot indices here must match the indices SetStep passes to SetWeight.
		table = new LootTable<StepType> (6);
		table.AddItem (0, StepType.inverse_previous);
		table.AddItem (1, StepType.inverse_remembered);
		table.AddItem (2, StepType.recollect);
		table.AddItem (3, StepType.remember);
		table.AddItem (4, StepType.repeat);
		table.AddItem (5, StepType.normal);

		settings = SaveLoad.Load<Settings> ();

		if (settings != null) {
			avatar = settings.avatar;
		} else {
			avatar = Settings.Avatar.Male;
		}

		view.SetAvatar (avatar);

		InitializeGame ();
	}

	private void InitializeGame()
	{
		highscore = SaveLoad.Load<Highscore> ();

		if (highscore != null) {
			Debug.Log ("highscore = " + highscore.score);
		}

		progression = SaveLoad.Load<Progression> ();

		if (progression != null) {
			Debug.Log ("progression = " + progression.progress);
		}

		// With no saved record, any score or progression counts as new.
		gotHighestScore = highscore == null;
		gotHighestProgression = progression == null;

		points = 0;

		if (settings != null) {
			maxValue = settings.progression;

			Debug.Log ("settings = " + settings);

			// Example: a chosen start of 100 needs 20 points per level and shows 150 as the next
			// ceiling, while a start of 20 keeps the first level's 10 points and a next ceiling of
			// 50.
			if (maxValue > firstMaxValue) {
				pointsForProgression = furtherPointsForProgress;
				nextMaxValue = maxValue + progressFactor;
			} else {
				pointsForProgression = firstPointsForProgress;
				nextMaxValue = secondMaxValue;
			}

		} else {
			maxValue = firstMaxValue;
			nextMaxValue = secondMaxValue;
			pointsForProgression = firstPointsForProgress;
		}

		// The integer Random.Range excludes its upper bound, so the starting value is 0..maxValue
		// inclusive.
		value = UnityEngine.Random.Range (0, maxValue + 1);
		remembered = false;

		step = null;
		rememberedStep = null;

		view.SetProgress (0, 1);

		if( progression != null && highscore != null)
			view.SetPreviousProgress (progression, highscore, pointsForProgression, maxValue);

		SetGameState (GameState.started);
	}

	/// <summary>
	/// Rejects division by zero, division with a remainder, and results outside 0..maxValue, so the
	/// value stays a whole number in range.
	/// </summary>
	private bool IsStepPossible(Step possibleStep)
	{
		if (possibleStep.operation == Step.Operation.division && possibleStep.operandValue == 0)
			return false;

		if (possibleStep.operation == Step.Operation.division && value % possibleStep.operandValue != 0)
			return false;

		int newValue = GetNewValue (possibleStep);

		if (newValue < 0)
			return false;

		if (newValue > maxValue)
			return false;

		return true;
	}

	/// <summary>
	/// These validators gate the step types that reuse an earlier step: the step must exist and
	/// still be possible on the current value, and a value of 0 rules them all out.
	/// </summary>
	private bool ValidateStepInversePrevious()
	{
		if (value == 0)
			return false;

		if (step == null)
			return false;

		return IsStepPossible (step.InverseStep ());
	}

	private bool ValidateStepInverseRemembered()
	{
		if (value == 0)
			return false;

		if (remembered == false)
			return false;

		return IsStepPossible (rememberedStep.InverseStep ());
	}

	private bool ValidateRecollect()
	{
		if (value == 0)
			return false;

		if (remembered == false)
			return false;

		return IsStepPossible (rememberedStep);
	}

	private bool ValidateRemember()
	{
		return remembered == false;
	}

	private bool ValidateRepeat()
	{
		if (value == 0)
			return false;

		if (step == null)
			return false;

		return IsStepPossible (step);
	}

	private void SetStep()
	{
		// Clear zeroes every weight, so a type only gets a chance when its validator passes, and
		// normal always gets 15, so Roll never sees a zero total. Example: with no previous step
		// and nothing remembered, only remember (5) and normal (15) remain, a 1-in-4 chance of
		// remember.
		table.Clear ();

		if (ValidateStepInversePrevious ())
			table.SetWeight (0, 1);

		if (ValidateStepInverseRemembered ())
			table.SetWeight (1, 3);

		if (ValidateRecollect ())
			table.SetWeight (2, 3);

		if (ValidateRemember ())
			table.SetWeight (3, 5);

		if (ValidateRepeat ())
			table.SetWeight (4, 1);

		table.SetWeight (5, 15);

		stepType = table.Roll ();

		if (stepType == StepType.remember) {
			rememberedStep = stepCreator.CreateStep (value, maxValue);
			step = rememberedStep;
			remembered = true;
		} else if (stepType == StepType.recollect) {
			// Recollect and inverse_remembered use up the remembered step, which lets remember be
			// rolled again.
			step = rememberedStep;
			remembered = false;
		} else if (stepType == StepType.repeat) {
			//nothing
		} else if (stepType == StepType.normal) {
			step = stepCreator.CreateStep (value, maxValue);
		} else if (stepType == StepType.inverse_previous) {
			// Only reached when ValidateStepInversePrevious found a previous step.
			step = step.InverseStep ();
		} else if (stepType == StepType.inverse_remembered) {
			step = rememberedStep.InverseStep ();
			remembered = false;
		}

		timeLeft = timeEveryTurn;
		SetGameState (GameState.answering);

		print (value + " " + step.operation.ToString () + " " + step.operandValue + " " + stepType);

		// Ticks every 0.1 s starting at once; Answer or the last tick must cancel it before the
		// next turn starts another.
		InvokeRepeating ("TickTime", 0f, 0.1f);
	}

	private void TickTime()
	{
		timeLeft -= 0.1f;
		SetTimerText(timeLeft);

		// With the default 30 seconds this takes about 300 ticks, and the turn counts as lost.
		if (timeLeft <= 0)
		{
			CancelInvoke ("TickTime");
			SetGameState (GameState.answered);
			EndGame ();
		}
	}

	private void Answer(int answer)
	{
		CancelInvoke ("TickTime");
		SetGameState (GameState.answered);

		print ("answer = " + answer);

		Validate (answer);
	}

	private void StartGame()
	{
		SetStep ();
	}

	private void Validate(int answer)
	{
		// value is advanced before the comparison, so it holds the correct result that the next
		// turn builds on.
		value = GetNewValue (step);

		if (value != answer) {
			EndGame ();
		} else {
			AddPoints ();
			ProgressGame ();
			view.SetProgress(points, pointsForProgression);

			SetStep ();
		}
	}

	private int GetNewValue(Step s)
	{
		switch (s.operation) {
		case Step.Operation.division:
			return value / s.operandValue;
		case Step.Operation.multiply:
			return value * s.operandValue;
		case Step.Operation.substraction:
			return value - s.operandValue;
		case Step.Operation.summation:
			return value + s.operandValue;
		}

		return 0;
	}

	private void AddPoints()
	{
		points += pointsEarned;

		// A new high score only counts while playing at or above the saved progression level.
		if (gotHighestScore == false && points > highscore.score && maxValue >= progression.progress) {
			gotHighestScore = true;
			Debug.Log ("high score surpassed.");
		}
	}

	private void ProgressGame()
	{
		// Points reset at each level-up, so this fires when points reach pointsForProgression.
		// With the defaults, 10 correct answers move maxValue from 20 to 50 and the target to 20
		// points, and each further 20 adds 50 (100, 150, ...).
		if (points % pointsForProgression == 0) {
			points = 0;

			if (maxValue == firstMaxValue) {
				maxValue = secondMaxValue;
				pointsForProgression = furtherPointsForProgress;
			} else {
				maxValue += progressFactor;
			}

			nextMaxValue = maxValue + progressFactor;

			if( progression != null && highscore != null)
				view.SetPreviousProgress (progression, highscore, pointsForProgression, maxValue);

			if (gotHighestProgression == false && maxValue > progression.progress) {
				gotHighestProgression = true;
				Debug.Log ("progression surpassed.");
			}
		}
	}

	private void EndGame()
	{
		// Progression is saved at once; the high score waits for the name prompt, whose OK runs
		// SetHighScore, which then moves the game to ended.
		if (gotHighestProgression) {
			SaveLoad.Save<Progression> (new Progression(){ progress = maxValue });
			Debug.Log ("progression saved...");
		}

		if (gotHighestScore) {
			askNameView.Show (SetHighScore);
		}
		else {
			SetGameState (GameState.ended);
		}
	}

	public void SetHighScore()
	{
		Highscore newHighscore = new Highscore(){ score = points, name = askNameView.answer };
		SaveLoad.Save<Highscore> (newHighscore);

		Debug.Log ("high score saved. n=" + newHighscore.name);
		SetGameState (GameState.ended);
	}
}
