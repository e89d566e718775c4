/// <summary>
/// Response type whose content deserializes into a WeChatOrderInfo order record.
/// </summary>
public class ResponseSendTradeNoWX : Response
{
	public WeChatOrderInfo content;
}
