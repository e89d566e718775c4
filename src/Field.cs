/*
 * Holds one level's board as parallel width-by-height arrays indexed [x, y], along with generation
 * weights and a goal. GetSlot and GetChip return false or 0 for coordinates off the board instead
 * of throwing. The three First*Generation methods follow the same pattern. Each first zeroes
 * entries on cells with no slot. Then, for each remaining code, it finds the PopSessionAssistant
 * element whose ID range holds that code; if that element is colored and the code equals its base
 * ID, the code becomes a random colored variant.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Facebook.Unity;
using PopFish;

public class Field
{
    public int width;
    public int height;

    public int chipCount;     

    public int[] colorInitWeights;

    public int[] chipWeights;

    public int[] chipTurnFilters;

    public bool lightCubeSpecialWeights;

    public int[] lightCubeWeights;

    public bool magicHatSpecialWeights;

    public int[] magicHatWeights;

    public bool useGenerator2;

    public int[] generator2ChipWeights;

    public bool[] colorGenerationMark;

    /// <summary>
    /// Cells where slots is false are treated as outside the playable area; the generation methods
    /// clear chips, blocks and powerUps there.
    /// </summary>
    public bool[,] slots;
	public int[,] teleport;
    public int[,] generator;
    public int[,] specialGenerator;
    public bool[,] toyExit;
    public int[,] chips;
    public int[,] powerUps;
    public int[,] blocks;
    public int[,] appendixes;

    public bool[,] wallsH;
    public bool[,] wallsV;

	public int[,] mutiple;

	public FieldTarget target;
	public int targetValue;

    public Field(int w, int h)
    {
        width = w;
        height = h;

        slots = new bool[w, h];
		generator = new int[w, h];
		specialGenerator = new int[w,h];
		toyExit = new bool[w,h];
		teleport = new int[w, h];
        chips = new int[w, h];
        powerUps = new int[w, h];
        blocks = new int[w, h];
        appendixes = new int[w, h];
        wallsV = new bool[w, h];
        wallsH = new bool[w, h];

        mutiple = new int[w, h];
    }

    /// <summary>
    /// Bounds-checked read, so neighbour lookups at the board edge get false instead of an index
    /// exception.
    /// </summary>
    public bool GetSlot(int x, int y)
    {
        if (x >= 0 && x < width && y >= 0 && y < height)
            return slots[x, y];

        return false;
    }

    public int GetChip(int x, int y)
    {
		if (x >= 0 && x < width && y >= 0 && y < height)
			return chips [x, y];

		return 0;
    }

    /// <summary>
    /// Run after slots and chips are filled, since cells without a slot are cleared before colors
    /// are picked.
    /// </summary>
    public void FirstChipGeneration()
    {
		for (int x = 0; x < width; x++) {
			for (int y = 0; y < height; y++) {
				if (!slots [x, y]) {				
					chips [x, y] = 0;
				}
			}
		}
		for (int x = 0; x < width; x++) {
			for (int y = 0; y < height; y++) {
                if (chips [x, y] != 0) {                    
					// An element matches when the code lies in its range; for example, base ID 10
					// with 4 subTypes matches codes 10 to 13. If nothing matches, the code is left
					// unchanged.
					PopSessionAssistant.PopElements popElement = PopSessionAssistant.main.chips.Find (delegate(PopSessionAssistant.PopElements elem) {
						return (chips [x, y] >= elem.levelEditorID) && (chips [x, y] < (elem.levelEditorID + elem.subTypes));
					});					
					if (popElement != null) {
						// Only a bare base ID is recolored; a code that already names a color,
						// such as base + 2, is kept as placed.
						if (popElement.color && (chips [x, y] == popElement.levelEditorID)) {		
							int rnd_num = FieldAssistant.main.RandomElementColor (1, true);
							// Elements with these two base IDs take their color from the
							// light-cube and magic-hat pickers instead of the general one.
							if (popElement.levelEditorID == 110) {
								rnd_num = FieldAssistant.main.RandomLightCubeColor (true);
							}
							if (popElement.levelEditorID == 130) {
								rnd_num = FieldAssistant.main.RandomMagicHatColor (true);
							}

							// Colors are offset by one so that the base ID itself stays the
							// uncolored marker: color 0 on base 10 gives 11.
							chips[x, y] = popElement.levelEditorID + (rnd_num + 1);
						}
					}
				}
			}
		}
    }

    public void FirstBlockGeneration()
    {
        for (int x = 0; x < width; x++) {
			for (int y = 0; y < height; y++) {
				if (!slots [x, y]) {				
					blocks [x, y] = 0;
				}
			}
		}
		for (int x = 0; x < width; x++) {
			for (int y = 0; y < height; y++) {
                if (blocks [x, y] != 0) {                    
					PopSessionAssistant.PopElements popElement = PopSessionAssistant.main.blocks.Find (delegate(PopSessionAssistant.PopElements elem) {
						return (blocks [x, y] >= elem.levelEditorID) && (blocks [x, y] < (elem.levelEditorID + elem.subTypes));
					});					
					// Same range lookup as for chips, but every colored block uses the general
					// color picker.
					if ((popElement != null) && (popElement.color) && (blocks [x, y] == popElement.levelEditorID)) {
						int rnd_num = FieldAssistant.main.RandomElementColor (1, true);

						blocks [x, y] = popElement.levelEditorID + (rnd_num + 1);
					}
				}
			}
		}
    }

    public void FirstPowerupGeneration()
    {
        for (int x = 0; x < width; x++) {
			for (int y = 0; y < height; y++) {
				if (!slots [x, y]) {				
					powerUps [x, y] = 0;
				}
			}
		}
		for (int x = 0; x < width; x++) {
			for (int y = 0; y < height; y++) {
                if (powerUps [x, y] != 0) {                    
					PopSessionAssistant.PopElements popElement = PopSessionAssistant.main.powerups.Find (delegate(PopSessionAssistant.PopElements elem) {
						return (powerUps [x, y] >= elem.levelEditorID) && (powerUps [x, y] < (elem.levelEditorID + elem.subTypes));
					});					
					// Same rule for power-ups: only an uncolored base ID is replaced with base ID
					// + color + 1.
					if ((popElement != null) && (popElement.color) && (powerUps [x, y] == popElement.levelEditorID)) {		
						int rnd_num = FieldAssistant.main.RandomElementColor (1, true);

						powerUps [x, y] = popElement.levelEditorID + (rnd_num + 1);
					}
				}
			}
		}
    }
}
