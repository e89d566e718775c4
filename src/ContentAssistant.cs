// Hands out copies of the content templates (the prefabs the scene registers in cItems), found by name.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Makes copies of the prefabs in cItems by name: every GetItem overload goes through Template,
/// which takes the first non-null entry named key and yields null, after logging an error, when
/// none matches.
/// </summary>
public class ContentAssistant : MonoBehaviour
{
	public static ContentAssistant main;

	public List<GameObject> cItems = new List<GameObject>();

	void Awake()
	{
		main = this;
	}

	GameObject Template(string key)
	{
		GameObject template = cItems.Find(item => item != null && item.name == key);
		if (template == null)
			Debug.LogError("ContentAssistant: no item named " + key);
		return template;
	}

	/// <summary>
	/// The bool is not read; each call instantiates a new copy.
	/// </summary>
	public GameObject GetItem(string key, bool unused)
	{
		GameObject template = Template(key);
		if (template == null)
			return null;
		return Instantiate(template);
	}

	public GameObject GetItem(string key, Vector3 position)
	{
		GameObject item = GetItem(key, true);
		if (item != null)
			item.transform.position = position;
		return item;
	}

	public T GetItem<T>(string key) where T : Component
	{
		GameObject item = GetItem(key, true);
		// A copy without a T still stays in the scene, while null is returned.
		return item == null ? null : item.GetComponent<T>();
	}

	public void DestroyItem(GameObject item)
	{
		Destroy(item);
	}
}
