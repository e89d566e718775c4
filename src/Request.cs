// Base of every request the game sends to its server through MySocket.
public class Request
{
}
