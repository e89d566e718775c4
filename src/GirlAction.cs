/*
 * Drives a character's Animator from game code by turning step counts, win state and celebration
 * levels into animator parameters, and by firing random idle variations while the base layer sits
 * in Idle. Every method uses the Animator fetched in Start.
 */
using UnityEngine;
using System;

[RequireComponent(typeof(Animator))]
public class GirlAction : MonoBehaviour {
	private Animator anim;

	public Animator butterFlyAnim;

	void Start () {
		anim = GetComponent<Animator>();
	}

	public bool IsPlayingAnim(string name){
		return anim.GetCurrentAnimatorStateInfo (0).IsName (name);
	}

	/// <summary>
	/// Only levels 1 and 2 fire a trigger; any other value does nothing.
	/// </summary>
	public void Celebrate(int happyLevel) {
		if (happyLevel == 1) {
			anim.SetTrigger("Happy1");
		} else if (happyLevel == 2) {
			anim.SetTrigger("Happy2");		
		}
	}

	public void ChangeSteps(int steps) 
	{
		anim.SetInteger("Steps", steps);
	}

	public void GameWin() {
		anim.SetBool ("Success", true);
	}

	public void GameStart() {
		anim.SetBool ("Success", false);
	}

	#region Idle

	public void Idle1() {
		//Play random idle states
		if (anim.GetCurrentAnimatorStateInfo (0).IsName ("Base Layer.Idle")) {
			
			// The integer Range excludes its upper bound, so this gives 0 to 3, and values 1 to 3
			// become Idle2 to Idle4.
			int random = UnityEngine.Random.Range(0,4);
			
			if (random == 0)
			{
				anim.SetTrigger ("Idle1");
				// Only this case drives the second Animator, so it must be assigned whenever Idle1
				// can be picked.
				butterFlyAnim.SetTrigger ("Idle1");
			} else {
				anim.SetTrigger ("Idle"+(random+1));
			}		

		}
	}
	#endregion

	public void FireTrigger(string trigger) {
		anim.SetTrigger(trigger);
	}

	public void ResetTrigger(string trigger) {
		anim.ResetTrigger(trigger);
	}
}
