// One row of a ranking list: place, name, score and picture of a player.
using UnityEngine;
using UnityEngine.UI;

public class ScoreItem : MonoBehaviour
{
	public Image image;
	public Text nameText;
	public Text rankText;
	public Text scoreText;

	public void Init(int index, PopScoreWithUserInfo info)
	{
		rankText.text = (index + 1).ToString();
		nameText.text = info.userName;
		scoreText.text = info.score.ToString();
		if (!string.IsNullOrEmpty(info.userIcon))
		{
			SnsSDKMgr.main.LoadImageFrom(info.userId, info.userIcon, 120, 120, (sprite) =>
			{
				if (sprite != null && image != null)
				{
					image.sprite = sprite;
				}
			});
		}
	}
}
