/*
 * Holds the player's copper coins, food and a sale price as a scene singleton. The coin and food
 * setters push both values to UIManager on every change, and Awake pushes them once at startup.
 * Other scripts reach it through Instance, which finds the first Economy in the scene if Awake has
 * not run yet.
 */
using UnityEngine;

public class Economy : MonoBehaviour
{
    private static Economy _instance;

    /// <summary>
    /// Writing these public fields directly skips the UI refresh that the properties do.
    /// </summary>
    public int _copperCoins = 15;
    public int _food = 5;
    public int _cost = 5;

    public int CopperCoins
    {
        get => _copperCoins;
        set
        {
            _copperCoins = value;
            UIUpdt();
        }
    }
    public int Food
    {
        get => _food;
        set
        {
            _food = value;
            UIUpdt();
        }
    }
    public int Cost { 
        get => _cost; 
        set => _cost = value;
    }

    public void useMoney(int amount)
    {
        CopperCoins -= amount;
    }

    public bool SellPsheno(int mount)
    {
        // Integer math truncates, so 3 units at Cost 5 give 3*5/10 = 1 coin.
        CopperCoins += mount*Cost/10;
        return true;
    }

    private void UIUpdt()
    {
        UIManager.Instance.UpdateTextCoinsndFood(_copperCoins, _food);
    }

    public static Economy Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindFirstObjectByType<Economy>();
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

        UIUpdt();
    }
    
    public void DoSomething()
    {
        Debug.Log("Синглтон работает!");
    }
}
