/*
 * Swaps the attached Image's sprite for the listed sprite whose name matches a string; names with
 * no match leave the sprite unchanged.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

[RequireComponent(typeof(Image))]
public class GuideImage : MonoBehaviour
{
    private Image image;
    public List<Sprite> sprites = new List<Sprite>();

    // Use this for initialization
    void Start()
    {
        image = GetComponent<Image>();
    }

    public void ChangeImage(string imageName)
    {
        // Covers calls that arrive before Start has cached the Image.
        if (image == null)
        {
            image = GetComponent<Image>();
        }
        Sprite sprite = sprites.Find(x => x.name == imageName);
        if(sprite != null)
        {
            image.sprite = sprite;
        }
    }
}
