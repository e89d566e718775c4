// Base of the game server's replies: each Response… class declares its own typed content.
public class Response
{
	public object content;
}
