/*
 * Defines an asset type, created from the SO/Effector menu, that pairs an ID, icon, title and one
 * of three stat kinds with a serialized array of per-level description and value entries.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "file", menuName = "SO/Effector")]
public class Effector : ScriptableObject
{
    public int ID;
    public Sprite Icon;
    public string Title;
    public UpperStt upst;
    [SerializeField] private LevelHelper[] levelSt;
}

public enum UpperStt { STR, AGI, INT }

[System.Serializable]
public class LevelHelper
{
    public string Description;
    public float Value;
}
