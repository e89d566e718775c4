// Request to the game server: claims the wheel part won after watching an ad.

public class ReqeustAdsWheel : Request
{
	public int userId;
	public int wheelId;

	public ReqeustAdsWheel(int userId, int wheelId)
	{
		this.userId = userId;
		this.wheelId = wheelId;
	}
}
