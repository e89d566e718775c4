/// <summary>
/// Response type whose content deserializes into an AliPayOrderInfo order record.
/// </summary>
public class ResponseAliPayComplete : Response
{
	public AliPayOrderInfo content;
}
