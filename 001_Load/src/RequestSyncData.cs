// Request to the game server: uploads the user's local data (built by PopUserManager.GenerateSyncSendData).
public class RequestSyncData : Request
{
}
