/*
 * On enable, shows or hides all direct children depending on whether the current level's
 * limitation appears in visibleMask; with no LevelProfile.main or an empty array, they are hidden.
 */
using UnityEngine;

public class LimitationMask : MonoBehaviour
{

    public Limitation[] visibleMask;

    private void OnEnable()
    {
        Refresh();
    }

    private void Refresh()
    {
        if (LevelProfile.main == null)
        {
            SetVisible(false);
            return;
        }

        var v = false;
        foreach (var mask in visibleMask)
        {
            if (mask == LevelProfile.main.limitation)
            {
                v = true;
                break;
            }
        }

        SetVisible(v);
    }

    private void SetVisible(bool v)
    {
        foreach (Transform child in transform)
        {
            child.gameObject.SetActive(v);
        }
    }
}
