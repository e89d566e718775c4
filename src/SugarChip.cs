// A sugar piece on a chip; type is the sugar's kind.
using UnityEngine;

public class SugarChip : MonoBehaviour
{
	public int type;
}
