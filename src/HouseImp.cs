/*
 * Abstract contract for a house: map player and friend updates, level lookup and current-level
 * access, level UI, and the start, restart, next, quit, lose and win flows. HouseManager keeps
 * these per house name, calls Init when switching, and calls LoadLevelUI after the map loads.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class HouseImp : MonoBehaviour {

	public abstract void Init();
	//玩家当前位置
	public abstract HouseMapPlayer GetMapPlayer();
	//更新玩家位置
	public abstract void UpdateMapPlayer();
	//更新好友位置
	public abstract void UpdateFriendPlayer();
	//加载关卡
	public abstract void LoadLevel(int level);
	//是否包含这个关卡
	public abstract bool ContainLevel(int level);
	//获取关卡配置
	public abstract LevelProfile GetLevel(int level);
	//获取当前关卡
	public abstract int GetCurrentLevel();
	public abstract void SetCurrentLevel(int level);
	public abstract int GetPlayLevel();
	//地图的节点
	public abstract List<MapLocation> GetMapLocations();
	//加载关卡选择界面
	public abstract void LoadLevelUI();
	//加载关卡按钮、
	public abstract string GetLevelButtonType();
	//直接进入下一个关卡
	public abstract void PlayNextLevel();
	//开始当前关卡
	public abstract void StartLevel();
	//重玩
	public abstract void RestartLevel();
	//退出关卡
	public abstract void Quit();
	//输了
	public abstract void Lose();
	//赢了
	public abstract void Win();
}
