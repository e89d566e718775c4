/*
 * Holds an item id with a minimum and maximum level, serialized by Unity.
 */
using UnityEngine;

[System.Serializable]
public class MagicHatGenerateItem
{
    public int itemId;
    public int minLevel;
    public int maxLevel;
}
