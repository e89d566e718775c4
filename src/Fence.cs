// A fence appendix around the chip of a board cell: it locks the chip, keeps colour effects out of the
// cell, and takes the hits on the cell and beside it, one level an event (unless forced); its kind (the
// appendix id offset) is the number of levels above the first. The last level's hit breaks it.
public class Fence : AppendixInterface
{
	int level;
	int hitEvent = -1;

	public void Initialize(int type)
	{
		level = type + 1;
		slot.gravity = false;
	}

	public override void AppendixCrush(bool force, bool nearCrush, int colorType, PopSessionAssistant.CrushAnimation ani, bool gravity)
	{
		if (!CanAppendixCrush(force, nearCrush, colorType))
		{
			return;
		}
		hitEvent = PopSessionAssistant.main.eventCount;
		if (--level == 0)
		{
			Crushed(ani, gravity);
		}
	}

	public override bool CanAppendixCrush(bool force, bool nearCrush, int colorType)
	{
		return level > 0 && (force || hitEvent != PopSessionAssistant.main.eventCount);
	}

	public override bool ProtectColor()
	{
		return true;
	}

	public override bool ProtectInnerElement()
	{
		return true;
	}
}
