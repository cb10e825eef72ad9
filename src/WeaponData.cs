/*
 * Asset type with an ID, name, description and sprite, creatable from the editor's Create menu.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "file", menuName = "SO/WeaponData")]
public class WeaponData : ScriptableObject
{
    public int ID;
    public string Name;
    public string Description;
    public Sprite sprite;
}
