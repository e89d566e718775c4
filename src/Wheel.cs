/*
 * Drives a prize wheel's spin through a small state machine that FixedUpdate steps. Accelerate
 * starts the "Wheel" animation and raises the speed by mAccelerateSpeed per step up to maxSpeed,
 * then fires the static OnReachMaxSpeed. SlowDown lowers the speed to zero and fires
 * OnSlowDownToEnd. SlowDownTo keeps the current speed until OnSelectChange reports the stored id,
 * then starts braking. Every speed change is copied to both the wheel animation and the pointer.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using PopFish;

public class Wheel : MonoBehaviour {

	public enum WheelState
	{
		Accelerate,
		Stay,
		SlowDown,
		SlowDownTo,
		Stop
	}

	public static Action OnReachMaxSpeed = () => {};
	public static Action OnSlowDownToEnd = () => {};

	float mSpeed;
	/// <summary>
	/// At 0.005025 per fixed step, full speed 1.0 is reached from rest on about the 200th step,
	/// since 199 steps give only 0.999975.
	/// </summary>
	float mAccelerateSpeed = 0.005025f;
	float mSlowDownSpeed = 0.005025f;
	float maxSpeed = 1.0f;

	public WheelState mState = WheelState.Stay;

	int mStopId = 0;
 	public List<WheelPart> parts = new List<WheelPart>();

	public Animation mWheelAni;

	public WheelPointer mWheelPointer;

	public void Init()
	{
		foreach (var part in parts)
		{
			WheelItem w = PopSettingAssistant.main.wheelItems.Find(delegate(WheelItem obj)
				{
					return obj.wheelId == part.partId;
				});

			if (w != null)
			{
				string itemString = PopUtils.ConvertItemTypeString((ItemType)w.itemType);

				part.InitWithItem(itemString,w.itemCount);
			}
		}
	}

	public void Accelerate()
	{
		mWheelAni.Play("Wheel");
	
		mState = WheelState.Accelerate;
	}

	public void SlowDown()
	{
		mState = WheelState.SlowDown;
	}

	public void Stop()
	{
		mSpeed = 0.0f;
		mState = WheelState.Stay;
		SetPointerSpeed(mSpeed);
		SetWheelSpeed(mSpeed);
	}

	public void SlowDownTo(int partID)
	{
		mStopId = partID;
		mState = WheelState.SlowDownTo;
	}

	public void OnPointerHit()
	{
		mWheelPointer.OnPointerHit();
	}

	public void OnSelectChange(int id)
	{
		// This only acts while SlowDownTo is waiting, so braking starts on the first selection
		// change that matches the stored stop id.
		if (id == mStopId && mState == WheelState.SlowDownTo)
		{
			mState = WheelState.SlowDown;
		}
	}

	void Awake()
	{

	}

	void FixedUpdate()
	{
		// Stay, SlowDownTo and Stop leave the speed as it is, so the wheel keeps turning at its
		// current rate in Stay and SlowDownTo.
		switch(mState)
		{
		case WheelState.Accelerate:
			float speedAccelerate = mSpeed + mAccelerateSpeed;
			if (speedAccelerate >= maxSpeed)
			{
				speedAccelerate = maxSpeed;				
				mState = WheelState.Stay;

				OnReachMaxSpeed();
			}

			mSpeed = speedAccelerate;

			SetPointerSpeed(mSpeed);
			SetWheelSpeed(mSpeed);

			break;
		case WheelState.SlowDown:
			float speedSlowDown = mSpeed - mSlowDownSpeed;
			// OnSlowDownToEnd fires once, on the step where the speed would drop below zero; the
			// state then moves to Stop, which this switch ignores.
			if (speedSlowDown < 0.0f)
			{
				speedSlowDown = 0;				
				mState = WheelState.Stop;

                OnSlowDownToEnd();
			}

			mSpeed = speedSlowDown;

			SetPointerSpeed(mSpeed);
			SetWheelSpeed(mSpeed);

			break;
		}
	}

	void SetWheelSpeed(float speed)
	{
		mWheelAni["Wheel"].speed = speed;
	}

	void SetPointerSpeed(float speed)
	{
		mWheelPointer.SetPointerSpeed(speed);
	}
}
