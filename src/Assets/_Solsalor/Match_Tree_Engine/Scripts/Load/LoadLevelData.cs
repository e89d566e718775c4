/*
 * Holds two static dictionaries from int keys to LevelProfile, shared by all code for the whole
 * run.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets._Solsalor.Match_Tree_Engine.Scripts.Load
{
    public static class LoadLevelData
    {
        public static Dictionary<int, LevelProfile> allLevel = new Dictionary<int, LevelProfile>();
        public static Dictionary<int, LevelProfile> allTree = new Dictionary<int, LevelProfile>();
    }
}
