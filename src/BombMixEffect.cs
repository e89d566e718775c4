// Base of the effects of two combined bombs (ColorMixEffect, ColorColorMixEffect, CrossCrossMixEffect) on the chip they run on.
using UnityEngine;

public class BombMixEffect : MonoBehaviour
{
	/// <summary>
	/// Held until the effect has finished.
	/// </summary>
	public bool destroingLock = true;
	/// <summary>
	/// Set when the mix turned off the gravity of the chip's cell; the effect turns it back on.
	/// </summary>
	public bool hasChangedGravity = false;

	public Chip GetChip()
	{
		return GetComponent<Chip>();
	}
}
