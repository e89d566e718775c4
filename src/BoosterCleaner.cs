/*
 * Runs one Cleaner booster use each time the object is enabled. It moves the UI canvas to the
 * Background sorting layer, turns off the control component and starts a coroutine. The coroutine
 * waits until the session can wait, then polls each frame for a click or touch on a slot the
 * booster can target. On a hit it spends one cleaner, crushes that slot's whole column and adds
 * score, then shows the Field page. Disabling restores the canvas sorting and turns control back
 * on.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PopFish;
public class BoosterCleaner : MonoBehaviour
{
    public GameObject ui;
    private BoosterButton booster;
    public Animation spoon;
    public float firstWaitTime = .3f;
    public float crushInterval = .1f;
    void OnEnable()
    {
        Canvas canvas = ui.GetComponent<Canvas>();
        if (canvas)
        {
            //キャンバスのソーティングを変更
            canvas.sortingLayerName = "Background";
            canvas.sortingOrder = 0;
        }
        //操作不能にする
        TurnController(false);

        StartCoroutine(Clean());
    }


    void OnDisable()
    {
        Canvas canvas = ui.GetComponent<Canvas>();

        if (canvas)
        {
            //キャンバスのソーティングを戻す
            canvas.sortingLayerName = "UI";
            canvas.sortingOrder = -1;
        }

        //操作可能にする
        TurnController(true);
    }

    /// <summary>
    /// Does nothing when there is no ControlAssistant instance.
    /// </summary>
    void TurnController(bool b)
    {
        if (ControlAssistant.main == null)
        {
            return;
        }
        ControlAssistant.main.enabled = b;
    }

    IEnumerator Clean()
    {
        spoon.gameObject.SetActive(false);
        yield return StartCoroutine(Utils.WaitFor(PopSessionAssistant.main.CanIWait, 0.1f)); //状態が待機可能になるまで待機
        PopFish.Slot slot = null;
        while (true)
        {
            // && binds tighter than ||, so this reads as a mouse press or an ended first touch.
            if (Input.GetMouseButtonDown(0) || Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended)
            {
                // slot keeps its last value between frames, so an untargetable slot is rechecked
                // each frame until a new tap replaces it.
                slot = ControlAssistant.main.GetSlotFromTouch();
            }
            if (slot != null && PopFish.PopUtils.CanBeTargetedByBooster(slot, ItemType.Cleaner))
            {
                //TuroialがあってかつSlotへのクリックインプットがなければ・・・
                if(GuideProfile.main != null)
                {
                    GuideProfile.main.CheckClickInput(slot.x, slot.y);
                }
                // The spoon takes the slot's x and z, with y fixed at 0.
                spoon.transform.position = new Vector3(slot.transform.position.x, 0, slot.transform.position.z);
                spoon.gameObject.SetActive(true);
                spoon.Play();
                spoon.transform.FindChild("Whale").GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "attack", false);
                // uiAnimation and crush are raised here and lowered together after the spoon
                // finishes.
                CPanel.uiAnimation++;
                yield return new WaitForSeconds(firstWaitTime);
                // One cleaner is taken only after firstWaitTime has passed.
                ProfileAssistant.main.local_profile["cleaner"]--;
                ItemCounter.RefreshAll();
                PopSessionAssistant.main.crush++;

                if (PopUserManager.main.popUser != null)
                {
                    //【重要】popuserのPopItemDictに適用するとplayerProfileのローカルデータが最新ではなくなってしまう
                    //なのでpopuserは通信時にローカルデータと合わせるためにLoadする
                    PopUserManager.main.LoadFromProfileData();
                    PopUserManager.main.SavePopUserToPrefs(false);

                    //request化の開始 ブースターの使用数を送信用にrequest化
                    Dictionary<int, int> useItemDict = new Dictionary<int, int>();

                    useItemDict.Add((int)ItemType.Cleaner, 1);
                    PopUseItemRequest useR = new PopUseItemRequest(PopUserManager.main.popUser.gameId,PopFish.PopUtils.GetCurrentTimeInMillis(), useItemDict,LevelProfile.main.level);
                    PopUserManager.main.SavePlayerPopRequest(useR);
                }

                Vector3 targetPos = slot.transform.position;
                int chipCount = 0;
                int sx = slot.x;
                int height = LevelProfile.main.height;
                // Rows run from 0 to height-1, one crush every crushInterval seconds. For example,
                // height 9 and an interval of 0.1 take about 0.9 s.
                for (int y = 0; y<height; y++)
                {
                    // The chip is checked before SlotCrush runs on the same slot.
                    if (canGetScore(sx, y)) chipCount++;
                    FieldAssistant.main.SlotCrush(sx, y, false, true, -1, null, false);
                    yield return new WaitForSeconds(crushInterval);
                }
                if (chipCount > 0)
                {
                    // One score is computed from the column's total chip count, not from each
                    // chip.
                    int score = Utils.getScore(chipCount);
                    SetScore(score, targetPos);
                }
                while (spoon.isPlaying) yield return 0;
                spoon.gameObject.SetActive(false);
                PopSessionAssistant.main.EventCounter();
                PopSessionAssistant.main.boosterEvent++;
                CPanel.uiAnimation--;
                PopSessionAssistant.main.crush--;
                // Leaving the loop limits each enable to a single use.
                break;
            }
            yield return 0;
        }

        UIAssistant.main.ShowPage("Field");
        PopSessionAssistant.main.StartTeleportGravity();
    }

    public void SetScore(int s, Vector3 pos)
    {
        PopSessionAssistant.main.score += s;
        ScoreBubble.Bubbling(s, pos);
    }

    /// <summary>
    /// Returns true only when the slot exists, holds a chip, and that chip's GetChipMatch is
    /// truthy.
    /// </summary>
    public bool canGetScore(int x, int y)
    {
        bool flg = false;
        PopFish.Slot slot = PopFish.Slot.GetSlot(x, y);

        if (slot && slot.GetChip() && slot.GetChip().GetChipMatch())
        {
            flg = true;
        }
        return flg;
    }
}
