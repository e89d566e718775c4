// A toy piece on a chip; type is the toy's kind.
using UnityEngine;

public class Toy : MonoBehaviour
{
	public int type;
}
