// Stand-in for the game's server: the upload the game sends in the background after a level.
using Newtonsoft.Json.Linq;

namespace GameServer
{
	public partial class Server
	{
		// RequestSyncBackgroud{userId, the user's data} -> ResponseSyncBackgroud true: merged as RequestSyncData merges.
		Reply SyncBackgroud(JObject r)
		{
			SyncData(r);
			return new Reply("ResponseSyncBackgroud", true);
		}
	}
}
