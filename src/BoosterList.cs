/*
 * Shows only the booster buttons allowed by the current level's limitation. Awake records
 * child–limitation pairs from each BoosterButton.limitationMask. Each OnEnable hides all children,
 * then reactivates those with a pair matching LevelProfile.main.limitation.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(GridLayoutGroup))]
public class BoosterList : MonoBehaviour
{

    private List<KeyValuePair<Limitation, Transform>> limitationPairs = new List<KeyValuePair<Limitation, Transform>>();

    void Awake()
    {
        Initialize();
    }

    /// <summary>
    /// どのLimitationだと表示するのかを事前にチェックしておく
    /// </summary>
    private void Initialize()
    {
        foreach (Transform item in transform)
        {
            var booster = item.GetComponent<BoosterButton>();
            foreach (var limitation in booster.limitationMask)
            {
                // A child listing several limitations gets several pairs, so any one match shows
                // it.
                limitationPairs.Add(new KeyValuePair<Limitation, Transform>(limitation, item));
            }
        }
    }

    void OnEnable()
    {
        Refresh();
    }

    private void Refresh()
    {
        // With no level loaded, children keep their current active state.
        if (LevelProfile.main == null)
        {
            return;
        }
        foreach(Transform t in this.transform){ t.gameObject.SetActive(false); }
        foreach (var pair in limitationPairs)
        {
            if (pair.Key == LevelProfile.main.limitation)
            { 
                pair.Value.gameObject.SetActive(true);
            }
        }
    }

}
