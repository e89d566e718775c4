// One pin of a BowlingHouse: knocked down by a hit, shaking when a neighbour falls.
using System;
using UnityEngine;

public class Bowling : MonoBehaviour
{
	public void Crush()
	{
		throw new NotImplementedException();
	}

	public void Shake()
	{
		throw new NotImplementedException();
	}
}
