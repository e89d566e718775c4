// The local user's data and queued PopRequests that the sync and temp-user requests upload (filled by PopUserManager).
using System.Collections.Generic;

public class UserUploadRequest : Request
{
	public string huId;
	public int gameId;
	public double stamina;
	public long staminaTime;
	public long unlimitedStamiaTime;
	public int diamond;
	public int maxLevel;
	public int savingBox;
	public List<PopItem> items;
	public List<PopScore> scores;
	public List<PopRequest> popRequests;
}
