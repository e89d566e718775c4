/*
 * Exposes the most recently awakened instance through static main, carrying levelsVersion.
 */
using UnityEngine;

public class PopLevels: MonoBehaviour
{
    public string levelsVersion;
    public static PopLevels main;

    void Awake()
    {
        main = this;    
    }

}
