// Stand-in for NGUI's BMFont and BMFontReader: reads a BMFont text descriptor (.fnt) into glyphs.
// Compiled with the game (Game.csproj), since its glyph type BMGlyph is one of the game's files.
using System.Collections.Generic;
using System.Text;

public class BMFont
{
	public int texWidth;
	public int texHeight;
	public List<BMGlyph> mSaved = new List<BMGlyph>();

	public int glyphCount { get { return mSaved.Count; } }
}

public static class BMFontReader
{
	// Lines such as "common scaleW=256 scaleH=256" and "char id=65 x=0 y=0 width=20 height=24 xoffset=1 yoffset=2 xadvance=21 page=0 chnl=15".
	public static void Load(BMFont font, string name, byte[] bytes)
	{
		font.mSaved.Clear();
		var byId = new Dictionary<int, BMGlyph>();
		foreach (string raw in Encoding.UTF8.GetString(bytes).Split('\n'))
		{
			string line = raw.Trim();
			Dictionary<string, int> v = Values(line);
			if (line.StartsWith("common "))
			{
				font.texWidth = Get(v, "scaleW");
				font.texHeight = Get(v, "scaleH");
			}
			else if (line.StartsWith("char "))
			{
				var glyph = new BMGlyph
				{
					index = Get(v, "id"), x = Get(v, "x"), y = Get(v, "y"), width = Get(v, "width"), height = Get(v, "height"),
					offsetX = Get(v, "xoffset"), offsetY = Get(v, "yoffset"), advance = Get(v, "xadvance"), channel = Get(v, "chnl")
				};
				font.mSaved.Add(glyph);
				byId[glyph.index] = glyph;
			}
			else if (line.StartsWith("kerning ") && byId.TryGetValue(Get(v, "second"), out BMGlyph second))
			{
				second.SetKerning(Get(v, "first"), Get(v, "amount"));
			}
		}
	}

	static int Get(Dictionary<string, int> v, string key) { return v.TryGetValue(key, out int n) ? n : 0; }

	static Dictionary<string, int> Values(string line)
	{
		var values = new Dictionary<string, int>();
		foreach (string part in line.Split(' '))
		{
			int eq = part.IndexOf('=');
			if (eq > 0 && int.TryParse(part.Substring(eq + 1), out int n)) values[part.Substring(0, eq)] = n;
		}
		return values;
	}
}
