// A scroll view that pages sideways through a list, one page width a step.
using UnityEngine;

public class PageScroll : MonoBehaviour
{
	public float width;

	// The list's content, as the scene set it.
	[SerializeField]
	RectTransform content;

	/// <summary>
	/// Lays out count pages and goes back to the first.
	/// </summary>
	public void Init(int count)
	{
		content.sizeDelta = new Vector2(count * width, content.sizeDelta.y);
		content.anchoredPosition = new Vector2(0, content.anchoredPosition.y);
	}
}
