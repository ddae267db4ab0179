using UnityEngine;

namespace SYSAZA.UI
{
    /// <summary>
    /// A window: shown while its object is active and its Animator's "Enable" is set. Close keeps the
    /// object active, so a coroutine the window started runs on.
    /// </summary>
    public class WindowControl : CoreUI
    {
        public enum TTypeWindow
        {
            MainMenu,
            Shop,
            Bank,
            BuyUI,
            Gameplay,
            NextLevel,
            EndGame,
            Respawn,
            Promo,
            Ads
        }

        [Header("Window")]
        public TTypeWindow type;
        protected WindowManager windowManager;

        public virtual void Initialization(WindowManager _windowManager)
        {
            windowManager = _windowManager;
        }

        public void ShowState(bool state)
        {
            if (state)
                Open();
            else
                Close();
        }

        public virtual void Open()
        {
            gameObject.SetActive(true);
            GetComponent<Animator>().SetBool("Enable", true);
        }

        public virtual void Close()
        {
            GetComponent<Animator>().SetBool("Enable", false);
        }

        public virtual void CoreUpdate()
        {
        }

        private void Update()
        {
            CoreUpdate();
        }
    }
}
