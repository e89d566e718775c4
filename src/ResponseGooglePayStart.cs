/*
 * Purchase-start types; the response's content is a bare integer, not GooglePayOrderInfo.
 */
using System;

public class GooglePayOrderInfo : EventArgs
{
	public int purchaseId;
}

/*  
	* @Response: 支付开始
	* @QueryParameters
	* {
	*/
public class ResponseGooglePayStart : Response
{
	public int content;
}
