// The UI framework's switchboard: shows pages by name (with a parameter and a close callback), keeps the page history, tips and the click blocker, and tells listeners when the screen size changes.
using System;
using UnityEngine;

public class UIAssistant : MonoBehaviour
{
	public static UIAssistant main;
	public static event Action onScreenResize;

	int screenWidth;
	int screenHeight;

	void Awake()
	{
		main = this;
		screenWidth = Screen.width;
		screenHeight = Screen.height;
	}

	void Update()
	{
		if (Screen.width != screenWidth || Screen.height != screenHeight)
		{
			screenWidth = Screen.width;
			screenHeight = Screen.height;
			if (onScreenResize != null)
				onScreenResize();
		}
	}

	public void ShowPage(string pageName)
	{
		throw new NotImplementedException();
	}

	public void ShowPage(string pageName, object param)
	{
		throw new NotImplementedException();
	}

	public void ShowPage(string pageName, bool immediate, bool resetHistory)
	{
		throw new NotImplementedException();
	}

	public void ShowPage(string pageName, object param, Action callback)
	{
		throw new NotImplementedException();
	}

	public void ShowPageAfterAni(string pageName)
	{
		throw new NotImplementedException();
	}

	public void ShowPageAfterAni(string pageName, Action callback)
	{
		throw new NotImplementedException();
	}

	public void ShowPageAfterAni(string pageName, object param, Action callback)
	{
		throw new NotImplementedException();
	}

	public void ShowPreviousPage()
	{
		throw new NotImplementedException();
	}

	public void ShowPreviousPageAfterAni()
	{
		throw new NotImplementedException();
	}

	public void JumpPlayShowPage()
	{
		throw new NotImplementedException();
	}

	public string GetCurrentPage()
	{
		throw new NotImplementedException();
	}

	public object GetCurrentPageParam()
	{
		throw new NotImplementedException();
	}

	public void ShowTips(string key)
	{
		throw new NotImplementedException();
	}

	public void ShowForbidClick()
	{
		throw new NotImplementedException();
	}

	public void HideForbidClick()
	{
		throw new NotImplementedException();
	}
}
