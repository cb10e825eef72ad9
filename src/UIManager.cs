/*
 * Scene singleton for the HUD that writes the coin and food counts, shows the panel for a single
 * selected unit and opens the info window for that unit. UnitCommnder supplies the unit through
 * OtherFuncOpen. openInfoWindow then copies that unit's stats and weapon IDs into an InfoUnit.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{
    public Text CopperCoinsText;
    public Text FoodText;
    public GameObject InfoWindow;
    public GameObject OtherCtive;

    public InfoWindow infoWindow;

    private unit _unit;

    private static UIManager _instance;

    public void UpdateTextCoinsndFood(int coins, int food)
    {
        CopperCoinsText.text = coins.ToString();
        FoodText.text = food.ToString();
    }

    public void OtherFuncOpen(bool active, unit unit)
    {
        _unit = unit;
        OtherCtive.SetActive(active);
    }

    public void openInfoWindow()
    {
        if (_unit == null) return;
        // Activated before setInfo, so the window's OnEnable sees the empty marker and skips
        // drawing, and setInfo then draws the fresh data.
        InfoWindow.SetActive(true);

        infoWindow.setInfo(new InfoUnit()
        {
            AGI = _unit.Agi,
            STR = _unit.Str,
            INT = _unit.Int,
            NAME = _unit.Name,
            effectors = _unit.Effects,
            wp1 = _unit.WpIDFirst,
            wp2 = _unit.WpIDSecond,
            UNIT = _unit
        });
    }

    public static UIManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindFirstObjectByType<UIManager>();
            }
            return _instance;
        }
    }

    void Awake()
    {
        if (_instance != null && _instance != this)
        {
            Destroy(gameObject);
            return;
        }

        _instance = this;
    }
}
