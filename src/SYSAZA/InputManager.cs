/*
 * Calls startHold once on each frame the left mouse button goes down, when a listener is set.
 */
using System;
using UnityEngine;

namespace SYSAZA.InputSystem
{
    public class InputManager : MonoBehaviourSingleton<InputManager>
    {
        public Action startHold;

        private void Update()
        {
            if (Input.GetMouseButtonDown(0) && startHold != null)
                startHold();
        }
    }
}
