/*
 * Shows or hides a GameObject according to named visibility checks that are kept in a static table
 * shared by every instance. Each instance lists its keys in the inspector. The first Awake fills
 * the table once. The object is then re-evaluated on Awake, on every OnEnable and, if updateDelay
 * is positive, on a timer in Update. The result is applied either to targetGameObject or, when
 * that is null, to this component's own GameObject.
 */
using UnityEngine;
using System.Collections.Generic;

public class DinaVisible : MonoBehaviour
{
	/// <summary>
	/// Seconds between re-checks in Update. Zero or a negative value turns timed polling off.
	/// </summary>
	public float updateDelay;
	/// <summary>
	/// Unscaled time of the last timed check. It starts at 0, so the first poll comes once
	/// Time.unscaledTime reaches updateDelay.
	/// </summary>
	private float lastTime;

	public string[] keys;
	public GameObject targetGameObject;
	
	public delegate bool CheckVisible();
	/// <summary>
	/// Guards Initialize so the static table is filled only once. Dictionary.Add throws on a
	/// duplicate key, so a second fill would fail.
	/// </summary>
	static bool initialized = false;

    public static Dictionary<string,CheckVisible> words = new Dictionary<string, CheckVisible>();
	
	void Awake()
    {
		if(! initialized)
        {
			Initialize();
		}
		UpdateVisible();
	}
	
	/// <summary>
	/// Registers every check under its key. Each delegate reads the current game state when it is
	/// called, so the results change as that state changes.
	/// </summary>
	static void Initialize() 
    {
		words.Add("PuchaseRewardButton",delegate()
        {
			LocalPurchaseRewardUserData localPurchaseRewardUserData = PopPurchaseRewardAssistant.main.GetPurchaseRewardData();
			if(localPurchaseRewardUserData != null && !localPurchaseRewardUserData.hasPurchased)
            {
				return true;
			}
			return false;
		});
		
		words.Add("TreeHouseButton",delegate()
        {
			LocalEventUserData localEventUserData = PopEventDataAssistant.main.GetEventByType(LocalEventUserData.EventUserDataType.TreeHouse);
			// The tree-house check is visible only while progress is below the number of levels.
			// For example, progress 3 with 5 levels shows the object, and progress 5 hides it.
			if(localEventUserData != null && localEventUserData.progress < localEventUserData.levels.Count)
			{
				return true;
			}
			return false;
		});
		
		words.Add("CheckInButton",delegate()
        {
			if(PopUserManager.main.popUser != null)
            {
				int maxCheckInId = PopUserManager.main.popUser.maxCheckInId;
				if(PopSettingAssistant.main.checkinDays != null)
                {

					// Finds the first check-in day later than the highest day already claimed. The
					// button also needs CanCheckin to pass.
					PopCheckIn pci = PopSettingAssistant.main.checkinDays.Find((obj) => (obj.day > maxCheckInId));
										
					if(pci != null && PopUserManager.main.popUser.CanCheckin())
                    {
						return true;
					}
				}
			}
			return false;
		});
		
		words.Add("AdsGoldButton",delegate()
        {
			if(PopUserManager.main.popUser != null)
			{
				
				int adsRemainigCount = PopUserManager.main.popUser.adsRemainingToday;
				// Needs ads left today and lives below the limit, so the button hides when lives
				// are full.
				if(adsRemainigCount > 0 && LiveSystemAssistant.lives < LiveSystemAssistant.getLivesLimit())
				{
					return true;
				}
			}
			return false;
		});

		words.Add("ExtendLiveButton",delegate()
		{
			if(PopUserManager.main.popUser != null)
			{
				int extendstamina = PopUserManager.main.popUser.extendStamina;
				if(extendstamina == 0)
				{
					return true;
				}
			}
			return false;
		});
		
		words.Add("HersComponent",delegate()
          {
			return false;
		});
		
		words.Add("NotHersComponent",delegate()
          {
			return true;
		});
		
		words.Add("WeiXinShow",delegate()
          {
			return false;
		});
		
		words.Add("WeiXinHide",delegate()
          {
			return true;
		});
		initialized = true;
		
	}
	
	void OnEnable()
    {
		UpdateVisible();
	}

	/// <summary>
	/// Polls with unscaled time, so a zero timeScale does not stop it. With updateDelay 2 and
	/// lastTime 10, the next check runs at 12 or later.
	/// </summary>
	void Update()
    {
		if(updateDelay <= 0)
        {
			return;
		}
		
		if(lastTime + updateDelay > Time.unscaledTime)
        {
			return;
		}
		
		lastTime = Time.unscaledTime;
		
		UpdateVisible();
	}
	
	/// <summary>
	/// Each key found in the table overwrites the result, so the last matching key decides. Keys
	/// that are not in the table are skipped. If no key matches, the result stays false and the
	/// object is hidden.
	/// </summary>
	void UpdateVisible()
    {
		bool result = false;
		for (int i = 0;i < this.keys.Length;i++)
        {
			if (words.ContainsKey (this.keys[i]))
			{
				result = words[this.keys[i]]();		
			}
		}
		if(this.targetGameObject != null)
        {
			this.targetGameObject.SetActive(result);
		}
        else
        {
			this.gameObject.SetActive(result);
		}
	}



}
