// A level's button on the map, named by its level number: a click loads the level in the current house; it
// shows the level's stars and, past the level reached, its lock. mapPalace is the palace that ends its map section, if any.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelButton : MonoBehaviour
{
	public GameObject mapPalace;
	public List<GameObject> stars = new List<GameObject>();
	public GameObject locker;

	int Level { get { return int.Parse(name); } }

	// The level reached and the scores change with play, account transfers and syncs.
	void Update()
	{
		Refresh();
	}

	public void OnClick()
	{
		HouseManager.main.GetCurrentHouse().LoadLevel(Level);
	}

	// The player has walked here: the level opens.
	public void PlayMoveEndAnimation()
	{
		Refresh();
	}

	void Refresh()
	{
		HouseImp house = HouseManager.main != null ? HouseManager.main.GetCurrentHouse() : null;
		if (house == null || !house.ContainLevel(Level))
			return;
		LevelProfile profile = house.GetLevel(Level);
		int score = ProfileAssistant.main.local_profile.GetScore(Level);
		int star = (score > profile.firstStarScore ? 1 : 0) + (score > profile.secondStarScore ? 1 : 0) + (score > profile.thirdStarScore ? 1 : 0);
		for (int i = 0; i < stars.Count; i++)
			stars[i].SetActive(i < star);
		bool locked = Level > house.GetCurrentLevel();
		if (locker != null)
			locker.SetActive(locked);
		GetComponent<Button>().interactable = !locked;
	}
}
