/*
 * Shop panel whose Init binds each coin-purchase button to OnClick_BuyCoins with that button's
 * array index.
 */
using UnityEngine;
using UnityEngine.UI;

public class Panel_Shop : Panel
{
    public Button[] btns_buyCoins;

    public override void Init()
    {
        gameObject.SetActive(false);
        for (int i = 0; i < btns_buyCoins.Length; i++)
        {
            AddListener(btns_buyCoins[i], i);
        }
    }
    
    public override void SetDefault()
    {

    }

    public override void Open()
    {
        base.Open();
    }

    void On_update_coins()
    {

    }

    /// <summary>
    /// Passing i as a parameter gives each lambda its own copy, so button i reports i.
    /// </summary>
    void AddListener(Button b, int value)
    {
        b.onClick.AddListener(() => { OnClick_BuyCoins(value); });
    }

    void OnClick_BuyCoins(int value)
    {

    }
}
