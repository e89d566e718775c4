// Stand-in for UnityEngine.Texture, Texture2D and Sprite: sizes only, no pixels. A texture made from image bytes
// (WWW.texture) takes its size from the PNG or JPEG header, or is Unity's 8x8 "?" texture when the bytes are no image.
namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        /// <summary>
        /// Reads only the header and never decodes pixels: a PNG's width and height at bytes 16 and
        /// 20, or a JPEG's first start-of-frame segment, which holds height before width.
        /// </summary>
        internal static Texture2D FromImage(byte[] data)
        {
            data = data ?? new byte[0];
            if (data.Length >= 24 && data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
                return new Texture2D(Be(data, 16, 4), Be(data, 20, 4));
            if (data.Length >= 4 && data[0] == 0xFF && data[1] == 0xD8)
            {
                for (int i = 2; i + 9 < data.Length && data[i] == 0xFF;)
                {
                    int marker = data[i + 1];
                    if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                        return new Texture2D(Be(data, i + 7, 2), Be(data, i + 5, 2));
                    i += 2 + Be(data, i + 2, 2);
                }
            }
            return new Texture2D(8, 8);
        }

        static int Be(byte[] d, int at, int count)
        {
            int v = 0;
            for (int i = 0; i < count; i++) v = v << 8 | d[at + i];
            return v;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; }

        Sprite() { }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            return new Sprite { texture = texture, rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit };
        }
    }
}
