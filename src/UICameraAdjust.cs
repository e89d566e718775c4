/*
 * Positions and sizes the orthographic UI camera for the current screen shape, once in Awake and
 * again on every UIAssistant resize event.
 */
using UnityEngine;

public class UICameraAdjust : MonoBehaviour 
{
    public static UICameraAdjust main;
    private Vector3 playingPosition;
    private Camera cam;

    
    void Awake()
    {
        main = this;
        cam = GetComponent<Camera>();
		UIAssistant.onScreenResize += OnScreenResize;
        OnScreenResize();
    }

    void OnScreenResize()
    {
        // The offset is in units of half the view: x is scaled by the half-width t * aspect and y
        // by t. For 1920x1080, t is 3.33 and x becomes -0.375 * 3.33 * 1920 / 1080, about -2.22.
        if (Screen.width > Screen.height)
        {
            playingPosition = new Vector3(-0.375f, 0, -10);
        }
        else
        {
            playingPosition = new Vector3(0.0f, 0.15f, -10);
        }
        float t = GetFixedTargetSize();
        cam.orthographicSize = t;
        Vector3 pos = playingPosition;
        pos.x *= t * Screen.width / Screen.height;
        pos.y *= t;
        transform.position = pos;
    }

    private float GetTargetSize()
    {
        float widthShortest;
        float heightShortest;
		if (Screen.width > Screen.height)
		{
			widthShortest = FieldAssistant.main.field.width * 0.6f * Screen.height / Screen.width;//0.6=1-(1-0.6/0.625)/2
			heightShortest = FieldAssistant.main.field.height * 0.370f;
        }
		else
		{
            widthShortest = FieldAssistant.main.field.width * 0.375f * Screen.height / Screen.width;//0.625=10/16=1-6/16=1-9/16x0.375
			heightShortest = FieldAssistant.main.field.height * 0.555f;
        }
        return widthShortest > heightShortest ? widthShortest : heightShortest;
    }

    /// <summary>
    /// Takes the larger size so a fixed width and height both fit; the width term turns a
    /// half-width into an orthographic size through the aspect ratio. On 1080x1920 portrait, 3.375
    /// * 1920 / 1080 = 6.0 beats 4.995, so 6.0 is used.
    /// </summary>
    private float GetFixedTargetSize()
    {
        float widthShortest;
        float heightShortest;
		if (Screen.width > Screen.height)
		{
            widthShortest = 5.4f * Screen.height / Screen.width;
            heightShortest = 3.33f;
        }
		else
		{
            widthShortest = 3.375f * Screen.height / Screen.width;
            heightShortest = 4.995f;
        }
        return widthShortest > heightShortest ? widthShortest : heightShortest;
    }
}
