// Request to the game server: sends the player's feedback text and e-mail address.

public class RequestFeedback : Request
{
	public int userId;
	public string email;
	public string content;

	public RequestFeedback(int userId, string email, string content)
	{
		this.userId = userId;
		this.email = email;
		this.content = content;
	}
}
