/*
 * One shop cell for a knife skin: it shows the icon, price and owned state, and routes a tap to
 * selecting the skin, opening the purchase window, or opening the bank when money is short.
 */
using UnityEngine;
using SYSAZA;
using SYSAZA.UI;
using UnityEngine.UI;

public class DataKnifeUI : CoreUI
{
    public Image iconKnife;
    public GameObject txtCost;
    public GameObject parentCost;
    public Color colorBuy;
    public Color colorDontBuy;
    public Image slectedIcon;
    public int id;
    public bool buyState;
    public Shop shop;

    private int cost;

    /// <summary>
    /// Owned knives hide the price block and use colorBuy; unowned ones show the cost and use
    /// colorDontBuy.
    /// </summary>
    public void Initialization(bool stateBuy, int _cost,int _id, Shop currentShop, Sprite sprite, bool stelected)
    {
        slectedIcon.enabled = stelected;
        shop = currentShop;
        id = _id;
        buyState = stateBuy;
        cost = _cost;
        SetString(txtCost, _cost.ToString());
        iconKnife.sprite = sprite;
        parentCost.SetActive(!buyState);
        if (stateBuy)
            iconKnife.color = colorBuy;
        else
            iconKnife.color = colorDontBuy;
    }
    public void Buy()
    {
        if (buyState)
        {
            Selected();
            return;
        }

        if (Globals.Instance.coreProfile.money >= cost)
        {
            // shop.idBuy records which knife the BuyUI window is opened for.
            shop.idBuy = id;
            Core.Instance.DialogApp.CellWindow(WindowControl.TTypeWindow.BuyUI);
        }
        else
            GameManager.Instance.coreMainMenu.CellBank();
    }
    public void Selected()
    {
        KnifeControl.Instance.SetSkin(Database.Instance.listKnife[id].prefab);
        shop.currentIdKnife = id;
        Globals.Instance.coreProfile.currentKnife = id;

        // The shop list is rebuilt only after currentIdKnife is updated, and the profile is saved
        // last.
        shop.InitList();

        Globals.Instance.Save();
    }
}
