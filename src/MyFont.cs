using UnityEngine;

public class MyFont : MonoBehaviour
{
	public Font m_myFont;
	public TextAsset m_data;
	
	BMFont mbFont = new BMFont();

    void Start()
    {
		// Get the font descriptor
       	BMFontReader.Load(mbFont, m_data.name, m_data.bytes);
		
        // Get glyphs count
        int count = mbFont.glyphCount;
        // Allocate array for character descriptors
        CharacterInfo[] characterInfo = new CharacterInfo[count];
		
        // We'll need texture dimensions to calculate UV coords
        float texWidth = mbFont.texWidth;
        float texHeight = mbFont.texHeight;
		
        // Fill in the array
        for (int i = 0; i < count; i++)
        {
            BMGlyph bmInfo = mbFont.mSaved[i];
			
            CharacterInfo info = new CharacterInfo();
            info.index = bmInfo.index;
            info.uv.x = bmInfo.x / texWidth;
            // BMFont measures y from the top while Unity UVs go from the bottom, so y is flipped
            // and height is negative. For example, on a 256-high texture, glyph y 0 and height 32
            // give uv.y 1 and uv.height -0.125.
            info.uv.y = 1 - bmInfo.y / texHeight;
            info.uv.width = bmInfo.width / texWidth;
            info.uv.height = -1 * bmInfo.height / texHeight;
			
            info.vert.x = bmInfo.offsetX;
            // All glyphs share a baseline at 0, and only horizontal offset is applied.
            info.vert.y = 0;
            info.vert.width = bmInfo.width;
            info.vert.height = bmInfo.height;
            info.width = bmInfo.advance;
			
            characterInfo[i] = info;
        }
		
        // Finally, assign the values to this font   	
        m_myFont.characterInfo = characterInfo;
	}
}
