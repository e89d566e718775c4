// A cell of the board: its position, its neighbours (cut by walls), and the chip, block and appendix it holds.
using System.Collections.Generic;
using UnityEngine;

namespace PopFish
{
	public class Slot : MonoBehaviour
	{
		/// <summary>
		/// Every slot of the board under its key "x_y".
		/// </summary>
		public static Dictionary<string, Slot> all = new Dictionary<string, Slot>();

		public int x;
		public int y;
		public bool gravity = true;
		public bool toyExitSlot = false;
		public SlotGravity slotGravity;
		public SlotTeleport slotTeleport;

		SlotForChip slotForChip;
		BlockInterface block;
		AppendixInterface appendix;
		Dictionary<Side, Slot> nearSlot = new Dictionary<Side, Slot>();

		public string key
		{
			get { return x + "_" + y; }
		}

		/// <summary>
		/// The neighbour on that side, or null where there is none or a wall stands between.
		/// </summary>
		public Slot this[Side side]
		{
			get
			{
				Slot near;
				nearSlot.TryGetValue(side, out near);
				return near;
			}
		}

		void Awake()
		{
			slotForChip = GetComponent<SlotForChip>();
			slotGravity = GetComponent<SlotGravity>();
			slotTeleport = GetComponent<SlotTeleport>();
		}

		/// <summary>
		/// Links every slot in all to its neighbours on all eight sides.
		/// </summary>
		public static void Initialize()
		{
			foreach (Slot slot in all.Values)
			{
				slot.nearSlot.Clear();
				foreach (Side side in Utils.allSides)
				{
					slot.nearSlot[side] = GetSlot(slot.x + Utils.SideOffsetX(side), slot.y + Utils.SideOffsetY(side));
				}
			}
		}

		public static Slot GetSlot(int x, int y)
		{
			Slot slot;
			all.TryGetValue(x + "_" + y, out slot);
			return slot;
		}

		/// <summary>
		/// A wall on that side parts this slot and its neighbour there, both ways.
		/// </summary>
		public void SetWall(Side side)
		{
			Slot near = this[side];
			if (near)
			{
				near.nearSlot[Utils.MirrorSide(side)] = null;
			}
			nearSlot[side] = null;
		}

		public Chip GetChip()
		{
			return slotForChip.chip;
		}

		/// <summary>
		/// The chip moves under this slot; the slot it came from and the chip it replaces let go of it.
		/// </summary>
		public void SetChip(Chip chip)
		{
			Chip old = slotForChip.chip;
			if (old && old != chip && old.parentSlot == slotForChip)
			{
				old.parentSlot = null;
			}
			if (chip && chip.parentSlot && chip.parentSlot != slotForChip)
			{
				chip.parentSlot.chip = null;
			}
			slotForChip.chip = chip;
			if (chip)
			{
				chip.parentSlot = slotForChip;
				chip.transform.parent = transform;
			}
		}

		public BlockInterface GetBlock()
		{
			return block;
		}

		public void SetBlock(BlockInterface block)
		{
			this.block = block;
		}

		public AppendixInterface GetAppendix()
		{
			return appendix;
		}

		public void SetAppendix(AppendixInterface appendix)
		{
			this.appendix = appendix;
		}
	}
}
