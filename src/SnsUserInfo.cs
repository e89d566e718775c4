// An SNS identity shown on a UI object: the game user id and the SNS account's id, name and picture.
using UnityEngine;

public class SnsUserInfo : MonoBehaviour
{
	public int userId;
	public string snsId;
	public string snsName;
	public string playerImageUrl;
}
