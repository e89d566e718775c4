// Marks a chip that takes part in matches of its colour.
using UnityEngine;

public class ChipMatch : MonoBehaviour
{
}
