/*
 * Represents a bag item that refills lives. It can be used only when at least one is owned and
 * lives are below the limit.
 */
using UnityEngine;
using PopFish;

public class BagItem : Item {

	public bool isUsable;
	public GameObject tips;

	public bool CanUseItem() {
		bool retValue = false;
		if (isUsable) {
			if (ProfileAssistant.main.local_profile [ItemId] > 0
				&& LiveSystemAssistant.lives < LiveSystemAssistant.getLivesLimit()) {
				retValue = true;
			}
		}
		return retValue;
	}

	/// <summary>
	/// Does the same check as CanUseItem, and then spends the item.
	/// </summary>
	public bool UseItem() {
		bool retValue = false;

		if (isUsable) {
			if (ProfileAssistant.main.local_profile [ItemId] > 0
				&& LiveSystemAssistant.lives < LiveSystemAssistant.getLivesLimit()) {
				ItemType itemType = PopUtils.ConvertItemType(ItemId);
				// The lowered count is saved to the player data, and a use request is stored with
				// the current time before the counters are refreshed.
				ProfileAssistant.main.local_profile [ItemId]--;
				PopUserManager.main.LoadFromProfileData();
				PopUserManager.main.SavePopUserToPrefs(false);
				PopUseStaminaItemRequest request = new PopUseStaminaItemRequest(PopUserManager.main.popUser.gameId, PopUtils.GetCurrentTimeInMillis(), (int)itemType);
				PopUserManager.main.SavePlayerPopRequest(request);
				
				ItemCounter.RefreshAll();
				if (ProfileAssistant.main.local_profile [ItemId] <= 0) {
					// Hides itself when the last one is used.
					this.gameObject.SetActive(false);
				}
				int itemLives = PopUtils.GetItemLives(itemType);
				LiveSystemAssistant.lives += itemLives;
				retValue = true;
			} else if (ProfileAssistant.main.local_profile [ItemId] <= 0) {
				UIAssistant.main.ShowTips ("Tips_No_Item");
			} else if (LiveSystemAssistant.lives >= LiveSystemAssistant.getLivesLimit()) {
				UIAssistant.main.ShowTips ("Tips_Lives_Full");
			}
		}
		return retValue;
	}

	public void ShowTips() {
		if (tips != null) {
			tips.SetActive(true);
		}
	}

	public void HideTips() {
		if (tips != null) {
			tips.SetActive(false);
		}
	}

	void OnEnable () {
	}
}
