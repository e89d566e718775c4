/*
 * Collects feedback text and an email address and sends them to the server as a single request.
 * UpdateState enables the send button only while both fields are valid. Send subscribes to both
 * socket results and shows a waiting page. Whichever handler fires removes both subscriptions, so
 * later socket events do not reach this panel.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text.RegularExpressions;

public class FeedbackPanel : MonoBehaviour
{
	[SerializeField]
	private InputField emailInputField;
	[SerializeField]
	private InputField contentInputField;
	[SerializeField]
	private Button sendButton;
	
	private enum FeedbackState { Disable, Enable };
	
	public void Send()
    {
		string email = emailInputField.text;
		string content = contentInputField.text;
		
		// Invalid input is ignored here, so this relies on the button state set by UpdateState.
		if(IsEmailValid(email) && IsContentValid(content))
        {
			// Falls back to the temporary user id when no user is loaded.
			int userId = PopUserManager.TEMP_USER_ID;
			if(PopUserManager.main.popUser != null)
			{
				userId = PopUserManager.main.popUser.userId;
			}
			
			Request request = new RequestFeedback(userId, email, content);
			MySocket.main.Send(request);
			
			// Subscribing to both events lets exactly one outcome close the waiting page.
			MySocket.main.SocketSuccess += OnSocketSuccess;
			MySocket.main.SocketFailed += OnSocketFailed;
			
			UIAssistant.main.ShowPage("NetWaiting");
		}
		
	}
	
	public void UpdateState()
    {
		string email = emailInputField.text;
		string content = contentInputField.text;
		
		if(IsEmailValid(email) && IsContentValid(content))
		{
			SetState(FeedbackState.Enable);
		}
		else
		{
			SetState(FeedbackState.Disable);
		}
		
	}
	
	private void OnSocketSuccess(object sender,System.EventArgs e)
    {
		MySocket.main.SocketSuccess -= OnSocketSuccess;
		MySocket.main.SocketFailed -= OnSocketFailed;
		
		// Called twice to step back two pages, the first being the waiting page that Send showed.
		// The fields are cleared only on success.
		UIAssistant.main.ShowPreviousPageAfterAni();
		UIAssistant.main.ShowPreviousPageAfterAni();
		
		ClearContent();
	}
	
	private void OnSocketFailed(object sender,System.EventArgs e)
	{
		MySocket.main.SocketSuccess -= OnSocketSuccess;
		MySocket.main.SocketFailed -= OnSocketFailed;
		
		// Closes the waiting page, then shows the NetOff page. The typed text is kept so it can be
		// sent again.
		UIAssistant.main.ShowPreviousPageAfterAni();
		UIAssistant.main.ShowPageAfterAni("NetOff");
		
	}
	void OnEnable()
	{
		UpdateState();
	}
	
	
	private bool IsEmailValid(string email)
    {
		Debug.Log("Email:" + email);

		// Accepts a local part of letters, digits, underscores or hyphens, optionally followed by
		// dot-separated word groups. Then comes "@", one or more "word." groups, and a final group
		// of 2 to 5 word characters. Surrounding whitespace is allowed.
		Regex regex = new Regex(@"^\s*([A-Za-z0-9_-]+(\.\w+)*@(\w+\.)+\w{2,5})\s*$");
		if(regex.IsMatch(email))
		{
			return true;
		}


		return false;
	}
	
	private bool IsContentValid(string content)
    {
		Debug.Log("Content:" + content);
		if (content.Length>0)//just has some content,no need to judge length
		{
			return true;
		}
		return false;
	}
	
	private void ClearContent()
    {
		emailInputField.text = string.Empty;
		contentInputField.text = string.Empty;
		// Disables the button because the fields it just emptied are no longer valid.
		SetState(FeedbackState.Disable);
	}
	
	private void SetState(FeedbackState state)
    {
		switch(state)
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
