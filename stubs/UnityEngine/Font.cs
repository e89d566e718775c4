// Stand-in for UnityEngine.Font and CharacterInfo: a font keeps the glyph table set on it; nothing is drawn.
namespace UnityEngine
{
    public class Font : Object
    {
        public CharacterInfo[] characterInfo = new CharacterInfo[0];

        public Font() { }
        public Font(string name) { this.name = name; }
    }

    public struct CharacterInfo
    {
        public int index;
        public Rect uv;
        public Rect vert;
        public float width;
    }
}
