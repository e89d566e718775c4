// A chip that takes several hits: level is the number of hits it still needs.
using System;

public class CommonChip : Chip
{
	public int level = 1;

	public void Initialize()
	{
		throw new NotImplementedException();
	}
}
