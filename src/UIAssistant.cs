// The UI framework's switchboard: shows pages by name (with a parameter and a close callback), keeps the page history, tips and the click blocker, and tells listeners when the screen size changes.
using System;
using System.Collections.Generic;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

// A page is the set of CPanels under this object that name it in their pages. Showing a page shows
// the panels whose own (first) page it is, keeps its other panels as they are (shown only when they
// were shown with the page before) and hides the panels of other pages (panels of no page stay as they are).
public class UIAssistant : MonoBehaviour
{
	public static UIAssistant main;
	public static event Action onScreenResize;

	// The page shown at Start, without animation, when set.
	public string startPage = "";
	// The tip shown by ShowTips (its Text child gets the tip) for tipsTime seconds.
	public GameObject tips;
	public float tipsTime = 2f;
	// The full-screen blocker that takes the clicks while shown.
	public GameObject forbidClick;

	class Page
	{
		public string name;
		public object param;
		// Called once, when the page stops being the current page.
		public Action callback;
	}

	List<Page> history = new List<Page>();
	Queue<Action> afterAni = new Queue<Action>();
	float tipsHideAt;

	int screenWidth;
	int screenHeight;

	void Awake()
	{
		main = this;
		screenWidth = Screen.width;
		screenHeight = Screen.height;
	}

	void Start()
	{
		if (!string.IsNullOrEmpty(startPage) && history.Count == 0)
			ShowPage(startPage, true, true);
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
		RunAfterAni();
		if (tips != null && tips.activeSelf && Time.unscaledTime >= tipsHideAt)
			tips.SetActive(false);
	}

	public void ShowPage(string pageName)
	{
		Show(pageName, null, null, false, false);
	}

	public void ShowPage(string pageName, object param)
	{
		Show(pageName, param, null, false, false);
	}

	public void ShowPage(string pageName, bool immediate, bool resetHistory)
	{
		Show(pageName, null, null, immediate, resetHistory);
	}

	public void ShowPage(string pageName, object param, Action callback)
	{
		Show(pageName, param, callback, false, false);
	}

	public void ShowPageAfterAni(string pageName)
	{
		AfterAni(() => ShowPage(pageName));
	}

	public void ShowPageAfterAni(string pageName, Action callback)
	{
		AfterAni(() => ShowPage(pageName, null, callback));
	}

	public void ShowPageAfterAni(string pageName, object param, Action callback)
	{
		AfterAni(() => ShowPage(pageName, param, callback));
	}

	public void ShowPreviousPage()
	{
		if (history.Count < 2)
			return;
		Page left = history[history.Count - 1];
		history.RemoveAt(history.Count - 1);
		Switch(history[history.Count - 1].name, false);
		Close(left);
	}

	public void ShowPreviousPageAfterAni()
	{
		AfterAni(ShowPreviousPage);
	}

	// Skips the panel animations now running: each panel ends as its animation would leave it.
	public void JumpPlayShowPage()
	{
		foreach (CPanel panel in GetComponentsInChildren<CPanel>(true))
			panel.Finish();
	}

	public string GetCurrentPage()
	{
		return history.Count > 0 ? history[history.Count - 1].name : null;
	}

	public object GetCurrentPageParam()
	{
		return history.Count > 0 ? history[history.Count - 1].param : null;
	}

	public void ShowTips(string key)
	{
		if (tips == null)
		{
			Debug.LogWarning("UIAssistant: no tips object for " + key);
			return;
		}
		Text text = tips.GetComponentInChildren<Text>(true);
		if (text != null)
			text.text = ScriptLocalization.Get(key);
		tips.SetActive(true);
		tipsHideAt = Time.unscaledTime + tipsTime;
	}

	public void ShowForbidClick()
	{
		if (forbidClick != null)
			forbidClick.SetActive(true);
	}

	public void HideForbidClick()
	{
		if (forbidClick != null)
			forbidClick.SetActive(false);
	}

	void Show(string pageName, object param, Action callback, bool immediate, bool resetHistory)
	{
		if (!Array.Exists(GetComponentsInChildren<CPanel>(true), p => p.pages.Contains(pageName)))
		{
			Debug.LogWarning("UIAssistant: no panel belongs to the page " + pageName);
			return;
		}
		Page current = history.Count > 0 ? history[history.Count - 1] : null;
		if (current != null && current.name == pageName)
		{
			// The page is already shown: it takes the new parameter (and callback) in place.
			current.param = param;
			if (callback != null)
				current.callback = callback;
			if (resetHistory)
			{
				history.Clear();
				history.Add(current);
			}
			Switch(pageName, immediate);
			return;
		}
		if (resetHistory)
			history.Clear();
		history.Add(new Page { name = pageName, param = param, callback = callback });
		Switch(pageName, immediate);
		Close(current);
	}

	void Switch(string pageName, bool immediate)
	{
		foreach (CPanel panel in GetComponentsInChildren<CPanel>(true))
			if (panel.pages.Count > 0)
				panel.SetVisible(panel.pages.Contains(pageName) && (panel.pages[0] == pageName || panel.visible), immediate);
	}

	void Close(Page page)
	{
		if (page == null || page.callback == null)
			return;
		Action callback = page.callback;
		page.callback = null;
		callback();
	}

	// Runs the action once no panel animation runs, after the ones asked for before it.
	void AfterAni(Action action)
	{
		afterAni.Enqueue(action);
		RunAfterAni();
	}

	void RunAfterAni()
	{
		while (afterAni.Count > 0 && CPanel.uiAnimation == 0)
			afterAni.Dequeue()();
	}
}
