/*
 * Asks for confirmation on the yes/no panel before leaving. The Quit button, or Escape in
 * MenuScene, leads to quitting the app; Escape in any other scene leads back to MenuScene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class NavigateBehaviour : MonoBehaviour 
{
	public YesNoPanelBehaviour yesNoPanel;
	public Button QuitButton;

	private bool escapePressed;

	void Start()
	{
		QuitButton.onClick.AddListener (QuitClicked);
		escapePressed = false;
	}

	void QuitClicked()
	{
		yesNoPanel.gameObject.SetActive (true);
		yesNoPanel.AddYesClickListener (QuitGame);
	}

	public void QuitGame()
	{
		Application.Quit ();
		print ("test quit");
	}

	public void GotoScene(string sceneName)
	{
		SceneManager.LoadScene (sceneName);
	}

	void Update()
	{
		// GetKeyDown is true for one frame only, so the flag carries the press over into
		// FixedUpdate.
		if (Input.GetKeyDown (KeyCode.Escape))
			escapePressed = true;
	}

	void FixedUpdate()
	{
		if (escapePressed) {
			yesNoPanel.gameObject.SetActive (true);

			if (SceneManager.GetActiveScene ().name == "MenuScene")
				yesNoPanel.AddYesClickListener (QuitGame);
			else
				yesNoPanel.AddYesClickListener (() => GotoScene("MenuScene") );
			
			escapePressed = false;
		}
	}
}
