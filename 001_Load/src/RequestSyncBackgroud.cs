// Request to the game server: syncs the house map's background data (built by PopUserManager.GenerateSyncBackgroudData).
public class RequestSyncBackgroud : Request
{
}
