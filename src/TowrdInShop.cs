/*
 * One shop slot for a weapon. Awake fills its picture and text from the weapon data. The first
 * press of its button buys the weapon, and later presses equip it into the hand and unit that the
 * info window stored in Helper.
 */
using UnityEngine;
using UnityEngine.UI;

public class TowrdInShop : MonoBehaviour
{
    public int ID_WP = -1;
    public int COST;
    private bool isBuyed;

    public Image viewWp;
    public Text descp;
    public Text onBtn;
    public GameObject Window;

    public void Init()
    {
        if (ID_WP <= -1)
            return;

        WeaponData weapon = DataWeaponDatas.Instance.GetItem(ID_WP);
        viewWp.sprite = weapon.sprite;
        descp.text = string.Format("{0}\n{1}\n\nЦена: {2}", weapon.Name, weapon.Description, COST);
    }


    public void BuyOrChoose()
    {
        if (!isBuyed)
        {
            // When coins fall short, nothing is spent and the button keeps offering to buy.
            if (COST <= Economy.Instance.CopperCoins)
            {
                isBuyed = true;
                Economy.Instance.useMoney(COST);
                onBtn.text = "Выбрать";                
            }
            else
            {
                onBtn.text = "Купить";
            }
        }
        else
        {
            onBtn.text = "Выбрано";
            Helper.unitCho0sen.ChooseWp(Helper.HndChoosen, ID_WP);
            Window.SetActive(false);
        }

    }

    void Awake()
    {
        Init();
    }
}
