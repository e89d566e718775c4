/*
 * Keeps exactly one of three friend panels active, driven by three toggles or by ChangTab.
 */
using UnityEngine;
using UnityEngine.UI;

public class FriendToggle : MonoBehaviour
{
	[SerializeField]
	private GameObject addPanel;
	[SerializeField]
	private GameObject rankPanel;
	[SerializeField]
	private GameObject messagePanel;
	
	[SerializeField]
	private Toggle addToggle;
	[SerializeField]
	private Toggle rankToggle;
	[SerializeField]
	private Toggle messageToggle;
	
	/// <summary>
	/// Indexes 1 to 3 pick the add, rank and message panels; any other value does nothing. The
	/// handler is called directly because OnEnable runs before Start on first enable, when the
	/// listeners are not yet attached. Setting isOn then fires onValueChanged, and the handlers
	/// ignore the calls that carry false.
	/// </summary>
	public void ChangTab(int index)
	{
		switch(index)
        {
			case 1:
				OnValChangedAdd(true);
				addToggle.isOn = true;
				rankToggle.isOn = false;
				messageToggle.isOn = false;
			break;
			case 2:
				OnValChangedRank(true);
				addToggle.isOn = false;
				rankToggle.isOn = true;
				messageToggle.isOn = false;
			break;
			case 3:
				OnValChangedMessage(true);
				addToggle.isOn = false;
				rankToggle.isOn = false;
				messageToggle.isOn = true;
			break;
		}
	}
	
	void Start()
	{
		addToggle.onValueChanged.AddListener(OnValChangedAdd);
		rankToggle.onValueChanged.AddListener(OnValChangedRank);
		messageToggle.onValueChanged.AddListener(OnValChangedMessage);
	}
	
	void OnEnable()
	{
		ChangTab(1);
	}
	
	void OnValChangedAdd(bool check)
	{
		// Acts only when the toggle turns on, so switching off a toggle never hides every panel.
		if(check)
		{
			addPanel.SetActive(check);
			rankPanel.SetActive(! check);
			messagePanel.SetActive(! check);
		}
	}
	
	void OnValChangedRank(bool check)
	{
		if(check)
		{
			addPanel.SetActive(! check);
			rankPanel.SetActive(check);
			messagePanel.SetActive(! check);
		}
	}
	
	void OnValChangedMessage(bool check)
	{
		if(check)
		{
			addPanel.SetActive(! check);
			rankPanel.SetActive(! check);
			messagePanel.SetActive(check);
		}
	}

}
