/*
 * Confirmation window for a shop purchase: it shows the selected knife's price, enables buying
 * only while money covers it, and on confirmation calls Shop.Buy and then hides itself.
 */
using UnityEngine;
using UnityEngine.UI;
using SYSAZA;
using SYSAZA.UI;

public class BuyUI : WindowControl
{   
    public Button buy;
    private int cost;
    public GameObject txtPrice;
    void Start()
    {
        buy.interactable = false;
       // The price is read once at Start, using the knife index that the Shop window holds in
       // idBuy.
       cost = Database.Instance.listKnife[CoreMainMenu.Instance.GetWindow(TTypeWindow.Shop).GetComponent<Shop>().idBuy].cost; 
        SetString(txtPrice, cost.ToString());
    }
    public void Update()
    {
        if (Globals.Instance.coreProfile.money >= cost)
        {
            buy.interactable = true;
        }
        else
        {
            buy.interactable = false;
        }
    }

    public void Okey()
    {
        CoreMainMenu.Instance.GetWindow(TTypeWindow.Shop).GetComponent<Shop>().Buy();
        ShowState(false);
    }
    public void Dont()
    {
        ShowState(false);
    }
}
