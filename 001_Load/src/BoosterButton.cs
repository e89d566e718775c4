// A booster's button in the level's booster bar; BoosterList shows it only under the limitations in limitationMask.
using UnityEngine;

public class BoosterButton : MonoBehaviour
{
	public Limitation[] limitationMask;
}
