// A UI panel that pages show and hide; uiAnimation counts the panel animations still running, and callers wait for it to reach 0.
using UnityEngine;

public class CPanel : MonoBehaviour
{
	public static int uiAnimation = 0;
}
