using SYSAZA.Audio;
using SYSAZA.UI;
using UnityEngine;

namespace SYSAZA
{
    /// <summary>
    /// Links to the services every window uses: the dialog window manager, the sounds and the ads.
    /// </summary>
    public class Core : MonoBehaviourSingleton<Core>
    {
        [Header("Link")]
        public WindowManager DialogApp;
        public CoreAudio CoreAudio;
        public CoreAdMob CoreAdMob;
    }
}
