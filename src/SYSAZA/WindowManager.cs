using System.Collections.Generic;
using UnityEngine;

namespace SYSAZA.UI
{
    /// <summary>
    /// Holds the live windows and makes the others from their prefabs on call.
    /// </summary>
    public class WindowManager : CoreUI
    {
        [Header("Windows")]
        public List<WindowControl> ListWindow = new List<WindowControl>();
        public List<WindowControl> listPrefabWindow = new List<WindowControl>();

        /// <summary>
        /// Initializes the scene's windows and shows the first, the main menu.
        /// </summary>
        public void Initialization()
        {
            foreach (WindowControl window in ListWindow)
                window.Initialization(this);
            for (int i = 0; i < ListWindow.Count; i++)
                ListWindow[i].ShowState(i == 0);
        }

        /// <summary>
        /// A window with a prefab is made afresh in place of the old one, so its Start reads current data.
        /// </summary>
        public WindowControl CellWindow(WindowControl.TTypeWindow type, bool hideOthers = false)
        {
            if (hideOthers)
            {
                foreach (WindowControl window in ListWindow)
                {
                    if (window && window.type != type)
                        window.ShowState(false);
                }
            }
            WindowControl current = GetWindow(type);
            foreach (WindowControl prefab in listPrefabWindow)
            {
                if (prefab.type != type)
                    continue;
                if (current)
                {
                    ListWindow.Remove(current);
                    Destroy(current.gameObject);
                }
                current = Instantiate(prefab.gameObject, transform).GetComponent<WindowControl>();
                current.Initialization(this);
                ListWindow.Add(current);
            }
            current.ShowState(true);
            return current;
        }

        public WindowControl GetWindow(WindowControl.TTypeWindow type)
        {
            foreach (WindowControl window in ListWindow)
            {
                if (window && window.type == type)
                    return window;
            }
            return null;
        }

        /// <summary>
        /// Drops the windows destroyed since the last frame.
        /// </summary>
        public virtual void CoreUpdate()
        {
            for (int i = ListWindow.Count - 1; i >= 0; i--)
            {
                if (!ListWindow[i])
                    ListWindow.RemoveAt(i);
            }
        }

        private void Update()
        {
            CoreUpdate();
        }
    }
}
