// The half of the partial class Jingyu_Model_Xulie that holds its fields (a sprite-sheet scroller).
using UnityEngine;

public partial class Jingyu_Model_Xulie
{
    public float scrollSpeed;
    public int countX;
    public int countY;
    public Vector2 singleTexSize;
    public float offsetX;
    public float offsetY;
}
