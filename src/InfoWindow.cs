/*
 * Shows a unit's name, its three stats as text and sliders, and the sprites of its two weapons. An
 * InfoUnit with STR -1 marks the window as empty. OnDisable resets the window to that marker, and
 * OnEnable redraws only when real data is present.
 */
using UnityEngine;
using UnityEngine.UI;

public class InfoWindow : MonoBehaviour
{
    public GameObject ChooseWpBtn;

    public Text NAME;
    public Text STR;
    public Text AGI;
    public Text INT;
    public Slider STR_br;
    public Slider AGI_br;
    public Slider INT_br;
    public Image hnd1;
    public Image hnd2;

    public InfoUnit info = new InfoUnit { STR = -1 };

    public void setInfo(InfoUnit newInfo)
    {
        info = newInfo;
        // The shop reads this static later to give the bought weapon to this unit.
        Helper.unitCho0sen = info.UNIT;
        UpdateWindow();
    }

    public void ChooseWpForHndNumber(int hnd)
    {
        // Stored for the shop, which equips the weapon into this hand number.
        Helper.HndChoosen = hnd;
        ChooseWpBtn.SetActive(true);
    }

    public void UpdateWindow()
    {
        // Cleared first so that a unit without a weapon shows an empty slot rather than the
        // previous unit's sprite.
        hnd1.sprite = null;
        hnd2.sprite = null;

        NAME.text = info.NAME;
        STR.text = " STR(" + info.STR.ToString() + ") ";
        AGI.text = " AGI(" + info.AGI.ToString() + ") ";
        INT.text = " INT(" + info.INT.ToString() + ") ";

        STR_br.value = info.STR;
        AGI_br.value = info.AGI;
        INT_br.value = info.INT;

        WeaponData first = null;
        WeaponData second = null;

        // Negative IDs mean there is no weapon in that hand, so no lookup is made.
        if (info.wp1 >= 0)
        {
            first = DataWeaponDatas.Instance.GetItem(info.wp1);
        }
        if (info.wp2 >= 0)
        {
            second = DataWeaponDatas.Instance.GetItem(info.wp2);
        }

        if (first != null)
        {
            hnd1.sprite = first.sprite;
        }
        if (second != null)
        {
            hnd2.sprite = second.sprite;
        }
    }
    void OnEnable()
    {
        if (info.STR != -1)
        {
            UpdateWindow();
        }
    }

    void OnDisable()
    {
        setNullInfo();
    }

    public void setNullInfo()
    {
        info = new InfoUnit { STR = -1 };
    }
}
