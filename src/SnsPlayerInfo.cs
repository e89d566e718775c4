/*
 * Keeps every awoken SnsPlayerInfo filled with the current player's SNS identity. Each instance
 * adds its Init to a static action in Awake and removes it in OnDestroy, so InitAll re-reads all
 * of them at once.
 */
using UnityEngine;
using System;

public class SnsPlayerInfo : SnsUserInfo {
	public static Action refresh = () => {};

	void Awake () {
		refresh += Init;
		Init();
	}

	void OnDestroy () {
		refresh -= Init;
	}

	void Init () {
		if (PopUserManager.main.popUser != null) {
			SnsBase sns = SnsBaseFactory.LoadSnsSDK((SnsBase.SnsType)PopUserManager.main.popUser.snsType);
			snsId = sns.GetSnsId();
			snsName = sns.GetSnsName();
			playerImageUrl = sns.GetSnsIcon();
		}
		// Any field the SNS SDK left empty falls back to the value stored on the server user.
		if (PopUserManager.main.popUser != null) {
			userId = PopUserManager.main.popUser.userId;
			if (string.IsNullOrEmpty(snsId)) {
				snsId = PopUserManager.main.popUser.snsAccount;
			}
			if (string.IsNullOrEmpty(snsName)) {
				snsName = PopUserManager.main.popUser.snsName;
			}
			if (string.IsNullOrEmpty(playerImageUrl)) {
				playerImageUrl = PopUserManager.main.popUser.snsIcon;
			}
		}
	}

	public static void InitAll () {
		refresh();
	}
}
