using System.Net.Sockets;
using System.Text;

// State object for reading client data asynchronously
public class StateObject {
    // Client socket.
    public Socket workSocket = null;
    // Size of receive buffer.
    public const int BufferSize = 1024;
    // Receive buffer.
    public byte[] buffer = new byte[BufferSize];
    // Received data string.
    public StringBuilder sb = new StringBuilder();

    /// <summary>
    /// Stays -1 until a length is known, so code reading this field can tell "no length yet" apart
    /// from a real length of zero.
    /// </summary>
    public int dataLength = -1;
}
