// A light cube chip of one colour.
using System;
using UnityEngine;

public class LightCube : MonoBehaviour
{
	public void Initialize(int color)
	{
		throw new NotImplementedException();
	}
}
