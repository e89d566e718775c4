// A block over a board cell that takes level hits before it breaks: it holds the cell (nothing falls
// into it), a crush on it or beside it takes one level (once an event, unless forced), and the last
// level's hit breaks it, counting it collected.
public class Block : BlockInterface
{
	public int level = 1;

	int hitEvent = -1;

	public override void Initialize()
	{
		slot.gravity = false;
	}

	public override bool CanBlockCrush(bool force, int colorType)
	{
		return level > 0 && (force || hitEvent != PopSessionAssistant.main.eventCount);
	}

	public override void BlockCrush(bool force, int colorType, PopSessionAssistant.CrushAnimation ani = null)
	{
		if (!CanBlockCrush(force, colorType))
		{
			return;
		}
		hitEvent = PopSessionAssistant.main.eventCount;
		if (--level > 0)
		{
			return;
		}
		if (PopSessionAssistant.main.IsTargetNotFinished(id))
		{
			AnimationAssistant.main.FlyToTarget(gameObject, id, ani != null ? ani.delayTime : 0f);
		}
		Collect();
		slot.gravity = true;
		slot.SetBlock(null);
		SlotGravity.Reshading();
		ContentAssistant.main.DestroyItem(gameObject);
	}

	public override bool CanBeCrushedByNearSlot()
	{
		return true;
	}

	public override bool CanBeTargetedByCrushItem()
	{
		return true;
	}
}
