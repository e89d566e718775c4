// One step of the guide overlay (UIGuidePanel): the object to highlight, what may be clicked, and the hint text's term.
using System;
using UnityEngine;

[Serializable]
public class UIGuideStep
{
	public Transform highLightObj;
	public bool highLightClickable;
	public bool backgroudClickable;
	public string showText;
}
