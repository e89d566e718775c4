// Request to the game server: takes the gifts of all of the user's mails.

public class RequestMailGetAllGift : Request
{
	public int userId;

	public RequestMailGetAllGift(int userId)
	{
		this.userId = userId;
	}
}
