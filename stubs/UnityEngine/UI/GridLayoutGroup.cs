// Stand-in for UnityEngine.UI.GridLayoutGroup: the game only requires it on its lists; nothing is laid out.
namespace UnityEngine.UI
{
    public class GridLayoutGroup : MonoBehaviour { }
}
