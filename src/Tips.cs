/*
 * Sets the text to the localized string for key, with values filled into its numbered placeholders
 * by string.Format.
 */
using UnityEngine;

public class Tips : MonoBehaviour 
{
	public I2.Loc.Localize localize;
	public UnityEngine.UI.Text textComponent;

	public void SetWords(string key, params string[] values)
	{
		string txt = I2.Loc.ScriptLocalization.Get (key);
		txt = string.Format (txt, values);
		textComponent.text = txt;
	}
}
