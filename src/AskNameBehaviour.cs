/*
 * Shows a name prompt prefilled with the OS user name. On OK it stores the typed text in answer,
 * runs the caller's callback, then unhooks its listeners and hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class AskNameBehaviour : MonoBehaviour
{
	public GameObject panel;

	public Text QuestionText;
	public InputField inputField;
	public Button okButton;

	[HideInInspector]
	public string answer;

	private UnityAction call;

	public void Show(UnityAction okCall)
	{
		inputField.text = System.Environment.UserName;
		inputField.ActivateInputField ();
		inputField.Select ();

		call = okCall;

		// Listener order matters: answer is set before okCall runs and may read it.
		okButton.onClick.AddListener (SetAnswer);

		okButton.onClick.AddListener (okCall);
		okButton.onClick.AddListener (RemoveListeners);

		panel.SetActive (true);
	}

	public void SetAnswer(){
		answer = inputField.text;
	}

	public void RemoveListeners()
	{
		okButton.onClick.RemoveListener (SetAnswer);

		okButton.onClick.RemoveListener (call);
		okButton.onClick.RemoveListener (RemoveListeners);

		panel.SetActive (false);
	}
}
