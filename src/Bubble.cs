// A bubble appendix behind the chip of a board cell: it pops when a match or an effect crushes a chip
// in its own cell (not from a crush beside it), and lets the chips move and match as they would.
public class Bubble : AppendixInterface
{
	public override void AppendixCrush(bool force, bool nearCrush, int colorType, PopSessionAssistant.CrushAnimation ani, bool gravity)
	{
		if (CanAppendixCrush(force, nearCrush, colorType))
		{
			// The board hands a bubble its cell only as the bubble's parent.
			slot = GetComponentInParent<PopFish.Slot>();
			Crushed(ani, gravity);
		}
	}

	public override bool CanAppendixCrush(bool force, bool nearCrush, int colorType)
	{
		return !nearCrush;
	}

	public override bool ProtectColor()
	{
		return false;
	}

	public override bool ProtectInnerElement()
	{
		return false;
	}
}
