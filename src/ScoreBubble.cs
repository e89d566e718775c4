// The score that rises from the board where points were won.
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ScoreBubble : MonoBehaviour
{
	// Seconds the score takes to rise half a cell, after which it goes.
	const float RiseTime = 0.5f;

	/// <summary>
	/// Shows the score (content "ScoreBubble", a Text) at the position, rising.
	/// </summary>
	public static void Bubbling(int score, Vector3 position)
	{
		GameObject bubble = ContentAssistant.main.GetItem("ScoreBubble", position);
		bubble.GetComponent<Text>().text = score.ToString();
		bubble.transform.DOMove(position + new Vector3(0, 0.5f, 0), RiseTime).OnComplete(() => ContentAssistant.main.DestroyItem(bubble));
	}
}
