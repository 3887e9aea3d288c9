using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class YesNoPanelBehaviour : MonoBehaviour
{
    public GameObject panel;
    public Button yesButton;
    public Button noButton;
    public Text Question;

    private UnityAction call;

    public void NoClicked()
    {
        panel.SetActive(false);
        // Detaches the action of the latest AddYesClickListener call, the only one attached; clicking
        // yes never removes it here.
        if (call != null)
            yesButton.onClick.RemoveListener(call);
    }

    public void AddYesClickListener(UnityAction call)
    {
        if (this.call != null)
            yesButton.onClick.RemoveListener(this.call);
        this.call = call;
        yesButton.onClick.AddListener(call);
    }

    public void ChangeText(string text)
    {
        Question.text = text;
    }
}
