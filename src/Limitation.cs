// What limits a level: a number of moves or a time.
public enum Limitation
{
	Moves,
	Time
}
