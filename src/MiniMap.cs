/*
 * Summarises one chapter of levels, from startLevel to endLevel inclusive, on the level map: stars
 * earned against the three possible per level, and how far the player's current level has got
 * through the chapter. OnEnable recomputes everything each time it is shown, and each setter skips
 * a UI reference left unassigned. Clicking it centres the map camera on the chapter's middle level
 * and opens the level list.
 */
using UnityEngine;
using UnityEngine.UI;

public class MiniMap : MonoBehaviour
{
	public Text getStartText;
	public Text totalStarText;
	public Text endLevelText;
	public Slider slider;
	public Transform player;
	public string playerMoveAni;
	public int startLevel;
	public int endLevel;
	int totalStar;
	int getStar;
	int perLevelStar = 3;
	
	public void OnClick()
	{
		// Integer division happens before CeilToInt, so start 1 and end 10 give 11 / 2 = 5.
		int viewLevel = Mathf.CeilToInt((startLevel + endLevel)/2);
		LevelMap.main.ResetMapCameraAtLevel(viewLevel);

		UIAssistant.main.ShowPageAfterAni("LevelList");
	}
	
	void SetTotalStar(int star)
	{
		if (totalStarText != null)
		{
			totalStarText.text = star.ToString();
		}
	}
	
	void SetGetStar(int star)
	{
		if (getStartText != null)
		{
			getStartText.text = star.ToString();
		}
	}

	void SetEndLevel(int level)
	{
		if (endLevelText != null)
		{
			endLevelText.text = level.ToString();
		}
	}

	void SetProgress (float progress)
	{
		if (slider != null)
		{
			slider.value = progress;
		}
	}
	
	void SetPlayerVisible (bool visible)
	{
		if (player != null)
		{
			player.gameObject.SetActive(visible);
		}
	}
	
	void SetPlayerProgress(float progress)
	{
		if (player != null)
		{
			Animation ani = player.GetComponent<Animation>();
			if (ani != null && ani.GetClip(playerMoveAni) != null)
			{
				// Seeks the move clip to progress times its length, samples that pose and stops,
				// leaving the marker frozen there; a 2-second clip at 0.5 is posed at 1 second.
				float aniLength = ani[playerMoveAni].length;
				float aniTime = aniLength * progress;
				ani.Stop();
				ani.Play(playerMoveAni);
				ani[playerMoveAni].time = aniTime;
				ani.Sample();
				ani.Stop();
			}
		}
	}

	int GetLevelStar(int level)
	{
		int getStar = 0;
		LevelProfile levelProfile = HouseManager.main.GetMainHouse().GetLevel(level);
		int score = ProfileAssistant.main.local_profile.GetScore(level);
		// Thresholds are strict, so a score equal to a threshold does not earn that star; with
		// thresholds 100, 200, 300 a score of 250 gives 2.
		if (score > levelProfile.firstStarScore)
		{
			getStar += 1;
		}
		if (score > levelProfile.secondStarScore)
		{
			getStar += 1;
		}
		if (score > levelProfile.thirdStarScore)
		{
			getStar += 1;
		}
		return getStar;
	}
	
	void OnEnable()
	{
		SetEndLevel(endLevel);

		int totalLevel = endLevel - startLevel + 1;
		// Levels 1 to 10 give 10 * 3 = 30 possible stars.
		totalStar = totalLevel * perLevelStar;
		SetTotalStar(totalStar);

		getStar = 0;
		for (int i = startLevel; i <= endLevel; i++)
		{
			getStar += GetLevelStar(i);
		}
		SetGetStar(getStar);

		int playerLevel = HouseManager.main.GetMainHouse().GetCurrentLevel();
		// Before the chapter the bar is empty and after it full, with the marker hidden in both;
		// only a current level inside the range shows the marker.
		if (startLevel > playerLevel)
		{
			SetProgress(0);
			SetPlayerVisible(false);
		}
		else if (startLevel <= playerLevel && endLevel >= playerLevel)
		{
			int playerMapLevel = playerLevel - startLevel;
			int totalMapLevel = endLevel - startLevel;
			// For example, start 1, end 11 and current level 6 give 5 / 10 = 0.5; a chapter of one
			// level gives 0.
			float progress = totalMapLevel > 0 ? (float)playerMapLevel/(float)totalMapLevel : 0f;
			SetProgress(progress);
			SetPlayerVisible(true);
			SetPlayerProgress(progress);
		}
		else if (endLevel < playerLevel)
		{
			SetProgress(1);
			SetPlayerVisible(false);
		}
	}
}
