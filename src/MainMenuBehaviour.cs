/*
 * Shows the saved high score and lets the player pick an avatar and a starting level on a slider
 * capped by the saved progression. On start it saves the settings, hands them to GameBehaviour and
 * loads the game scene. It can also delete all saved data and open the tutorial.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MainMenuBehaviour : MonoBehaviour
{
	public Text progressionText;
	public Text highscoreText;

	public Slider progressionSlider;

	public GameObject settingsUI;
	public GameObject buttons;

	private Settings settings;

	private int progressFactor = 50;
	private int firstMaxValue = 20;

	public TutorialBehaviour tutorialPanel;

	private void Start()
	{
		Highscore highscore = SaveLoad.Load<Highscore>();
		Progression progression = SaveLoad.Load<Progression> ();

		settings = SaveLoad.Load<Settings> ();

		// With no saved settings, defaults are used, the settings controls are hidden and the
		// buttons move to their place.
		if (settings == null) {
			settings = new Settings ();
			settingsUI.SetActive (false);
			buttons.transform.position = settingsUI.transform.position;
		}

		if (highscore != null) {
			highscoreText.text = string.Format ("{0}: {1}", highscore.name, highscore.score);
		}

		if (progression != null) {
			// Integer division: a saved progress of 170 gives a slider maximum of 3, that is 150.
			progressionSlider.maxValue = progression.progress / progressFactor;
			progressionText.text = string.Format ("{0}", settings.progression);

			progressionSlider.value = (float)settings.progression / progressFactor;
		}

		// Running this once here syncs settings.progression with the slider's starting position.
		ProgressionSliderChanged ();
	}

	public void SetAvatarMale()
	{
		settings.avatar = Settings.Avatar.Male;
		Debug.Log ("avatar is male.");
	}

	public void SetAvatarFemale()
	{
		settings.avatar = Settings.Avatar.Female;
		Debug.Log ("avatar is female.");
	}

	public void ProgressionSliderChanged()
	{
		// Slider step 0 means the first level of 20, and step n means n × 50, so step 2 gives 100.
		if( (int)progressionSlider.value == 0 ){
			settings.progression = firstMaxValue;
		}
		else {
			settings.progression = (int)progressionSlider.value * progressFactor;
		}

		progressionText.text = string.Format ("{0}", settings.progression);
	}

	public void StartGame()
	{
		SaveLoad.Save<Settings> (settings);
		GameBehaviour.settings = settings;

		Debug.Log ("settings saved");

		SceneManager.LoadScene ("MainScene");
	}

	public void DeleteAllData()
	{
		SaveLoad.Delete<Settings> ();
		SaveLoad.Delete<Highscore> ();
		SaveLoad.Delete<Progression> ();
	}

	public void ShowTutorial()
	{
		tutorialPanel.Show ();
	}

	private void OnApplicationQuit()
	{
		PlayerPrefs.SetInt ("Screenmanager Resolution Width", 720);
		PlayerPrefs.SetInt ("Screenmanager Resolution Height", 1280);
		PlayerPrefs.SetInt ("Screenmanager Is Fullscreen Mode", 0);
	}
}
