/*
 * Lets the player move an account onto this device using the unique code typed into a form.
 * UpdateState enables the send button only while the code field is not empty, and it runs each
 * time the panel is enabled. Send builds a transfer request, subscribes to both socket result
 * events and shows the NetWaiting page. Each result handler removes both subscriptions first, so
 * only one of them reacts to a given request. On success the saved profile takes the returned
 * code, the map reloads and the form is cleared.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class AccountTransferPanel : MonoBehaviour
{
    [SerializeField]
    private InputField huIdField;
    [SerializeField]
    private InputField uniqueCodeField;
    [SerializeField]
    private Button sendButton;

    private enum FeedbackState
    {
        Disable, Enable
    }

    /// <summary>
    /// The huId text goes into the request without any check. Only the unique code decides whether
    /// anything is sent.
    /// </summary>
    public void Send()
    {
        string huId = huIdField.text;
        string uniqueCode = uniqueCodeField.text;

            if (IsUniqueCodeValid(uniqueCode))
            {
                Request request = new RequestAccountTransfer(uniqueCode, huId);

                MySocket.main.Send(request);
                // Handlers are attached on every send and detached in whichever handler fires, so
                // a send with no result leaves them attached.
                MySocket.main.SocketSuccess += OnSocketSuccess;
                MySocket.main.SocketFailed += OnSocketFailed;

                UIAssistant.main.ShowPage("NetWaiting");
            }
    }

    public void UpdateState()
    {
        string huId = huIdField.text;
        string uniqueCode = uniqueCodeField.text;
            
            if (IsUniqueCodeValid(uniqueCode))
            {
                SetState(FeedbackState.Enable);
            }
            else
            {
                SetState(FeedbackState.Disable);
            }
    }

    private void OnSocketSuccess(object sender, EventArgs e)
    {
        MySocket.main.SocketSuccess -= OnSocketSuccess;
        MySocket.main.SocketFailed -= OnSocketFailed;

        // If the payload is not a PopUser, the profile keeps its old code, but the map still
        // reloads and the pages still close.
        PopUser user = e as PopUser;
        if (user != null)
        {
			ProfileAssistant.main.local_profile.unique_Code = user.uniqueCode;
			ProfileAssistant.main.SaveUserInventory();
        }
        LevelMap.main.LoadHouseMap("CommonHouse", false);
        LevelMap.main.UpdateCameraPos();
        LevelMap.main.UpdateMapPlayer();

        // Called twice: the first call closes NetWaiting and the second leaves the page that was
        // open beneath it.
        UIAssistant.main.ShowPreviousPageAfterAni();
        UIAssistant.main.ShowPreviousPageAfterAni();

        // Clearing also disables the button, because ClearContent ends with SetState(Disable).
        ClearContent();
    }

    private void OnSocketFailed(object sender, EventArgs e)
    {
        MySocket.main.SocketSuccess -= OnSocketSuccess;
        MySocket.main.SocketFailed -= OnSocketFailed;

        UIAssistant.main.ShowPreviousPageAfterAni(); // Close NetWaiting
        // The failure path steps back only once, closing NetWaiting, so the form stays open under
        // the NetOff page.
        UIAssistant.main.ShowPageAfterAni("NetOff");
    }

    private void OnEnable()
    {
        UpdateState();
    }

    private bool IsUniqueCodeValid(string uniqueCode)
    {
		Debug.Log("UniqueCode:" + uniqueCode);
        // Any non-empty text passes, so a single space counts as valid.
        return (uniqueCode.Length > 0);
    }

    private void ClearContent()
    {
        huIdField.text = string.Empty;
        uniqueCodeField.text = string.Empty;
        SetState(FeedbackState.Disable);
    }

    private void SetState(FeedbackState state)
    {
        switch (state)
        {
            case FeedbackState.Enable:
                sendButton.interactable = true;
                break;

            case FeedbackState.Disable:
                sendButton.interactable = false;
                break;
        }
    }
}
