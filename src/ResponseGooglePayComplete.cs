/*
 * Completed-purchase payload holding the updated user, product id and purchase id.
 */
using System;

public class GooglePayCompleteInfo:EventArgs
{
	public PopUser popUser;
	public string iap;
	public string purchaseId;
}

public class ResponseGooglePayComplete : Response
{
	public GooglePayCompleteInfo content;
}
