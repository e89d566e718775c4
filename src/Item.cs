// An item slot of the bag: ItemId names the profile item it stands for.
using UnityEngine;

public class Item : MonoBehaviour
{
	public string ItemId;
}
