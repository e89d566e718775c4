/*  
	* @Response: 同步后台数据
	* @QueryParameters
	* 无
*/
	public class ResponseSyncBackgroud : Response
	{
		/// <summary>
		/// Only a flag comes back; this reply carries no synced data.
		/// </summary>
		public bool content;
	}
