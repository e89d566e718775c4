// Request to the game server: reports an Oppo payment order as paid.

public class RequestOppoComplete : Request
{
	public int userId;
	public string orderId;

	public RequestOppoComplete(int userId, string orderId)
	{
		this.userId = userId;
		this.orderId = orderId;
	}
}
