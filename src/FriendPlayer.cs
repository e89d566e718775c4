/*
 * Holds the social user info for one friend entry.
 */
using UnityEngine;

public class FriendPlayer : MonoBehaviour {

	public SnsUserInfo info;
}
