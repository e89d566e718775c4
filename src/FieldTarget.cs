// The kind of goal a level sets.
public enum FieldTarget
{
	None,
	Score,
	Jelly,
	Block,
	Color,
	Sugar
}
