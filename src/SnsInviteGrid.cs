/*
 * Component whose public Invite method takes no action when called.
 */
using UnityEngine;

public class SnsInviteGrid : MonoBehaviour {
	public void Invite()
	{
	}
}
