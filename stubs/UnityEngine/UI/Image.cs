// Stand-in for UnityEngine.UI.Image: keeps the sprite it shows; nothing is drawn.
namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        public Sprite sprite;
    }
}
