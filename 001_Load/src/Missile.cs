// A missile powerup; status is its kind (the powerup id offset).
using System;
using UnityEngine;

public class Missile : MonoBehaviour
{
	public enum MissileType
	{
		Random = 0
	}

	public MissileType status = MissileType.Random;

	public void Initialize()
	{
		throw new NotImplementedException();
	}
}
