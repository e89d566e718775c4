// Request to the game server: takes the gift of one mail.

public class RequestMailGetGift : Request
{
	public int userId;
	public int mailId;

	public RequestMailGetGift(int userId, int mailId)
	{
		this.userId = userId;
		this.mailId = mailId;
	}
}
