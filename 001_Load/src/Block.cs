// A block over a board cell that takes level hits before it breaks.
using System;

public class Block : BlockInterface
{
	public int level = 1;

	public override void Initialize()
	{
		throw new NotImplementedException();
	}

	public override bool CanBlockCrush(bool force, int colorType)
	{
		throw new NotImplementedException();
	}

	public override void BlockCrush(bool force, int colorType, PopSessionAssistant.CrushAnimation ani = null)
	{
		throw new NotImplementedException();
	}

	public override bool CanBeCrushedByNearSlot()
	{
		throw new NotImplementedException();
	}

	public override bool CanBeTargetedByCrushItem()
	{
		throw new NotImplementedException();
	}
}
