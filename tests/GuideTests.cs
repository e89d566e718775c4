using PopFish;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

// J34: the guide of level 4 (Data/Guides.json): a swap on its two cells, then the moves shown until a click.
public class GuideTests : MapTest
{
	static PopSessionAssistant Session { get { return PopSessionAssistant.main; } }
	const string Panel = "GameField/UIGuideCamera/GuidePanel";

	// A player who stands at level 4 opens it on the map.
	void Play()
	{
		Account("\"maxLevel\":4");
		Game();
		Click(Buttons + "4");
		Click("UI/LevelSelectedPopup/Play");
		Until(() => UIAssistant.main.GetCurrentPage() == "Field" && Session.isPlaying && Session.CanIWait());
	}

	// Drags the cube at (x, y) onto its neighbour (x2, y2); whether the swap was made (a move spent).
	bool Swap(int x, int y, int x2, int y2)
	{
		int moves = Session.movesCount;
		Input.Pointer(Slot.GetSlot(x, y).transform.position, TouchPhase.Began);
		Engine.Frame();
		Input.Pointer(Slot.GetSlot(x2, y2).transform.position, TouchPhase.Ended);
		Engine.Frame();
		Until(() => Session.CanIWait());
		return Session.movesCount < moves;
	}

	static string Words { get { return Find(Panel + "/Words/Text").GetComponent<UnityEngine.UI.Text>().text; } }

	[Fact]
	public void J34_AGuidedLevelShowsItsStepsAndLetsOnlyTheGuidedSwapThrough()
	{
		Play();
		Assert.True(Shown(Panel + "/Words"));
		Assert.Equal("GuideSwap", Words);
		Assert.Equal("guide_swap", Find(Panel + "/Picture").GetComponent<UnityEngine.UI.Image>().sprite.name);
		// Each of these swaps would make a line.
		Assert.False(Swap(1, 3, 1, 4));
		Assert.True(Swap(2, 1, 3, 1));

		Assert.Equal("GuideMoves", Words);
		Assert.NotNull(Find(Panel + "/HighLight/MovesLimit"));
		Assert.False(Swap(1, 0, 1, 1));
		Find(Panel + "/Background").GetComponent<EventTrigger>().OnPointerClick(new PointerEventData());
		Engine.Frame();
		Assert.False(Shown(Panel));
		Assert.True(Shown("UI/Field/MovesLimit"));
		Assert.Null(GuideProfile.main);
		Assert.True(Swap(1, 0, 1, 1));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void AFinishedGuideIsNotShownAgainOnItsLevel()
	{
		Play();
		Swap(2, 1, 3, 1);
		Find(Panel + "/Background").GetComponent<EventTrigger>().OnPointerClick(new PointerEventData());
		Assert.Equal(4, ProfileAssistant.main.local_profile.guide_level);
		Click("UI/Field/Menu");
		Click("UI/Pause/Restart");
		Until(() => Shown("UI/LevelSelectedPopup/Play"));
		Click("UI/LevelSelectedPopup/Play");
		Until(() => UIAssistant.main.GetCurrentPage() == "Field" && Session.isPlaying && Session.CanIWait());
		Assert.Null(GuideProfile.main);
		Assert.False(Shown(Panel));
	}
}
