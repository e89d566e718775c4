// Stand-in for UnityEngine.UI.InputField: keeps the typed text (the example's "type" sets it).
namespace UnityEngine.UI
{
    public class InputField : Selectable
    {
        string m_Text = "";
        public string text { get { return m_Text; } set { m_Text = value ?? ""; } }
    }
}
