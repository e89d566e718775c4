/*
 * Keeps named house implementations and tracks the active one. Loading first switches the
 * implementation and calls its Init, then starts a coroutine. That coroutine optionally shows a
 * loading page and waits for UI animations. It then loads the map by house name, positions camera
 * and player, and asks the house for its level UI. Awake sets the static main.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HouseManager : MonoBehaviour {
	public static HouseManager main;
	public List<HouseData> houses;

	private HouseImp currentHouse;
	private string currentHouseName;

	//首次进来加载，默认需要进行loading
	public void LoadHouse(string houseName) {
		LoadHouse(houseName, true);
	}

	//加载指定的房子数据，当需要loading的时候进行加载指定loading
	public void LoadHouse(string houseName, bool needLoading) {
		LoadHouseData(houseName);
		LoadHouseUI(needLoading);
	}

	//加载指定Imp
	public void LoadHouseData (string houseName) {
		// Repeating the current name skips Init, and an unknown name leaves the current house
		// unchanged.
		if (houseName == currentHouseName) {
			return;
		}
		HouseData newHouse = houses.Find(obj => obj.name == houseName);

		if (newHouse == null) {
			return;
		}

		currentHouseName = newHouse.name;
		currentHouse = newHouse.imp;
		currentHouse.Init();
	}

	public void LoadHouseUI(bool needLoading) {
		StartCoroutine(LoadHouseCoroutine(needLoading));
	}

	//获取到最顶层的Imp
	public HouseImp GetMainHouse() {
		// Looks the house up by name; returns null if no entry is named this way.
		return GetHouse("CommonHouse");
	}

	public HouseImp GetHouse(string houseName) {
		HouseData houseData = houses.Find(obj => obj.name == houseName);
		if (houseData == null) {
			return null;
		}
		return houseData.imp;
	}

	public HouseImp GetCurrentHouse() {
		return currentHouse;
	}

	public string GetCurrentHouseName() {
		return currentHouseName;
	}

	void Awake() {
		main = this;
	}

	//加载关卡UI界面
	IEnumerator LoadHouseCoroutine(bool needLoading)
	{
		//是否需要loading，当不需要loading的时候 ，auto的页面会切换到该页面
		if (needLoading) {
			//显示loading界面
			UIAssistant.main.ShowPage("Loading");
			while (CPanel.uiAnimation > 0) { yield return 0; }
		}

		// Also runs when needLoading is false, so page transitions already under way finish first.
		while (CPanel.uiAnimation > 0) { yield return 0; }

		//加载地图数据
		if (LevelMap.main != null) {
			//隐藏loading界面
			LevelMap.main.LoadHouseMap(currentHouseName);
			//当更新地图的时候将玩家设置为连续的位置，当动画播放完成的时候再回调这个方法
			LevelMap.main.UpdateCameraPos();
			LevelMap.main.UpdateMapPlayer();
			currentHouse.LoadLevelUI();
		}
	}
}

[Serializable]
public class HouseData
{
	public string name;
	public HouseImp imp;
}
