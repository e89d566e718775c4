// A cage appendix that locks the chip of its board cell: the chip can neither move nor be crushed (it
// still matches), and a hit on the cell itself, not beside it, breaks the cage instead.
public class Cage : AppendixInterface
{
	public void Initialize()
	{
		slot.gravity = false;
	}

	public override void AppendixCrush(bool force, bool nearCrush, int colorType, PopSessionAssistant.CrushAnimation ani, bool gravity)
	{
		if (CanAppendixCrush(force, nearCrush, colorType))
		{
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
		return true;
	}
}
