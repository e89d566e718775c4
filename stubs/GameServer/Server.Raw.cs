// Stand-in for the game's server: the raw messages of ConnectSocket ("<#CONNECT#>", no line end) on the request port,
// told apart from the JSON lines by their first byte; each message is answered on the same connection.
using System.Net.Sockets;
using System.Text;

namespace GameServer
{
	public partial class Server
	{
		static bool IsRaw(TcpClient client)
		{
			var first = new byte[1];
			return client.Client.Receive(first, SocketFlags.Peek) == 1 && first[0] == (byte)'<';
		}

		// Reads "<#NAME#>" messages until the peer goes: CONNECT is answered "<#CONNECTED#>", anything else "<#ERROR#>".
		void ServeRaw(TcpClient client)
		{
			NetworkStream stream = client.GetStream();
			var message = new StringBuilder();
			int b;
			while ((b = stream.ReadByte()) >= 0)
			{
				message.Append((char)b);
				string m = message.ToString();
				if (!m.EndsWith("#>")) continue;
				message.Clear();
				string answer = m == "<#CONNECT#>" ? "<#CONNECTED#>" : "<#ERROR#>";
				Log("GameServer: " + m + " -> " + answer);
				byte[] bytes = Encoding.ASCII.GetBytes(answer);
				stream.Write(bytes, 0, bytes.Length);
			}
		}
	}
}
