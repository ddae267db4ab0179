using UnityEngine;

namespace SYSAZA
{
    /// <summary>
    /// Instance is the live object of this type in the scene, found on first use and again once it is gone.
    /// </summary>
    public class MonoBehaviourSingleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T instance;

        public static T Instance
        {
            get
            {
                if (!instance)
                    instance = FindObjectOfType<T>();
                return instance;
            }
        }
    }
}
