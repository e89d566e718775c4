/*
 * Holds a stack of Bowling transforms for a block that spans slots filled by BowlingHouseSub
 * blocks. Each crush that qualifies shakes the house, crushes the last entry in bowlings and
 * shakes the rest. When the list is empty, the same call plays the crush sound, spawns each crush
 * effect and destroys every sub block, ending with ownHouseSub.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BowlingHouse : MonoBehaviour
{
	public int id;
	public List<BowlingHouseSub> houseSubs = new List<BowlingHouseSub>();
	public BowlingHouseSub ownHouseSub;
	public List<Transform> bowlings = new List<Transform>();
	public List<GameObject> crushEffects;
	private Vector3 defaultPos;

	private Animation ani;
	void Awake()
	{
		ani = GetComponent<Animation>();
	}

	public void BlockCrush(bool force,int colorType,PopSessionAssistant.CrushAnimation ani=null)
	{
		bool needCrush = false;
		if (!force) {
			// If no block definition's range holds id, needCrush stays false and an unforced crush
			// does nothing.
			var block = PopSessionAssistant.main.blocks.Find (elem => id >= elem.levelEditorID && id < elem.levelEditorID + elem.subTypes);
			if (block != null) {
				if (block.color) {
					// For colored blocks the color is the id's offset from the range start minus
					// one; e.g. levelEditorID 50 and id 52 give color 1, which must equal
					// colorType.
					int color = id - block.levelEditorID - 1;
					if (color == colorType) {
						needCrush = true;
					}
				}else{
					needCrush = true;
				}
			}
		}else{
			needCrush = true;
		}
		if (needCrush) {
			DestroyingRoutine ();
		}
	}

	public void AddHouseSub(BowlingHouseSub houseSub)
	{
		houseSubs.Add (houseSub);
	}

	public void Initialize()
	{
		defaultPos = transform.position;
	}

	void DestroyingRoutine()
	{
		// The shake clip starts only if no clip is already playing.
		if(!ani.isPlaying){
			ani.Play("BowlingHouseShake");
		}
		int count = bowlings.Count;
		if(count > 0){
			Transform bowling = bowlings[count-1];
			bowlings.RemoveAt(count-1);
			Bowling needCrush = bowling.GetComponent<Bowling>();
			if(needCrush){
				needCrush.Crush();
			}
			foreach (var b in bowlings)
			{
				Bowling needShake = b.GetComponent<Bowling>();
				if (needShake)
				{
					needShake.Shake();
				}
			}
		}
		count = bowlings.Count;
		if(count <= 0)
		{
			AudioAssistant.Shot("CrossBombCrush");
			foreach (GameObject effect in crushEffects)
			{
				GameObject item = UnityEngine.Object.Instantiate(effect);
				item.transform.position = transform.position;
			}
			foreach (var h in houseSubs)
			{
				Transform trans = h.transform;
				// The sub on this object's own transform is skipped; ownHouseSub is destroyed
				// last.
				if(trans == transform) continue;
				h.DestroyBowlingHouseSub();
			}
			ownHouseSub.DestroyBowlingHouseSub();
		}
	}
}
