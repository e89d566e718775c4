/*
 * Shows either the unlimited or the common lives indicator, depending on LiveSystemAssistant's
 * current mode. It refreshes when enabled and whenever ModeChanged fires while enabled.
 */
using UnityEngine;

public class LivesButton : MonoBehaviour
{
    [SerializeField]
    private GameObject unlimitedLive;

    [SerializeField]
    private GameObject commonLive;

    private void OnEnable()
    {
        // The mode may have changed while this was disabled, so the indicator is synced before
        // listening.
        SwitchMode();
        LiveSystemAssistant.ModeChanged += OnModeChanged;
    }

    private void OnDisable()
    {
        LiveSystemAssistant.ModeChanged -= OnModeChanged;
    }

    private void OnModeChanged()
    {
        SwitchMode();
    }

    private void SwitchMode()
    {
        switch (LiveSystemAssistant.main.currentMode)
        {
            case LiveSystemAssistant.Mode.Unlimite:
                unlimitedLive.SetActive(true);
                commonLive.SetActive(false);
                break;
            // None and Custom share the common indicator; any other mode value leaves both objects
            // unchanged.
            case LiveSystemAssistant.Mode.None:
            case LiveSystemAssistant.Mode.Custom:
                unlimitedLive.SetActive(false);
                commonLive.SetActive(true);
                break;
        }
    }
}
