/*
 * One stage marker in the gameplay stage strip. GamePlay sets saveIDlevel to its index and calls
 * Selected or Disable, which swap the Image sprite and tint.
 */
using UnityEngine;
using UnityEngine.UI;

public class DataLevelUIGamaplay : MonoBehaviour
{
    public int saveIDlevel;
    public Sprite selected;
    public Sprite notSelected;
    public Color selectedColor;
    public Color notSelectedColor;

    public void Selected()
    {
        GetComponent<Image>().sprite = selected;
        GetComponent<Image>().color = selectedColor;
    }

    public void Disable()
    {
        GetComponent<Image>().sprite = notSelected;
        GetComponent<Image>().color = notSelectedColor;
    }
}
