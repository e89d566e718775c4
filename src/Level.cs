/*
 * Numbers its profile by sibling order, so the first child becomes level 1.
 */
using UnityEngine;

public class Level : MonoBehaviour {

    public LevelProfile profile;

    void Awake() {
        profile.level = transform.GetSiblingIndex() + 1;
    }
}
