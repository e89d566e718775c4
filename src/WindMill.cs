/*
 * A block that must be hit once by each active chip color before it is removed. Initialize maps
 * each level color number to a compact index. BlockCrush marks a color as done and shows that
 * color's sprite. Once every index is done, the slot is freed, the block is collected and it is
 * destroyed after the "WindMillEnd" clip.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WindMill : BlockInterface
{
	public Sprite[] sprites;
	private Animation anim;
	private bool destroying;
	public string crush_effect;
	private int colors;
	private int[] colorIndex;
	private bool[] finishedColor;
	public override void Initialize()
	{
		slot.gravity = false;
		anim = GetComponent<Animation>();
		colors = LevelProfile.main.realChipColorCount;
		colorIndex = new int[LevelProfile.main.chipCount];

		// Colors with a nonzero weight get consecutive indices and the rest get -1; e.g. weights
		// {5,0,3} give colorIndex {0,-1,1}.
		int index = 0;
		for(int i = 0; i < LevelProfile.main.chipCount;i++)
		{
			if(LevelProfile.main.chipWeights[i] != 0){
				colorIndex[i] = index;
				index++;
			}else{
				colorIndex[i] = -1;
			}
		}


		finishedColor = new bool[colors];
		for (int i = 0; i < colors; i++) {
			finishedColor [i] = false;
		}
	}

	public int GetColorIndex(int colorType){
		// Color types out of range map to -1, which both crush methods reject.
		if (colorType < 0 || colorType >= colorIndex.Length) {
			return -1;
		}
		return colorIndex [colorType];
	}

	public override bool CanBlockCrush(bool force,int colorType)
	{
		if(destroying){
			return false;
		}
		var colorIndex = GetColorIndex (colorType);
		if (colorIndex < 0 || colorIndex >= finishedColor.Length) {
			return false;
		}
		bool can = true;
		// True only when every other index is already done, so it reports whether this hit would
		// finish the block; BlockCrush still accepts the hits that come before that.
		for (int i = 0; i < finishedColor.Length; i++) {
			if (i != colorIndex && !finishedColor [i]) {
				can = false;
				break;
			}
		}
		return can;
	}

	public override void BlockCrush(bool force,int colorType,PopSessionAssistant.CrushAnimation ani = null)
	{
		if(destroying){
			return;
		}
		var colorIndex = GetColorIndex (colorType);
		if (colorIndex < 0 || colorIndex >= finishedColor.Length) {
			return;
		}
		// A color that is already done is ignored, so repeated hits of one color change nothing.
		if (!finishedColor [colorIndex]) {
			finishedColor [colorIndex] = true;
			bool finish = true;
			for (int i = 0; i < colors; i++) {
				if (!finishedColor [i]) {
					finish = false;
					break;
				}
			}
			if (finish) {
				// Child names use colorType + 1 and sprites is indexed by colorType, the level
				// color number, not the compact index.
				Transform colorChild = transform.FindChild (""+ (colorType + 1));
				if (colorChild)
				{
					colorChild.gameObject.GetComponent<SpriteRenderer>().sprite = sprites[colorType];
				}
				anim.Play ("WindMillEnd");

				// The slot is freed while the end animation is still playing.
				slot.gravity = true;
				slot.SetBlock (null);
				SlotGravity.Reshading ();

				if (ani == null)
				{
					ani = new PopSessionAssistant.CrushAnimation();
				}
				int id = this.id;
				if (PopSessionAssistant.main.IsTargetNotFinished(id))
				{ // ターゲットが未回収なら
					AnimationAssistant.main.FlyToTarget(gameObject, id, ani.delayTime);
				}
				base.StartCoroutine(DestroyingRoutine());
				//スコア
				this.Collect();
			}else{
				Transform colorChild = this.gameObject.transform.FindChild (""+ (colorType + 1));
				if (colorChild)
				{
					colorChild.gameObject.GetComponent<SpriteRenderer>().sprite = sprites[colorType];
				}
				anim.Play ("WindMillAddColor");
			}
		}

	}

	public override bool CanBeCrushedByNearSlot()
	{
		return true;
	}

	public override bool CanBeTargetedByCrushItem()
	{
		return false;
	}
		

	IEnumerator DestroyingRoutine()
	{
		// Set first, so any hit arriving during the wait returns at once.
		destroying = true;
		yield return new WaitForSeconds (0.1f);
		AudioAssistant.Shot ("BlockCrush");
		while (anim.isPlaying) {
			yield return 0;
		}
		ContentAssistant.main.DestroyItem(this.gameObject);
	}
}
