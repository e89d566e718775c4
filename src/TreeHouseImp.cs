/*
 * Runs the tree house event map. Awake gathers level profiles from the child Level components into
 * `all`, then lets the loaded tree data replace or add entries. Init takes the event's list of
 * levels, turns each known one into a profile numbered by its position, and sets the current stage
 * from saved progress, so it relies on `all` already being filled. A stage is played through
 * LoadLevel, StartLevel and then Win or Lose, which update progress through SetProgress and send
 * end requests. QuitCoroutine removes the field and reopens the level UI, and MovePlayer then
 * walks the avatar one stage forward or, after the last stage, to the palace, where rewards are
 * granted.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using RalbeVo;
using PopFish;

public class TreeHouseImp : HouseImp
{
    public List<MapLocation> locations;

    public Transform levelsTransform;

    public HouseMapPlayerPath path;

    public HouseMapPlayer player;

    public string levelUI;

    public string levelButton;
    /// <summary>
    /// Copy of the event record taken in Init. Levels, rewards and progress are read from it, and
    /// SetProgress keeps its progress in step with the record itself.
    /// </summary>
    private LocalEventUserData eventData;

    /// <summary>
    /// The 1-based stage the player has unlocked, capped at the stage count by SetCurrentLevel. It
    /// stays 0 until Init finds event data.
    /// </summary>
    private int currentTreeLevel = 0;

    /// <summary>
    /// Keyed by each profile's level number, not by stage position.
    /// </summary>
    public Dictionary<int, LevelProfile> all = new Dictionary<int, LevelProfile>();

    /// <summary>
    /// The event's level numbers that were found in `all`, in server order. Its Count is the stage
    /// count used for capping and for the final-stage check.
    /// </summary>
    private List<int> chooseLevels = new List<int>();
    /// <summary>
    /// Keyed by 1-based stage position. For event levels [12, 40, 7] the keys are 1, 2 and 3,
    /// holding profiles taken from levels 12, 40 and 7.
    /// </summary>
    private Dictionary<int, LevelProfile> chooseLevelProfiles = new Dictionary<int, LevelProfile>();
    /// <summary>
    /// Stays -1 until StartLevel records the stage key of the profile being played.
    /// </summary>
    private int playLevel = -1;

    public override void Init()
    {
        // Clearing first lets a repeated Init rebuild both collections instead of hitting
        // duplicate keys in Dictionary.Add.
        chooseLevels.Clear();
        chooseLevelProfiles.Clear();
        LocalEventUserData userData = PopEventDataAssistant.main.GetEventByType(LocalEventUserData.EventUserDataType.TreeHouse);
        if (userData != null)
        {
            eventData = userData.GetClone();
            for (int i = 0; i < eventData.levels.Count; i++)
            {
                int level = eventData.levels[i];
                // Event levels missing from `all` are skipped.
                if (all.ContainsKey(level))
                {
                    chooseLevels.Add(level);
                    LevelProfile profile = all[level];
                    LevelProfile levelProfile = profile.GetClone();
                    // The key is the position in the server list, so skipped entries leave gaps.
                    // For [12, 99, 7] with 99 unknown, the keys are 1 and 3 while
                    // chooseLevels.Count is 2.
                    int serverIndex = i + 1;
                    levelProfile.level = serverIndex;
                    chooseLevelProfiles.Add(serverIndex, levelProfile);
                }
            }
            // Progress is the last finished stage, so the stage to play is one past it: progress 2
            // gives stage 3, clamped to the top stage once all are finished.
            SetCurrentLevel(userData.progress + 1);
        }
    }

    public override HouseMapPlayer GetMapPlayer()
    {
        return player;
    }

    public override void UpdateMapPlayer()
    {
        Debug.Log("UpdateMapPlayer");
        // Unity's bool check fails for both null and destroyed objects.
        if (player && path)
        {
            // Places the avatar at LevelMap's current level, which can lag behind currentTreeLevel
            // until MovePlayer walks it forward.
            int currentLevel = LevelMap.main.currentLevel;
            Transform levelButton = path.GetLevelButton(currentLevel);
            if (levelButton)
            {
                player.transform.position = levelButton.position;
            }
        }
    }

    public override void UpdateFriendPlayer()
    {
        
    }

    public override void LoadLevel(int level)
    {
        // `level` is a stage key from Init, not an original level number. Unknown keys do nothing.
        if (!chooseLevelProfiles.ContainsKey(level))
        {
            return;
        }
        // Win, Lose, StartLevel and RestartLevel read the played stage back through
        // LevelProfile.main.level.
        LevelProfile.main = chooseLevelProfiles[level];
        if (LiveSystemAssistant.lives > 0)
        {
            UIAssistant.main.ShowPageAfterAni("LevelUpChallenge");
        }
        else
        {
            UIAssistant.main.ShowPageAfterAni("NotEnoughLives");
        }
    }

    public override bool ContainLevel(int level)
    {
        return chooseLevelProfiles.ContainsKey(level);
    }

    public override LevelProfile GetLevel(int level)
    {
        if (ContainLevel(level))
        {
            return chooseLevelProfiles[level];
        }
        return null;
    }
    
    public override int GetCurrentLevel()
    {
        return currentTreeLevel;
    }

    public override int GetPlayLevel()
    {
        return playLevel;
    }

    public override void SetCurrentLevel(int level)
    {
        int total = chooseLevels.Count;
        // The value is only capped from above. With 3 stages, 5 becomes 3, while 0 stays 0.
        currentTreeLevel = Mathf.Min(level, total);
    }

    public override List<MapLocation> GetMapLocations()
    {
        Debug.Log("GetMapLocations");
        return locations;
    }

    public override void LoadLevelUI()
    {
        UIAssistant.main.ShowPage(levelUI, true, true);
    }

    public override string GetLevelButtonType()
    {
        return levelButton;
    }

    public override void PlayNextLevel()
    {
        Debug.Log("PlayNextLevel");
        StartCoroutine(PlayNextLevelRoutine());
    }

    public override void StartLevel()
    {
        Debug.Log("StartLevel");
        playLevel = LevelProfile.main.level;
        if (PopUserManager.main.popUser != null && eventData != null)
        {
            // Each start gets a new game id, and the later end and reward requests reuse it.
            PopUserManager.main.popUser.gameId++;
            // Reports the unlocked stage, which can differ from playLevel when an earlier stage is
            // being replayed.
            int level = GetCurrentLevel();
            Dictionary<int, int> items = new Dictionary<int, int>();
            // Each booster in the bag is reported with a count of 1, keyed by its converted item
            // type id.
            foreach (string str in SUBoosterButton.bag)
            {
                ItemType popItemType = PopUtils.ConvertItemType(str);
                items.Add((int) popItemType, 1);
            }
            PopStartHouseLevelRequest request = new PopStartHouseLevelRequest(
                PopUserManager.main.popUser.gameId,
                PopUtils.GetCurrentTimeInMillis(),
                eventData.eventId,
                level,
                items
            );
            PopUserManager.main.SavePlayerPopRequest(request);
        }
    }

    public override void RestartLevel()
    {
        // Only a restart of the frontier stage resets the run: progress goes to 0 and the map
        // returns to stage 1. A replayed earlier stage keeps its progress.
        if (GetCurrentLevel() == LevelProfile.main.level)
        {
            LevelMap.main.currentLevel = 1;
            SetProgress(0);
            // If no stage has key 1, for example because the first event level was unknown,
            // currentTreeLevel stays where it was.
            if (ContainLevel(1))
            {
                SetCurrentLevel(1);
            }
        }
        // Either way the stage that gets loaded is currentTreeLevel, which is 1 after a reset, not
        // necessarily the stage just played.
        StartCoroutine(PlayLevelRoutine(GetCurrentLevel()));
    }

    public override void Quit()
    {
        Debug.Log("Quit");
        StartCoroutine(QuitCoroutine());
    }

    public override void Lose()
    {
        Debug.Log("Lose");
        // A loss is reported with movesCount and the unlocked stage, while Win reports totalMoves
        // and progress.
        if (PopUserManager.main.popUser != null && eventData != null)
        {
            PopEndHouseLevelRequest request = new PopEndHouseLevelRequest(
                PopUserManager.main.popUser.gameId,
                PopUtils.GetCurrentTimeInMillis(),
                eventData.eventId,
                GetCurrentLevel(),
                false,
                PopSessionAssistant.main.movesCount,
                PopSessionAssistant.main.score,
                0,
                0
            );
            PopUserManager.main.SavePlayerPopRequest(request);
        }
        // Losing the frontier stage sends the player back to stage 1 with progress 0, as in
        // RestartLevel.
        if (GetCurrentLevel() == LevelProfile.main.level)
        {
            LevelMap.main.currentLevel = 1;
            SetProgress(0);
            if (ContainLevel(1))
            {
                SetCurrentLevel(1);
            }
        }
        ShowLosePopup();
    }

    public override void Win()
    {
        Debug.Log("Win");
        StartCoroutine(YouWin());
    }

    private void Awake()
    {
        // Inactive children are included. all.Add throws if two profiles share a level number.
        foreach (Level level in levelsTransform.GetComponentsInChildren<Level>(true))
        {
            all.Add(level.profile.level, level.profile);
        }
        // Runs after the scene profiles are added, so the loaded data wins for matching level
        // numbers.
        UpdateLevel();
    }

    public void UpdateLevel()
    {
        foreach (KeyValuePair<int,LevelProfile> pair in Assets._Solsalor.Match_Tree_Engine.Scripts.Load.LoadLevelData.allTree)
        {
            var oldKey = pair.Key;
            if (all.ContainsKey(oldKey))
            {
                all[oldKey] = pair.Value;
            }
            else
            {
                all.Add(pair.Key,pair.Value);
            }
        }
    }

    private IEnumerator PlayNextLevelRoutine()
    {
        // Passing true lets MovePlayer load the following stage once the avatar arrives.
        yield return StartCoroutine(QuitCoroutine(true));
    }
    
    private IEnumerator PlayLevelRoutine(int level)
    {
        yield return StartCoroutine(QuitCoroutine());
        // Waits until UI animations have finished before LoadLevel opens its page.
        while (CPanel.uiAnimation > 0)
        {
            yield return null;
        }
        LoadLevel(level);
    }

    private IEnumerator QuitCoroutine(bool needLoadNextLevel = false)
    {
        // Stops the session and its coroutines before the field is removed, so nothing keeps
        // running against the removed field.
        PopSessionAssistant.main.isPlaying = false;
        PopSessionAssistant.main.StopAllCoroutines();
        FieldAssistant.main.RemoveField();
        PopSessionAssistant.Reset();
        // The field hide animation only runs while the camera is in play mode. RemoveField is
        // called again after the hide finishes.
        if (GameCamera.main.playing)
        {
            UIAssistant.main.ShowPage("Field");
            yield return StartCoroutine(GameCamera.main.HideFieldRoutine());
            FieldAssistant.main.RemoveField();
            while (CPanel.uiAnimation > 0)
            {
                yield return null;
            }
        }
        UIAssistant.main.ShowPage("Loading");
        while (CPanel.uiAnimation > 0)
        {
            yield return null;
        }
        // Re-reads the live event. If it no longer exists, the player goes to the common house
        // instead of the tree map.
        LocalEventUserData userData = PopEventDataAssistant.main.GetEventByType(LocalEventUserData.EventUserDataType.TreeHouse);
        if (userData != null)
        {
            UIAssistant.main.ShowPage(levelUI);
            while (CPanel.uiAnimation > 0)
            {
                yield return null;
            }
            MovePlayer(needLoadNextLevel);
        }
        else
        {
            HouseManager.main.LoadHouse("CommonHouse");
        }
    }

    private void MovePlayer(bool needLoadNextLevel = false)
    {
        Debug.Log("MovePlayer");
        // `currentLevel` is where the avatar stands, and `realLevel` is the unlocked stage.
        int currentLevel = LevelMap.main.currentLevel;

        int realLevel = GetCurrentLevel();

        int levelSize = chooseLevels.Count;
        // The avatar moves only when it is exactly one stage behind. At stage 2 with stage 3
        // unlocked, it walks from 2 to 3. Larger gaps cause no move.
        if ((realLevel - 1) == currentLevel)
        {
            Transform fromLevelButton = path.GetLevelButton(currentLevel);
            Transform toLevelButton = path.GetLevelButton(realLevel);
            player.Move(fromLevelButton, toLevelButton, delegate
            {
                LevelButton endButton = LevelMap.main.GetLevelButton(GetCurrentLevel());
                if (endButton != null)
                {
                    LevelButton levelButton = endButton.GetComponent<LevelButton>();
                    if (levelButton != null)
                    {
                        levelButton.PlayMoveEndAnimation();
                    }
                }
                // The map position catches up after arriving, so the next call does not repeat the
                // walk.
                LevelMap.main.currentLevel = GetCurrentLevel();
                if (needLoadNextLevel)
                {
                    // Loads the stage after the one just played only if it is unlocked. After
                    // playing 1 with 3 unlocked, stage 2 is loaded.
                    if (LevelProfile.main.level + 1 <= GetCurrentLevel())
                    {
                        LoadLevel(LevelProfile.main.level + 1);
                    }
                }
            }, false);
        }
        else if (realLevel == levelSize && currentLevel == levelSize && eventData.progress == levelSize)
        {
            Transform fromLevelButton = path.GetLevelButton(currentLevel);
            Transform toPalaceTransform = path.GetPalaceTransform(currentLevel);
            player.Move(fromLevelButton, toPalaceTransform, delegate
            {
                // Reward keys use progress numbering: after clearing stage N, progress is N, and N
                // is looked up.
                int level = eventData.progress;
                // Rewards are granted only when a reward list exists for that progress and it is
                // not in rewardCollect.
                if (eventData.levelRewards.ContainsKey(level) && 
                    !eventData.rewardCollect.Contains(level))
                {
                    List<GameItemWithNum> rewards = eventData.levelRewards[level];
                    Dictionary<int, int> items = new Dictionary<int, int>();
                    foreach (GameItemWithNum item in rewards)
                    {
                        // Counts are added to the local profile at once and also sent in the
                        // acquire request, keyed by converted item type.
                        ProfileAssistant.main.local_profile[item.itemId] += item.itemNum;
                        items.Add((int)PopUtils.ConvertItemType(item.itemId), item.itemNum);
                    }
                    PopAcquireEventItemRequest request = new PopAcquireEventItemRequest(
                        PopUserManager.main.popUser.gameId,
                        PopUtils.GetCurrentTimeInMillis(),
                        eventData.eventId,
                        level,
                        items,
                        PopUserManager.main.popUser.unlimitedStamiaTime
                    );
                    PopUserManager.main.SavePlayerPopRequest(request);
                    // Closing the win page returns the player to the common house.
                    UIAssistant.main.ShowPage("TreeHouseWin", rewards, delegate
                    {
                        HouseManager.main.LoadHouse("CommonHouse");
                    });
                }
            }, false);
        }
    }

    private void ShowLosePopup()
    {
        AudioAssistant.Shot("YouLose");
        PopSessionAssistant.main.isPlaying = false;
        GameCamera.main.HideField();
        UIGuideCamera.main.HideField();
        UIAssistant.main.ShowPage("YouLose");
    }

    private IEnumerator YouWin()
    {
        PopSessionAssistant.main.isPlaying = false;
        int score = PopSessionAssistant.main.score;
        // The returned lives are derived from this session's score.
        PopSessionAssistant.main.returnLive = LiveSystemAssistant.LevelCompleteReturnLive(score);
        int nextLevel = GetCurrentLevel() + 1;
        int currentLevel = GetCurrentLevel();
        // Only winning the frontier stage advances progress. With stage 2 of 3 unlocked, winning 2
        // sets progress to 2 and unlocks 3, while winning stage 3 keeps the current stage at 3.
        if (currentLevel == LevelProfile.main.level)
        {
            SetProgress(currentLevel);
            if (ContainLevel(nextLevel))
            {
                SetCurrentLevel(nextLevel);
            }
        }
        if (PopUserManager.main.popUser != null && eventData != null)
        {
            PopEndHouseLevelRequest request = new PopEndHouseLevelRequest(
                PopUserManager.main.popUser.gameId,
                PopUtils.GetCurrentTimeInMillis(),
                eventData.eventId,
                eventData.progress,
                true,
                PopSessionAssistant.main.totalMoves,
                score,
                0,
                0
            );
            PopUserManager.main.SavePlayerPopRequest(request);
        }
        GameCamera.main.HideField();
        UIGuideCamera.main.HideField();
        while (CPanel.uiAnimation > 0)
        {
            yield return null;
        }
        // Waits one more frame after the animations before showing the win page.
        yield return 0;
        UIAssistant.main.ShowPage("YouWin");
    }

    private void SetProgress(int finishLevel)
    {
        // Does nothing without event data. Otherwise it writes both the local copy and the record
        // that GetEventByType returns, so later reads of either see the same progress.
        if (eventData != null)
        {
            eventData.progress = finishLevel;
            LocalEventUserData userData = PopEventDataAssistant.main.GetEventByType(LocalEventUserData.EventUserDataType.TreeHouse);
            if (userData != null)
            {
                userData.progress = finishLevel;
            }
        }
    }
}
