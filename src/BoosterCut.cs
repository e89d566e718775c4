/*
 * Runs the drill booster as a one-shot targeting mode. Enabling the component disables
 * ControlAssistant.main, drops the ui canvas to the Background layer and starts Cut, and disabling
 * reverses both. Cut waits until the session allows input and polls taps for a valid slot. It then
 * plays the spoon there, spends one spoon, crushes and scores the slot, and returns to the Field
 * page.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PopFish;

[RequireComponent(typeof(BoosterButton))]
public class BoosterCut : MonoBehaviour
{
    private BoosterButton booster;

    public Animation spoon;
    public GameObject ui;

    void OnEnable()
    {
        // Normal field control is switched off while the drill waits for a target, and OnDisable
        // turns it back on.
        TurnController(false);
        StartCoroutine(Cut());
        Canvas canvas = ui.GetComponent<Canvas>();
        //ドリル状態で行うので
        if (canvas)
        {
            canvas.sortingLayerName = "Background";
            canvas.sortingOrder = 0;
        }
    }

    void OnDisable()
    {
        TurnController(true);
        Canvas canvas = ui.GetComponent<Canvas>();
        if (canvas)
        {
            canvas.sortingLayerName = "UI";
            canvas.sortingOrder = -1;
        }
    }

    void TurnController(bool b)
    {
        if (ControlAssistant.main == null)
        {
            return;
        }
        ControlAssistant.main.enabled = b;
    }

    IEnumerator Cut()
    {
        spoon.gameObject.SetActive(false);

        // Input is read only after Utils.WaitFor, given CanIWait and 0.1f, completes.
        yield return StartCoroutine(Utils.WaitFor(PopSessionAssistant.main.CanIWait, 0.1f));

        // target keeps the last tapped slot, so a tap that fails the checks below is retested each
        // frame until another tap replaces it.
        Slot target = null;
        while (true)
        {
            if (Input.GetMouseButtonDown(0) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended))
            {
                target = ControlAssistant.main.GetSlotFromTouch();
            }
            if (target != null && PopUtils.CanBeTargetedByBooster(target, ItemType.Drill))
            {
                var isSlotClickable = false;
                // Without a guide any targetable slot is accepted. With one, only slots the guide
                // marks touchable are accepted, and the guide is told about the click.
                if (GuideProfile.main == null)
                {
                    isSlotClickable = true;
                }
                else if (GuideProfile.main.isSlotElementTouchable(target.x, target.y))
                {
                    GuideProfile.main.CheckClickInput(target.x, target.y);
                    isSlotClickable = true;
                }
                if (isSlotClickable)
                {
                    var targetPos = target.transform.position;
                    spoon.transform.position = target.transform.position;
                    spoon.gameObject.SetActive(true);
                    spoon.Play();
                    spoon.transform.FindChild("Bird1").GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "animation", false);
                    // Counts a running UI animation, and the matching decrement comes after the
                    // spoon finishes playing.
                    CPanel.uiAnimation++;

                    yield return new WaitForSeconds(0.5f);

                    // The spoon is charged after the 0.5 s delay, once per successful use.
                    ProfileAssistant.main.local_profile["spoon"]--;
                    ItemCounter.RefreshAll();

                    // When popUser exists, the user is reloaded from the profile and saved, and a
                    // request using one DRILL_REQUEST at the current level is stored.
                    if (PopUserManager.main.popUser != null)
                    {
                        PopUserManager.main.LoadFromProfileData();
                        PopUserManager.main.SavePopUserToPrefs(false);
                        Dictionary<int, int> itemInfo = new Dictionary<int, int>();
                        itemInfo.Add((int)PopItemType.DRILL_REQUEST, 1);
                        PopUseItemRequest popRequest = new PopUseItemRequest(PopUserManager.main.popUser.gameId,
                            PopUtils.GetCurrentTimeInMillis(), itemInfo, LevelProfile.main.level);
                        PopUserManager.main.SavePlayerPopRequest(popRequest);
                    }
                    var chipCount = 0;
                    // The score check runs before SlotCrush so it sees the chip present when the
                    // slot was targeted, which makes chipCount either 0 or 1.
                    if (canGetScore(target.x, target.y))
                    {
                        chipCount++;
                    }
                    FieldAssistant.main.SlotCrush(target.x, target.y, false, true,-1, null, true);
                    if (chipCount > 0)
                    {
                        // With chipCount 1 the score is Utils.getScore(1), added to the session
                        // score and shown as a bubble at targetPos.
                        var score = Utils.getScore(chipCount);
                        SetScore(score, targetPos);
                    }
                    // Waits frame by frame until the spoon animation ends before hiding it and
                    // releasing the UI animation count.
                    while (spoon.isPlaying)
                    {
                        yield return 0;
                    }
                    spoon.gameObject.SetActive(false);
                    PopSessionAssistant.main.EventCounter();
                    PopSessionAssistant.main.boosterEvent++;
                    CPanel.uiAnimation--;
                    if (GuideProfile.main != null)
                    {
                        GuideProfile.main.CheckClickInput(target.x, target.y);
                    }
                    // One use per activation: the loop ends after a successful crush.
                    break;
                }
            }
            yield return 0;
        }
        UIAssistant.main.ShowPage("Field");
        PopSessionAssistant.main.StartTeleportGravity();
    }

    public void SetScore(int s,Vector3 pos)
    {
        PopSessionAssistant.main.score += s;
        ScoreBubble.Bubbling(s, pos);
    }

    /// <summary>
    /// True only when the slot exists, holds a chip, and GetChipMatch on that chip returns a value.
    /// </summary>
    public bool canGetScore(int x,int y)
    {
        var ret = false;
        var slot = Slot.GetSlot(x, y);

        if (slot && slot.GetChip() && slot.GetChip().GetChipMatch())
        {
            ret = true;
        }
        return ret;
    }



    /// <summary>
    /// Shows the Field page only when no guide is active, and does nothing while GuideProfile.main
    /// is set.
    /// </summary>
    public void hidePanel()
    {
        var flg = false;
        if (GuideProfile.main == null)
        {
            flg = true;
        }
        else
        {
            flg = false;
        }
        if (flg)
        {
            UIAssistant.main.ShowPage("Field");
        }
    }
}
