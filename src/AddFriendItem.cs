/*
 * Shows one other player's max level and name in a list row. If the player has an icon string, the
 * avatar loads through SnsSDKMgr and goes into whichever of the sprite or image targets is
 * assigned. Clicking the row passes the displayed name to the parent AddFriendPanel.
 */
using UnityEngine;
using UnityEngine.UI;

public class AddFriendItem : MonoBehaviour {

    public SpriteRenderer sprite;
    public Image image;

    public Text text1;
    public Text text2;
    public void Init(PopOtherUser u)
    {
        if(u == null)
        {
            // A null user leaves the texts and the icon as they were.
            return;
        }
        text2.text = u.name;
        text1.text = u.maxLevel.ToString();
        // An empty icon string skips the load and keeps the current sprite.
        if (u.icon != string.Empty)
        {
            SnsSDKMgr.main.LoadImageFrom(u.userid, u.icon, 120, 120, (Sprite obj) => {
                ChangeSprite(obj);
            });
            
        }
    }
    void ChangeSprite(Sprite newSprite)
    {
        if (newSprite == null) return;

        if (sprite != null)
        {
            RefreshSprite(newSprite);
        }
        if (image != null)
        {
            RefreshImage(newSprite);
        }
    }

    void RefreshSprite(Sprite newSprite)
    {
        if (sprite != null)
        {
            sprite.sprite = newSprite;
        }
    }

    void RefreshImage(Sprite newSprite)
    {

        if (image != null)
        {
            image.sprite = newSprite;
        }
    }
    public void click()
    {
        Debug.Log("click " + text2.text);
        // The name is read back from text2, so this depends on Init having run first.
        GetComponentInParent<AddFriendPanel>().showAddNearby(text2.text);
    }

}
