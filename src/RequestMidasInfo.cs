// Request to the game server: sends the YSDK (Midas) pay account of the user.

public class RequestMidasInfo : Request
{
	public int userId;
	public YSDK.YSDKMidasInfo info;

	public RequestMidasInfo(int userId, YSDK.YSDKMidasInfo info)
	{
		this.userId = userId;
		this.info = info;
	}
}
