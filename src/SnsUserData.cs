/// <summary>
/// Plain data for one social-network user; type is cast to SnsBase.SnsType when binding.
/// </summary>
public class SnsUserData
{
	public string id;
	public string name;
	public string playerImageUrl;
	public int type;
}
