// A scroll view that pages sideways through a list, one page width a step.
using System;
using UnityEngine;

public class PageScroll : MonoBehaviour
{
	public float width;

	public void Init(int count)
	{
		throw new NotImplementedException();
	}
}
