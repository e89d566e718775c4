/*
 * Fills this object with one target cell per level target each time it is enabled and empties it
 * when disabled. The cell prefab and the Init call on each TargetElement follow targetsType, and
 * only the in-game layout records its cells in PopSessionAssistant.main.targets. Each cell's image
 * is copied from the target element's own content object.
 */
using System.Collections.Generic;
using UnityEngine;

public class TargetsLayout : MonoBehaviour
{
    public TargetsType targetsType = TargetsType.TargetsInGame;

    public enum TargetsType
    {
        TargetsStart = 1,
        TargetsInGame = 2,
        TargetsEnd = 3
    }

    /// <summary>
    /// Existing children go back to ContentAssistant first so cells from an earlier enable are not
    /// kept.
    /// </summary>
    void OnEnable()
    {
        foreach (Transform t in transform)
        {
            ContentAssistant.main.DestroyItem(t.gameObject);
        }
        if (targetsType == TargetsType.TargetsInGame)
            PopSessionAssistant.main.targets.Clear();
        List<PopSessionAssistant.SessionTarget> targets =
            targetsType == TargetsType.TargetsInGame ?
            LevelProfile.main.GenerateTargets(true) : LevelProfile.main.GenerateTargets(false);
        foreach (PopSessionAssistant.SessionTarget d in targets)
        {
            // Targets with requireNum 0 get no cell.
            if (d.requireNum != 0)
            {
                GameObject targetGragmentGO =
                    targetsType == TargetsType.TargetsInGame ?
                    ContentAssistant.main.GetItem("TargetGridElementSmall", false) : ContentAssistant.main.GetItem("TargetGridElement", false);
                targetGragmentGO.transform.SetParent(transform);
                // Scale is reset to 1 after reparenting so the cell keeps its prefab size under
                // this layout.
                targetGragmentGO.transform.localScale = new Vector3(1, 1, 1);
                if (targetsType == TargetsType.TargetsInGame)
                    PopSessionAssistant.main.targets.Add(targetGragmentGO);
                TargetElement te = targetGragmentGO.GetComponent<TargetElement>();
                te.sessionTarget = d;
                te.targetsType = targetsType;
                if (targetsType == TargetsType.TargetsStart)
                    te.InitLabel();
                else if (targetsType == TargetsType.TargetsInGame)
                    te.InitInvoke();
                else
                    te.InitMark();

                PopSessionAssistant.PopElements em = PopSessionAssistant.GetElementData(d.elementId);
                if (em != null)
                {
                    string conName = PopSessionAssistant.main.GetElementContentName(d.elementId);
                    // A temporary content object supplies the sprite, from its Chip child's
                    // renderer if there is one, else from its own, and is returned right after.
                    GameObject shareContent = ContentAssistant.main.GetItem(conName, false);
                    Transform chip = shareContent.transform.FindChild("Chip");
                    if (chip && chip.GetComponent<SpriteRenderer>())
                    {
                        targetGragmentGO.GetComponent<TargetElement>().image.sprite = chip.GetComponent<SpriteRenderer>().sprite;
                    }
                    else if (shareContent.GetComponent<SpriteRenderer>())
                    {
                        targetGragmentGO.GetComponent<TargetElement>().image.sprite = shareContent.GetComponent<SpriteRenderer>().sprite;
                    }
                    ContentAssistant.main.DestroyItem(shareContent);
                }
            }
        }
    }

    void OnDisable()
    {
        foreach (Transform t in transform)
        {
            // Deactivating the children runs TargetElement.OnDisable, which removes them from the
            // shared refresh.
            t.gameObject.SetActive(false);
        }
        if (targetsType == TargetsType.TargetsInGame)
            PopSessionAssistant.main.targets.Clear();
    }
}
