// Stand-in for I2.Loc.Localize: puts its term, localized, on the Text of its object; as I2, only while the
// object is active, and again when it is enabled. An empty term leaves the text as it is.
using UnityEngine;
using UnityEngine.UI;

namespace I2.Loc
{
    public class Localize : MonoBehaviour
    {
        public string mTerm = "";
        public string mTermSecondary = "";

        public void SetTerm(string primary, string secondary)
        {
            if (primary != null) mTerm = primary;
            if (secondary != null) mTermSecondary = secondary;
            OnLocalize();
        }

        void OnEnable() { OnLocalize(); }

        void OnLocalize()
        {
            if (!isActiveAndEnabled || string.IsNullOrEmpty(mTerm)) return;
            Text label = GetComponent<Text>();
            if (label != null) label.text = ScriptLocalization.Get(mTerm);
        }
    }
}
