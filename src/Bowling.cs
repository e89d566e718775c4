// One pin of a BowlingHouse: a hit knocks it down (it leaves the house), and it shakes when a neighbour falls.
using UnityEngine;

public class Bowling : MonoBehaviour
{
	public void Crush()
	{
		gameObject.SetActive(false);
	}

	public void Shake()
	{
		GetComponent<Animation>().Play("BowlingShake");
	}
}
