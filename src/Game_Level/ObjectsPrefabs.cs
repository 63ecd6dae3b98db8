/*
 * Serializable records that pair a prefab GameObject with the laser colour, mirror type or star
 * type it represents. ObjectsPrefabs holds one array of each of the three kinds.
 */
using System;
using Scrpts.UI;
using UnityEngine;

namespace Scrpts.Game_Level
{ 
    [Serializable]
    public class LaserPrefab
    {
        public GameObject Prefab;
        public Color LaserColor;
    }
    [Serializable]
    public class MirrorPrefab
    {
        public GameObject Prefab;
        public MirrorType MirrorType; 
    }
    [Serializable]
    public class StarPrefab
    {
        public GameObject Prefab;
        public Scrpts.UI.StarType Type; 
    }
    [Serializable]
    public class ObjectsPrefabs
    {
        public LaserPrefab[] LaserPrefabs;
        public MirrorPrefab[] MirrorPrefabs;
        public StarPrefab[] StarPrefab;
    }
}
