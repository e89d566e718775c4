/*
 * Shows a reward box holding up to parts.Count gift items and opens it on request. When enabled,
 * it reads the current page parameter as a list of items, fills the parts from it and resets the
 * box to closed. Open plays the box and item animations and swaps the open button for the claim
 * button. SetState does nothing when asked for the state it is already in.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelUpWinPanel : MonoBehaviour
{
    public Button openButton;

    public Button claimButton;

    public Animation boxAnimation;

    public Animation itemAnimation;

    public List<WheelPart> parts = new List<WheelPart>();

    /// <summary>
    /// Starting at None lets the first SetState(Close) from OnEnable pass the equality check in
    /// SetState.
    /// </summary>
    private BoxState currentState = BoxState.None;

    private enum BoxState
    {
        Close,
        Open,
        None
    }

    public void Open()
    {
        SetState(BoxState.Open);
    }

    private void OnEnable()
    {
        List<GameItemWithNum> list = UIAssistant.main.GetCurrentPageParam() as List<GameItemWithNum>;
        // If the page parameter is not an item list, the gifts and state are left as they are,
        // which is Close after any earlier OnDisable.
        if (list != null)
        {
            SetGiftData(list);
            SetState(BoxState.Close);
        }
    }

    private void OnDisable()
    {
        SetState(BoxState.Close);
    }

    private void SetGiftData(List<GameItemWithNum> giftItems)
    {
        for (int i = 0; i < parts.Count; i++)
        {
            WheelPart wheelPart = parts[i];
            // Parts beyond the gift count are hidden, so 5 parts and 3 gifts show parts 0 to 2 and
            // hide parts 3 and 4.
            if (i < giftItems.Count && i >= 0)
            {
                GameItemWithNum gameItemWithNum = giftItems[i];
                wheelPart.InitWithItem(gameItemWithNum.itemId, gameItemWithNum.itemNum);
                wheelPart.gameObject.SetActive(true);
                // Shown parts start at zero scale, so they stay invisible until something scales
                // them up.
                wheelPart.transform.localScale = Vector3.zero;
                continue;
            }
            wheelPart.gameObject.SetActive(false);
        }
    }

    private void SetState(BoxState state)
    {
        if (currentState != state)
        {
            switch (state)
            {
                case BoxState.Close:
                    // Playing, rewinding to time 0, sampling and stopping leaves the box posed on
                    // the first frame of its open clip.
                    boxAnimation.Play("LevelUpBoxOpen");
                    boxAnimation["LevelUpBoxOpen"].time = 0f;
                    boxAnimation.Sample();
                    boxAnimation.Stop();
                    itemAnimation.Play("LevelUpItem");
                    itemAnimation["LevelUpItem"].time = 0f;
                    itemAnimation.Sample();
                    itemAnimation.Stop();
                    claimButton.gameObject.SetActive(false);
                    openButton.gameObject.SetActive(true);
                    currentState = BoxState.Close;
                    break;
                case BoxState.Open:
                    // After a Close reset, the clip starts from time 0.
                    boxAnimation.Play("LevelUpBoxOpen");
                    itemAnimation.Play("LevelUpItem");
                    claimButton.gameObject.SetActive(true);
                    openButton.gameObject.SetActive(false);
                    currentState = BoxState.Open;
                    break;
            }
        }
    }
}
