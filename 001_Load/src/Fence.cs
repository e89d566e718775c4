// A fence appendix on a board cell; Initialize takes its kind (the appendix id offset).
using System;

public class Fence : AppendixInterface
{
	public void Initialize(int type)
	{
		throw new NotImplementedException();
	}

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
