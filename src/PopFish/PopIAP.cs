// The server's record of an in-app purchase.
namespace PopFish
{
	public class PopIAP
	{
	}
}
