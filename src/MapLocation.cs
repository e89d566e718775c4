// One section of a house map (children "Buttons" and "Palace"); the next section starts at nextLocationConnector.
using UnityEngine;

public class MapLocation : MonoBehaviour
{
	public Transform nextLocationConnector;
}
