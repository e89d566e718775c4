// Request to the game server: starts a Meizu payment order for a product.

public class RequestMeizuStart : Request
{
	public string meizuId;
	public string iap;
	public string userId;

	public RequestMeizuStart(string meizuId, string iap, string userId)
	{
		this.meizuId = meizuId;
		this.iap = iap;
		this.userId = userId;
	}
}
