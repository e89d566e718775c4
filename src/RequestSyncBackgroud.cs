// Request to the game server: the background upload after a level, with the same data as RequestSyncData (built by PopUserManager.GenerateSyncBackgroudData); the reply is only a flag.
public class RequestSyncBackgroud : RequestSyncData
{
}
