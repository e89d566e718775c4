/*
 * Shares a link to the current user's story page through that user's linked social SDK.
 */
using UnityEngine;

public class FriendAddQRPanel : MonoBehaviour {

	public void Share()
	{
		// With no user loaded, or with an SNS type outside the open range between NONE and END, it
		// shows the FaceBookPanel page instead.
		if(PopUserManager.main.popUser == null)
		{
			UIAssistant.main.ShowPageAfterAni("FaceBookPanel");
			return ;
		}
		SnsBase.SnsType type = (SnsBase.SnsType)PopUserManager.main.popUser.snsType;
		if(type <= SnsBase.SnsType.NONE || type >= SnsBase.SnsType.END)
		{
			UIAssistant.main.ShowPageAfterAni("FaceBookPanel");
			return ;
		}

		string shareURL = PopSettingAssistant.main.shareServer + "/popfish/popstory.do?userId=";
		shareURL += PopUserManager.main.popUser.userId ;

		SnsBase sns = SnsBaseFactory.LoadSnsSDK(type);
		sns.Share(shareURL);
	}
}
