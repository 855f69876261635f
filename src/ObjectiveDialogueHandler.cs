/*
 * Shows an objective by writing the given string into one assigned Text.
 */
using UnityEngine;
using UnityEngine.UI;

public class ObjectiveDialogueHandler : MonoBehaviour
{
    public Text objectiveText;

    public void SetObjectiveText(string text)
    {
        objectiveText.text = text;
    }
}
