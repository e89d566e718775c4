// Request to the game server: uploads the real user's local data and the queued PopRequests (built by PopUserManager.GenerateSyncSendData); the reply is the merged PopUser.
public class RequestSyncData : UserUploadRequest
{
	public int userId;
}
