/*
 * Serializable integer x/y pair; the empty constructor leaves both at zero.
 */
using System;
using UnityEngine;

[Serializable]
public class SlotPos
{
    public int x;
    public int y;

    public SlotPos() { }
    public SlotPos(int x, int y)
    {
        this.x = x;
        this.y = y;
    }
}
