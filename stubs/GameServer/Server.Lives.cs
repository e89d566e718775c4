// Stand-in for the game's server: the background upload after a level, which also carries the queued uses of
// stamina items (their lives and item counts are already in the user's numbers that Merge takes).
using Newtonsoft.Json.Linq;

namespace GameServer
{
	public partial class Server
	{
		// RequestSyncBackgroud{userId, the user's data, popRequests} -> ResponseSyncBackgroud true
		Reply SyncBackgroud(JObject r)
		{
			Merge(UserOf(r), UserData(r));
			return new Reply("ResponseSyncBackgroud", true);
		}
	}
}
