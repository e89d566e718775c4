/*
 * Colour bomb mixed with another bomb: it finds every DestroyCube chip sharing its colour, fires
 * lightning at each one and turns it into a targetBomb powerup, then detonates those powerups one
 * by one. Chips whose appendix protects colour are skipped, and those whose appendix protects the
 * inner element get their slot crushed instead of being converted. The session crush and matching
 * counters stay raised from the start of the effect until every detonation has finished.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PopFish;

public class ColorMixEffect : BombMixEffect {
    public string ani = string.Empty;

    UnityEngine.Animation anim;
	public string targetBomb;
    public Color color;
    /// <summary>
    /// Indexed by the chip's colour value, so it needs an entry for every colour index the board
    /// can produce.
    /// </summary>
    public List<Color> colorList;
	public float animationInterval;
	public float crushInterval;

	public float lightningInterval = 0.03f;
	public float lightningWaitTime = 0.3f;
    void Awake()
    {
        anim = GetComponent<UnityEngine.Animation>();
    }
	void Start () {
		StartCoroutine(MixEffect());
    }
    IEnumerator MixEffect()
    {
        yield return 0;

        Chip chip = GetChip();

        while (chip.parentSlot == null)
            yield return 0;

        transform.position = chip.parentSlot.transform.position;

        while (!PopSessionAssistant.main.CanIWait())
            yield return 0;

        yield return new WaitForSeconds(animationInterval);
        PopSessionAssistant.main.crush++;
        PopSessionAssistant.main.matching++;
        PopSessionAssistant.main.EventCounter();
        if(anim[ani])
        anim.Play(ani);
        AudioAssistant.Shot("ColorBombCrush");
        PopSessionAssistant.main.EventCounter();

        int sx = chip.parentSlot.slot.x;
        int sy = chip.parentSlot.slot.y;

        if (hasChangedGravity)
            chip.parentSlot.slot.gravity = true;

        chip.ParentRemove();
        FieldAssistant.main.SlotCrush(sx, sy, false);

        int width = LevelProfile.main.width;
        int height = LevelProfile.main.height;
        
        List<SlotForChip> target = new List<SlotForChip>();

        for (int x = 0; x < width; x++)
            for (int y = 0; y < height; y++)
            {
                if (y == sy && x == sx) continue;

                PopFish.Slot s = PopFish.Slot.GetSlot(x, y);

                if (s  && s.GetChip() && s.GetChip().GetComponent<DestroyCube>())
                {
                    if (s.GetChip().GetColor() == chip.GetColor())
                    {
                        AppendixInterface protector = s.GetAppendix();
                        if (protector && protector.ProtectColor()) continue;
                        if (s.GetAppendix() && s.GetAppendix().ProtectInnerElement())
                        {
                            Lightning.CreateLightning(3, transform, s.GetAppendix().transform, colorList[chip.GetColor()]);
                            // Yielding after each lightning staggers the conversions by
                            // lightningInterval, so five targets take about five intervals.
                            yield return new WaitForSeconds(lightningInterval);
                            FieldAssistant.main.SlotCrush(x, y, false);
                        }
                        else
                        {
                            Lightning.CreateLightning(3, transform, s.GetChip().transform, colorList[chip.GetColor()]);
                            yield return new WaitForSeconds(lightningInterval);
                            s.SetChip(FieldAssistant.main.AddPowerup(x, y, targetBomb));
                            // Stores the slot rather than the chip, so the later pass reads
                            // whatever chip is there at detonation time.
                            target.Add(s.GetChip().parentSlot);
                        }
                    }
                }
            }
        yield return new WaitForSeconds(lightningWaitTime);
        PopSessionAssistant.main.EventCounter();
        // Detonates one at a time: after each one, waiting for bombChain to reach zero lets that
        // chain finish before the next fires. A powerup that an earlier blast already removed is
        // skipped by the chip and parent checks.
        for (int i = 0; i < target.Count; i++)
        {
            if (target[i].chip && target[i].chip.parentSlot)
                target[i].chip.DestroyChip(false);
            while (PopSessionAssistant.main.bombChain > 0) yield return 0;
        }
                

		PopSessionAssistant.main.matching--;
        PopSessionAssistant.main.StartTeleportGravity();
        PopSessionAssistant.main.crush--;

        destroingLock = false;

		ContentAssistant.main.DestroyItem(gameObject);
    }
}
