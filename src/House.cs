/*
 * Holds an empty level dictionary and a private transform; LoadLevel and Awake do nothing.
 */
using System.Collections.Generic;
using I2.Loc;
using UnityEngine;
using UnityEngine.EventSystems;

public class House : MonoBehaviour {

	//关卡父节点
	private Transform levelsTransform;
	public Dictionary<int, LevelProfile> levels = new Dictionary<int, LevelProfile>();

	public void LoadLevel(int level)
	{
		
	}

	void Awake()
	{
	}
}
