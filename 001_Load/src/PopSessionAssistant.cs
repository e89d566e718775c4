// The match session: the board element table, the session's counters and targets, and the state the board's effects wait on.
using System;
using System.Collections.Generic;
using UnityEngine;
using PopFish;

public class PopSessionAssistant : MonoBehaviour
{
	public static PopSessionAssistant main;

	public List<PopElements> chips = new List<PopElements>();
	public List<PopElements> blocks = new List<PopElements>();
	public List<PopElements> powerups = new List<PopElements>();
	public List<PopElements> appendixes = new List<PopElements>();

	[HideInInspector] public List<GameObject> targets = new List<GameObject>();

	[HideInInspector] public bool isPlaying = false;
	[HideInInspector] public int score = 0;
	[HideInInspector] public int movesCount = 0;
	[HideInInspector] public int totalMoves = 0;
	[HideInInspector] public bool returnLive = false;

	[HideInInspector] public int eventCount = 0;
	[HideInInspector] public int clickEvent = 0;
	[HideInInspector] public int boosterEvent = 0;
	[HideInInspector] public int crush = 0;
	[HideInInspector] public int matching = 0;
	[HideInInspector] public int bombChain = 0;

	void Awake()
	{
		main = this;
	}

	public static void Reset()
	{
		main.isPlaying = false;
		main.score = 0;
		main.movesCount = 0;
		main.totalMoves = 0;
		main.returnLive = false;
		main.eventCount = 0;
		main.clickEvent = 0;
		main.boosterEvent = 0;
		main.crush = 0;
		main.matching = 0;
		main.bombChain = 0;
	}

	public void StartSession(List<FieldTarget> fieldTargets, Limitation limitation)
	{
		throw new NotImplementedException();
	}

	public void EventCounter()
	{
		eventCount++;
	}

	public bool CanIMatch()
	{
		throw new NotImplementedException();
	}

	public bool CanIWait()
	{
		throw new NotImplementedException();
	}

	public void StartTeleportGravity()
	{
		throw new NotImplementedException();
	}

	public int GetMovesCount()
	{
		throw new NotImplementedException();
	}

	public float GetResource()
	{
		throw new NotImplementedException();
	}

	public void CollectElement(int id)
	{
		throw new NotImplementedException();
	}

	public int FindCollectedTargetNum(int elementId, bool isGroup)
	{
		throw new NotImplementedException();
	}

	public bool IsTargetNotFinished(int id)
	{
		throw new NotImplementedException();
	}

	public Dictionary<int, int> GetTargetCompletionDict()
	{
		throw new NotImplementedException();
	}

	/// <summary>
	/// The element whose id range [levelEditorID, levelEditorID + subTypes) holds id, searched in
	/// chips, powerups, blocks and appendixes; null when none does.
	/// </summary>
	public static PopElements GetElementData(int id)
	{
		foreach (List<PopElements> list in new List<PopElements>[] { main.chips, main.powerups, main.blocks, main.appendixes })
		{
			PopElements element = list.Find((PopElements elem) => {
				return id >= elem.levelEditorID && id < elem.levelEditorID + elem.subTypes;
			});
			if (element != null)
			{
				return element;
			}
		}
		return null;
	}

	public string GetElementContentName(int id)
	{
		PopElements element = GetElementData(id);
		if (element == null)
		{
			return null;
		}
		return element.GetContentName(id);
	}

	/// <summary>
	/// One kind of board element. It owns the ids levelEditorID .. levelEditorID + subTypes - 1;
	/// for a colour element the id levelEditorID + 1 + c is colour c and levelEditorID itself is
	/// "any colour", otherwise the offset is the element's level.
	/// </summary>
	[Serializable]
	public class PopElements
	{
		public string name;
		public string contentName;
		public ElementCategory category;
		public int levelEditorID;
		public int subTypes = 1;
		public bool color;

		public string GetContentName(int id)
		{
			if (color && id > levelEditorID)
			{
				return contentName + Chip.chipTypes[id - levelEditorID - 1];
			}
			return contentName;
		}
	}

	/// <summary>
	/// How a crushed element leaves the board: None flies it to its target only while that target
	/// is unfinished, FlyToTarget always flies, Combine and NoneAni only refresh the targets.
	/// </summary>
	public class CrushAnimation
	{
		public enum AnmationType
		{
			None,
			FlyToTarget,
			Combine,
			NoneAni
		}

		public AnmationType animationType = AnmationType.None;
		public float delayTime = 0f;
		public float perDelayTime = 0f;
	}

	/// <summary>
	/// A level goal: requireNum of element elementId (any id of its element when isGroup) to
	/// collect; a negative requireNum asks to clear every such element from the board.
	/// </summary>
	[Serializable]
	public class SessionTarget
	{
		public int elementId;
		public bool isGroup;
		public int requireNum;
	}
}
