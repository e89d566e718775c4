// Hands out the one SnsBase of each SNS type; a type with no implementation gets a plain SnsBase (logged out).
using System.Collections.Generic;

public class SnsBaseFactory
{
	static Dictionary<SnsBase.SnsType, SnsBase> snsSDKs = new Dictionary<SnsBase.SnsType, SnsBase>();

	public static SnsBase LoadSnsSDK(SnsBase.SnsType type)
	{
		SnsBase sns;
		if (!snsSDKs.TryGetValue(type, out sns))
		{
			switch (type)
			{
				case SnsBase.SnsType.FACEBOOK:
					sns = new SnsFacebookImp();
					break;
				case SnsBase.SnsType.WECHAT:
					sns = new SnsWeChatImp();
					break;
				case SnsBase.SnsType.HERS:
					sns = new SnsHersImp();
					break;
				default:
					sns = new SnsBase();
					break;
			}
			snsSDKs[type] = sns;
		}
		return sns;
	}
}
