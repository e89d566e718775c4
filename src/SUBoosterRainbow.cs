/*
 * Consumes one rainbow booster, then adds four RainbowHeart powerups, each once the session can
 * wait, and finally destroys its own object.
 */
using UnityEngine;
using System.Collections;
using Facebook.MiniJSON;

public class SUBoosterRainbow : MonoBehaviour {

	void Start () {
		string boosterName = "rainbow";
		ProfileAssistant.main.local_profile [boosterName]--;
		SUBoosterButton.bag.Remove (boosterName);
		StartCoroutine (BoosterRountine());
	}

	IEnumerator BoosterRountine()
	{
		int total = 4;
		int count = total;
		while (count > 0) {
			yield return StartCoroutine (Utils.WaitFor(() => PopSessionAssistant.main.CanIWait(), 0.3f));
			FieldAssistant.main.AddPowerup("RainbowHeart");
			count--;
			// Holds the next powerup until GetResource() times four falls below the remaining
			// count.
			while ((PopSessionAssistant.main.GetResource () * total) >= count)
				yield return 0;
		}
		ContentAssistant.main.DestroyItem (this.gameObject);
	}

}
