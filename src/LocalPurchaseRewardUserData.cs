/*
 * Holds one purchase reward offer: its IAP id, validity window, reward items and purchase flag.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class LocalPurchaseRewardUserData 
{
	public string iapId;
	public DateTime startTime;
	public DateTime endTime;
	public List<GameItemWithNum> rewards;
	public bool hasPurchased;
}
