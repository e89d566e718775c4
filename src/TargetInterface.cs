// A board element that reports each collection of itself through CollectEvent.
using System;

public interface TargetInterface
{
	event Action<int> CollectEvent;
}
