// Request to the game server: starts a YSDK (Midas) payment order for a product.

public class RequestMidasPayStart : Request
{
	public string iap;

	public RequestMidasPayStart(string iap)
	{
		this.iap = iap;
	}
}
