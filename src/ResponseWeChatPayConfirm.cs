/// <summary>
/// Payment confirmation response whose content field holds a WeChatCallback payload.
/// </summary>
public class ResponseWeChatPayConfirm : Response
{
	public WeChatCallback content;
}
