// The eight directions from a board cell to its neighbours; Utils holds the offsets, rotation and mirror.
public enum Side
{
	Top,
	TopRight,
	Right,
	BottomRight,
	Bottom,
	BottomLeft,
	Left,
	TopLeft
}
