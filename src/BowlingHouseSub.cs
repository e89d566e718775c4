/*
 * Fills one slot of a bowling house. It stops gravity on its slot, forwards crushes to its
 * BowlingHouse, and when the house is finished it clears the slot, restores gravity, reshades and
 * destroys itself.
 */
using UnityEngine;

public class BowlingHouseSub : BlockInterface
{
	public BowlingHouse main;
	public int color;
	public bool destroyable = true;
	private int eventCountBorn;
	private bool destroying;
	public override void Initialize()
	{
		slot.gravity = false;
		eventCountBorn = PopSessionAssistant.main.eventCount;
	}

	public void SetMain(BowlingHouse house)
	{
		main = house;
	}

	public override bool CanBeCrushedByNearSlot()
	{
		return destroyable;
	}

	public override bool CanBeTargetedByCrushItem()
	{
		return destroyable;
	}

	public override bool CanBlockCrush(bool force,int colorType)
	{
		// Always false, even though BlockCrush still forwards crushes to the house.
		return false;
	}

	public override void BlockCrush(bool force,int colorType,PopSessionAssistant.CrushAnimation ani = null)
	{
		// An unforced crush during the event count in which this sub was initialized is ignored.
		if (eventCountBorn == PopSessionAssistant.main.eventCount && !force) {
			return;
		}
		if(destroying){
			return;
		}
		if(main)
			main.BlockCrush(force,colorType);
	}

	public void DestroyBowlingHouseSub()
	{
		slot.gravity = true;
		slot.SetBlock(null);
		SlotGravity.Reshading();
		ContentAssistant.main.DestroyItem(this.gameObject);
	}
}
