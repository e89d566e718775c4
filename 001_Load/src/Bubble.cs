// A bubble appendix over a board cell.
using System;

public class Bubble : AppendixInterface
{
	public override void AppendixCrush(bool force, bool nearCrush, int colorType, PopSessionAssistant.CrushAnimation ani, bool gravity)
	{
		throw new NotImplementedException();
	}

	public override bool CanAppendixCrush(bool force, bool nearCrush, int colorType)
	{
		throw new NotImplementedException();
	}

	public override bool ProtectColor()
	{
		throw new NotImplementedException();
	}

	public override bool ProtectInnerElement()
	{
		throw new NotImplementedException();
	}
}
