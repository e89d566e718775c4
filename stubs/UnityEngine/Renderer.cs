// Stand-in for UnityEngine.Renderer, SpriteRenderer and Material: they keep what is set on them; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public string sortingLayerName = "Default";
        public int sortingOrder;
        [System.NonSerialized] Material materialRef;

        /// <summary>This renderer's own material, made on first use.</summary>
        public Material material { get { return materialRef ?? (materialRef = new Material()); } set { materialRef = value; } }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Material : Object
    {
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

        public Vector2 mainTextureScale = new Vector2(1f, 1f);
        public void SetTextureOffset(string name, Vector2 value) { offsets[name] = value; }
        public Vector2 GetTextureOffset(string name) { return offsets.TryGetValue(name, out Vector2 v) ? v : Vector2.zero; }
    }
}
