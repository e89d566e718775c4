// Stand-in for UnityEngine.UI.Selectable: the base of the controls; holds whether they take input.
namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }
}
