[global::System.Serializable]
public partial class Jingyu_Model_Xulie : global::UnityEngine.MonoBehaviour
{
    public Jingyu_Model_Xulie()
    {
        scrollSpeed = 5;
        countX = 4;
        countY = 4;
    }
    public void Start()
    {
        // With the 4 by 4 defaults, one frame spans 0.25 of the texture each way.
        singleTexSize = (object)new global::UnityEngine.Vector2(1f / countX, 1f / countY);
        this.GetComponent<global::UnityEngine.Renderer>().material.mainTextureScale = (global::UnityEngine.Vector2)singleTexSize;
    }
    public void Update()
    {
        float frame = global::UnityEngine.Mathf.Floor(global::UnityEngine.Time.time * scrollSpeed);
        offsetX = frame / countX;
        // Drops the column part so only whole rows shift; frame 5 gives -(5-1)/4/4 = -0.25, one
        // row down.
        offsetY = -(frame - frame % countX) / countY / countX;
        this.GetComponent<global::UnityEngine.Renderer>().material.SetTextureOffset("_MainTex", new global::UnityEngine.Vector2(offsetX, offsetY));
    }
}
