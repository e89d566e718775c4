// Request to the game server: starts an Oppo payment order for a product.

public class RequestOppoStart : Request
{
	public string iap;

	public RequestOppoStart(string iap)
	{
		this.iap = iap;
	}
}
