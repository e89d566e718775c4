// One day of the daily check-in table.
public class PopCheckIn
{
	public int day;
}
