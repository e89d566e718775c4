/*
 * Plays a countX by countY sprite-sheet animation by scaling the texture to one cell, then
 * stepping its offset with time.
 */
using UnityEngine;

[System.Serializable]
public partial class Jingyu_Model_Xulie : MonoBehaviour
{
    public Jingyu_Model_Xulie()
    {
        scrollSpeed = 5;
        countX = 4;
        countY = 4;
    }
    public void Start()
    {
        singleTexSize = new Vector2(1f / countX, 1f / countY);
        this.GetComponent<Renderer>().material.mainTextureScale = singleTexSize;
    }
    public void Update()
    {
        float frame = Mathf.Floor(Time.time * scrollSpeed);
        offsetX = frame / countX;
        // Row index over countY, negated to move down the sheet: with countX and countY 4, frame 5
        // gives -(5-1)/4/4 = -0.25.
        offsetY = -(frame - frame % countX) / countY / countX;
        this.GetComponent<Renderer>().material.SetTextureOffset("_MainTex", new Vector2(offsetX, offsetY));
    }
}
