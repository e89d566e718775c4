using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class BMGlyph
{
	public int index;   // Char (Unicode) value for this entry
	public int x;
	public int y;
	public int width;
	public int height;
	public int offsetX;
	public int offsetY;
	public int advance;
	public int channel;
	public List<int> kerning;   // First character is the key, second character is the kerning value for the next character

	/// <summary>
	/// Retrieve the kerning value for the specified character.
	/// </summary>
	public int GetKerning (int previousChar)
	{
		if (kerning != null)
		{
			// Kerning is stored as flat pairs: [65, -2, 86, -1] gives -1 for 86 and 0 for any
			// unlisted char.
			for (int i = 0, imax = kerning.Count; i < imax; i += 2)
				if (kerning[i] == previousChar) return kerning[i + 1];
		}
		return 0;
	}

	/// <summary>
	/// Set the kerning value for the specified character.
	/// </summary>
	public void SetKerning (int previousChar, int amount)
	{
		if (kerning == null) kerning = new List<int>();

		// An existing entry is overwritten; otherwise the pair is appended.
		for (int i = 0; i < kerning.Count; i += 2)
		{
			if (kerning[i] == previousChar)
			{
				kerning[i + 1] = amount;
				return;
			}
		}
		kerning.Add(previousChar);
		kerning.Add(amount);
	}

	/// <summary>
	/// Adjust the glyph as if its internal rectangle has been trimmed by the specified amount.
	/// </summary>
	public void Trim (int xMin, int yMin, int xMax, int yMax)
	{
		// The far edges come from the original rect. Example: x 10, width 20, xMin 12, xMax 25
		// gives x 12, offsetX +2, width 13.
		int x1 = x + width;
		int y1 = y + height;

		if (x < xMin)
		{
			int offset = xMin - x;
			x += offset;
			width -= offset;
			offsetX += offset;
		}

		if (y < yMin)
		{
			int offset = yMin - y;
			y += offset;
			height -= offset;
			offsetY += offset;
		}

		if (x1 > xMax) width -= x1 - xMax;
		if (y1 > yMax) height -= y1 - yMax;
	}
}
