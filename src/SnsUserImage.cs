// Shows the picture of the SNS user in userInfo; RefreshAll reloads every live instance, ResetAll puts back their first pictures.
using System;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class SnsUserImage : MonoBehaviour
{
	static Action refresh = () => {};
	static Action reset = () => {};

	public SnsUserInfo userInfo;

	Image image;
	Sprite defaultSprite;

	void Awake()
	{
		image = GetComponent<Image>();
		defaultSprite = image.sprite;
		refresh += Refresh;
		reset += ResetImage;
		Refresh();
	}

	void OnDestroy()
	{
		refresh -= Refresh;
		reset -= ResetImage;
	}

	void Refresh()
	{
		if (userInfo == null || string.IsNullOrEmpty(userInfo.playerImageUrl) || SnsSDKMgr.main == null)
			return;
		SnsSDKMgr.main.LoadImageFrom(userInfo.userId, userInfo.playerImageUrl, 120, 120, (sprite) =>
		{
			if (sprite != null && image != null)
			{
				image.sprite = sprite;
			}
		});
	}

	void ResetImage()
	{
		image.sprite = defaultSprite;
	}

	public static void RefreshAll()
	{
		refresh();
	}

	public static void ResetAll()
	{
		reset();
	}
}
