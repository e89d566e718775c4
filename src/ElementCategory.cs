// The layer a board element belongs to, as the element table (PopSessionAssistant.PopElements) records it.
public enum ElementCategory
{
	Chips,
	PowerUps,
	Blocks,
	Appendixes
}
