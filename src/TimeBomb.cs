// A time bomb chip with the number of moves left before it goes off.
using UnityEngine;

public class TimeBomb : MonoBehaviour
{
	int countDown;

	public void Initialize(int countDown)
	{
		this.countDown = countDown;
	}

	public int getCountDown()
	{
		return countDown;
	}
}
