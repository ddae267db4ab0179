/*
 * Prompt window that hides itself and resets GameManager.sessionGame to 0, either on close or
 * after opening a store page and clearing the profile's estimate flag.
 */
using UnityEngine;
using SYSAZA;

public class Promo : SYSAZA.UI.WindowControl
{
   public void CloseWindow()
    {
        ShowState(false);

        GameManager.Instance.sessionGame = 0;
    }

    public void CellApp()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.app");
        Globals.Instance.coreProfile.estimate = false;

        GameManager.Instance.sessionGame = 0;
        CloseWindow();
    }
}
