/*
 * Writes text into the TextMeshProUGUI of a given object; SetTimeString formats seconds as whole
 * minutes and seconds padded to two digits.
 */
using TMPro;
using UnityEngine;

namespace SYSAZA.UI
{
    public class CoreUI : MonoBehaviour
    {
        public void SetString(GameObject target, string value)
        {
            target.GetComponent<TextMeshProUGUI>().text = value;
        }

        /// <summary>
        /// Seconds as m:ss, e.g. 75 gives 1:15.
        /// </summary>
        public void SetTimeString(GameObject target, int seconds)
        {
            // Integer division and remainder: 5 seconds gives 0:05, and 600 gives 10:00.
            SetString(target, seconds / 60 + ":" + (seconds % 60).ToString("00"));
        }
    }
}
