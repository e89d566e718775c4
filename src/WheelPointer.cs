/*
 * Plays the wheel pointer's hit animation and ties its Animator speed to the wheel's speed, but
 * only while PointerStart is the current state; OnPointerPlayEndAni puts it back to 1.
 */
using UnityEngine;

public class WheelPointer : MonoBehaviour {

	/// <summary>
	/// This keeps the last speed, so OnPointerPlayStartAni can apply it even when SetPointerSpeed
	/// ran in another state.
	/// </summary>
	float mSpeed;

	// pointer animator
	Animator mPointerAni;	

	void Awake()
	{
		mPointerAni = GetComponent<Animator>();		
	}

	public void OnPointerHit()
	{
		mPointerAni.Play("PointerStart",-1,0);
	}

	public void SetPointerSpeed(float speed)
	{
		mSpeed = speed;

		if (mPointerAni.GetCurrentAnimatorStateInfo(0).IsName("PointerStart"))
		{
			mPointerAni.speed = mSpeed;
		}
	}

	public void OnPointerPlayStartAni()
	{
		mPointerAni.speed = mSpeed;
	}

	public void OnPointerPlayEndAni()
	{
		mPointerAni.speed = 1.0f;
	}

}
