/*
 * Sets the clip's speed and starting point, and can play it on unscaled time so it keeps moving
 * while the game is paused.
 */
using UnityEngine;

[RequireComponent (typeof(Animation))]
public class AnimationSpeed : MonoBehaviour {

	public float speed = 1.0F;
	public float offset;
	public bool realTimeScale;

	private Animation anim;
	private string state;

	void Start () {
		anim = GetComponent<Animation>();
		state = anim.clip.name;
		anim[state].speed = speed;
		// offset is a fraction of the clip length; for example, 0.5 on a 2-second clip starts at 1
		// second.
		anim[state].time = offset * anim[state].length;
	}
	
	void Update () {
		if (!realTimeScale) {
			return;
		}
		// Turning the component on just to Sample and then off again stops normal playback from
		// also advancing the clip.
		anim.enabled = true;
		anim[state].time += Time.unscaledDeltaTime;
		anim.Sample();
		anim.enabled = false;
	}
}
