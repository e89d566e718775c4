// The lightning drawn from a colour bomb to each chip it reaches: count bolts (content "Lightning") in
// its colour run from start to end, and go.
using DG.Tweening;
using UnityEngine;

public class Lightning : MonoBehaviour
{
	// Seconds a bolt takes from start to end.
	const float BoltTime = 0.2f;

	public static void CreateLightning(int count, Transform start, Transform end, Color color)
	{
		for (int i = 0; i < count; i++)
		{
			GameObject bolt = ContentAssistant.main.GetItem("Lightning", start.position);
			bolt.GetComponent<SpriteRenderer>().color = color;
			bolt.transform.DOMove(end.position, BoltTime).OnComplete(() => ContentAssistant.main.DestroyItem(bolt));
		}
	}
}
