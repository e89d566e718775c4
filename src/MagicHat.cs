// Marks a magic hat chip, which a colour booster clears with the cubes of its colour.
using UnityEngine;

public class MagicHat : MonoBehaviour
{
}
