/*
 * Shows one of three store panels, gift, item or gold, in step with three toggles. ChangTab turns
 * the chosen toggle on and calls its handler directly, and every handler acts only on true, so
 * switching a toggle off never hides a panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoreTogglePanel : MonoBehaviour {

    [SerializeField]
    GameObject giftPanel;
    [SerializeField]
    GameObject itemPanel;
    [SerializeField]
    GameObject goldPanel;
    [SerializeField]
    Toggle giftToggle;
    [SerializeField]
    Toggle itemToggle;
    [SerializeField]
    Toggle goldToggle;

    /// <summary>
    /// Index 1 is gift, 2 item and 3 gold; other values change nothing. The handler is called
    /// directly because OnEnable runs before Start adds the listeners, and setting isOn to the
    /// value it already has raises no event.
    /// </summary>
    public void ChangTab(int index)
    {
        switch (index)
        {
            case 1:
                giftToggle.isOn = true;
                OnValChangedGift(true);
                itemToggle.isOn = false;
                goldToggle.isOn = false;
                break;
            case 2:
                itemToggle.isOn = true;
                OnValChangedItem(true);
                giftToggle.isOn = false;
                goldToggle.isOn = false;
                break;
            case 3:
                goldToggle.isOn = true;
                OnValChangedGold(true);
                giftToggle.isOn = false;
                itemToggle.isOn = false;
                break;
        }
    }

    public void SelectGoldTab()
    {
        ChangTab(3);
    }

    void Start()
    {
        giftToggle.onValueChanged.AddListener(OnValChangedGift);
        itemToggle.onValueChanged.AddListener(OnValChangedItem);
        goldToggle.onValueChanged.AddListener(OnValChangedGold);
    }

    /// <summary>
    /// Each time the store is enabled it opens on the gold tab.
    /// </summary>
    void OnEnable()
    {
        ChangTab(3);
        GooglePaySDK.CheckToken();
    }

    void OnValChangedGift(bool check)
    {
        if (check)
        {
            giftPanel.SetActive(check);
            itemPanel.SetActive(!check);
            goldPanel.SetActive(!check);
        }
    }

    void OnValChangedItem(bool check)
    {
        if(check)
        {
            giftPanel.SetActive(!check);
            itemPanel.SetActive(check);
            goldPanel.SetActive(!check);
        }
    }

    void OnValChangedGold(bool check)
    {
        if (check)
        {
            giftPanel.SetActive(!check);
            itemPanel.SetActive(!check);
            goldPanel.SetActive(check);
        }
    }
}
