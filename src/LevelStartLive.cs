/*
 * Shows a fixed 1 in the assigned Text when the component starts.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelStartLive : MonoBehaviour
{
    public Text text;

    private void Start()
    {
        text.text = 1.ToString();
    }
}
