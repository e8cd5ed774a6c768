/*
 * Serializable asset holding a unit's prefab path and starting HP.
 */
using UnityEngine;

[System.Serializable]
public class SpriteData : ScriptableObject
{
    public string ObjPath;

    public int HP;
}
