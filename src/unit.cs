/*
 * Component with a unit's name, three stats, an int list and two weapon IDs starting at -1;
 * ChooseWp sets hand 1 or 2 and ignores other numbers.
 */
using System.Collections.Generic;
using UnityEngine;

public class unit : MonoBehaviour
{
    public string Name;
    public int Str;
    public int Agi;
    public int Int;
    public List<int> Effects = new List<int>();
    public int WpIDFirst = -1;
    public int WpIDSecond = -1;

    public void ChooseWp(int hnd, int weaponID)
    {
        if (hnd == 1)
            WpIDFirst = weaponID;
        else if (hnd == 2)
            WpIDSecond = weaponID;
    }
}
