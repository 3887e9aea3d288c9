/*
 * Shows tutorial steps one at a time as text plus image, hiding the next or previous button at
 * either end. Show resets to the first step before activating the object, and NextStep and
 * PreviousStep move a shared index and then refresh the display.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialBehaviour : MonoBehaviour
{
    public TutorialStep[] steps;
    public Button nextButton;
    public Button previousButton;

    public Text text;
    public Image image;

    /// <summary>
    /// Index into steps; it stays in range only while the end buttons are hidden as set here.
    /// </summary>
    private int counter;

    private void Start()
    {
        image.preserveAspect = true;
    }

    private void SetStep()
    {
        text.text = steps[counter].text;
        image.sprite = steps[counter].sprite;
    }

    public void Show()
    {
        counter = 0;
        previousButton.gameObject.SetActive(false);
        if (steps.Length > 1)
            nextButton.gameObject.SetActive(true);
        else
            nextButton.gameObject.SetActive(false);
        SetStep();
        gameObject.SetActive(true);
    }

    public void NextStep()
    {
        counter++;
        SetStep();
        // With three steps, reaching index 2 hides next.
        if (counter >= steps.Length - 1)
            nextButton.gameObject.SetActive(false);
        previousButton.gameObject.SetActive(true);
    }

    public void PreviousStep()
    {
        counter--;
        SetStep();
        if (counter <= 0)
            previousButton.gameObject.SetActive(false);
        nextButton.gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
