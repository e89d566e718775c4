/*
 * A block that never leaves its slot. Each crush that CanBlockCrush allows spawns changeEffect,
 * flies the block toward the fixed target id if that target is unfinished, and calls Collect.
 * Collect's CollectEvent handler then reports the same id to the session. It can be crushed at
 * most once per event count.
 */
using System;
using UnityEngine;

public class Toaster : BlockInterface , TargetInterface
{
	private int lastProduceTime;
	public GameObject changeEffect;
	private Animation anim;

	void Awake(){
		anim = GetComponent<Animation>();
	}

	void OnEnable(){
		// The handler is attached while the block is enabled and detached on disable, so it is
		// attached once per enabled period.
		this.CollectEvent += this.CollectElement;
	}

	void OnDisable(){
		this.CollectEvent -= this.CollectElement;
	}

	public override void Initialize()
	{
		slot.gravity = false;
		lastProduceTime = 0;
		var sprite = GetComponent<SpriteRenderer>();
		if (sprite != null) {
			sprite.sortingOrder = slot.y;
		}
	}

	public override bool CanBlockCrush(bool force,int colorType)
	{
		// lastProduceTime holds the event count of the last crush and starts at zero; e.g. after a
		// crush in count 7, other crushes in count 7 are refused and a crush in count 8 is
		// allowed.
		if (lastProduceTime != PopSessionAssistant.main.eventCount){
			return true;
		}
		return false;
	}

	public override void BlockCrush(bool force,int colorType,PopSessionAssistant.CrushAnimation ani = null)
	{
		if (CanBlockCrush (force, colorType)) {
			lastProduceTime = PopSessionAssistant.main.eventCount;
			if (ani == null)
			{
				ani = new PopSessionAssistant.CrushAnimation();
			}
			GameObject obj = UnityEngine.Object.Instantiate(changeEffect);
			obj.transform.position = this.transform.position;
			int id = 241;
			if (PopSessionAssistant.main.IsTargetNotFinished(id))
			{ // ターゲットが未回収なら
				AnimationAssistant.main.FlyToTarget(gameObject, id, ani.delayTime);
			}
			this.Collect();
		}
	}

	public override bool CanBeCrushedByNearSlot()
	{
		return true;
	}

	public override bool CanBeTargetedByCrushItem()
	{
		return true;
	}

	/// <summary>
	/// The id argument is ignored, and the same fixed id is always reported.
	/// </summary>
	public void CollectElement(int id){
		int score_id = 241;
		PopSessionAssistant.main.CollectElement(score_id);
	}
}
