/*
 * Drives an Animator's "show" bool from a local flag: Show toggles it, Hide clears it, SwitchShow
 * sets it only on change, and Quit hides before opening the Pause page.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class ModifyLayer : MonoBehaviour {
	bool show = false;
	Animator ani;

	void Awake()
	{
		ani = GetComponent<Animator>();
		ani.SetBool("show", show);
	}

	void OnEnable()
	{
		// Resets only the field; the animator keeps its parameter until the next call sets it.
		show = false;
	}
	
	public void Show()
	{
		show = !show;
		ani.SetBool("show", show);
	}
	
	public void Hide()
	{
		show = false;
		ani.SetBool("show", show);
	}
	
	public void SwitchShow(bool newStatus)
	{
		if (show != newStatus)
		{
			show = newStatus;
			ani.SetBool("show", show);
		}
	}

	public void Quit()
	{
		Hide();
		UIAssistant.main.ShowPageAfterAni("Pause");
	}
}
