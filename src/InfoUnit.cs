/*
 * Serializable holder of three ints, a name, an int list, two more ints and a unit.
 */
using System.Collections.Generic;

[System.Serializable]
public class InfoUnit
{
    public int STR;
    public int AGI;
    public int INT;
    public string NAME;
    public List<int> effectors;
    public int wp1;
    public int wp2;
    public unit UNIT;
}
