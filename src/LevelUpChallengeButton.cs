/*
 * Each time the button is enabled, it compares its id with the current level from
 * LevelProfile.main and toggles three marker objects to show the button as current, passed or not
 * yet reached.
 */
using UnityEngine;

public class LevelUpChallengeButton : MonoBehaviour
{
    private enum ChallengeButtonState
    {
        Select,
        Complete,
        NotComplete
    }

    public int id;
    [SerializeField]
    public Transform completeMark;
    [SerializeField]
    public Transform completeBtn;
    [SerializeField]
    public Transform playMark;

    private void OnEnable()
    {
        int currLevel = LevelProfile.main.level;

        // The three comparisons cannot overlap, so exactly one state is set; for example, id 3
        // with level 5 gives Complete.
        if (id == currLevel)
        {
            SetState(ChallengeButtonState.Select);
        }
        if (id < currLevel)
        {
            SetState(ChallengeButtonState.Complete);
        }
        if (id > currLevel)
        {
            SetState(ChallengeButtonState.NotComplete);
        }
    }

    private void SetState(ChallengeButtonState state)
    {
        // If any of the three references is unassigned, nothing is toggled and the markers keep
        // their previous visibility.
        if (completeMark != null && completeBtn != null && playMark != null)
        {
            switch (state)
            {
                case ChallengeButtonState.NotComplete:
                    completeMark.gameObject.SetActive(false);
                    completeBtn.gameObject.SetActive(false);
                    playMark.gameObject.SetActive(false);
                    break;
                // The current level shows the button and the play marker, but no completion mark.
                case ChallengeButtonState.Select:
                    completeMark.gameObject.SetActive(false);
                    completeBtn.gameObject.SetActive(true);
                    playMark.gameObject.SetActive(true);
                    break;
                case ChallengeButtonState.Complete:
                    completeMark.gameObject.SetActive(true);
                    completeBtn.gameObject.SetActive(true);
                    playMark.gameObject.SetActive(false);
                    break;
            }
        }
    }
}
