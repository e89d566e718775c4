// Request to the game server: asks for all of the user's mails, in the player's language.

public class RequestMailGetAll : Request
{
	public int userId;
	public string language;

	public RequestMailGetAll(int userId, string language)
	{
		this.userId = userId;
		this.language = language;
	}
}
