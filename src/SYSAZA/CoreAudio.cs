/*
 * Keeps a list that pairs each sound type with a clip and plays the first match as a one-shot
 * through the shared AudioSource. Nothing plays when the profile's sound is off. A type with no
 * entry in the list plays nothing either.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SYSAZA.Audio
{
    public class CoreAudio : MonoBehaviour
    {
        [Serializable]
        public class DataSound
        {
            public enum TType
            {
                Destroy,
                EndGame,
                Switch,
                Point,
                Hit,
                Fail,
                Boss,
                Buy,
                SwitchWindow
            }

            public TType type;
            public AudioClip clip;
        }

        public AudioSource audioSource;
        public List<DataSound> listSound = new List<DataSound>();

        /// <summary>
        /// Plays the clip of that type; nothing while the sound is off.
        /// </summary>
        public void PlayOneShot(DataSound.TType type)
        {
            // The profile's sound flag is checked before any lookup.
            if (!Globals.Instance.coreProfile.sound)
                return;
            foreach (DataSound sound in listSound)
            {
                // The search stops at the first entry of that type, so later duplicates are
                // ignored.
                if (sound.type == type)
                {
                    audioSource.PlayOneShot(sound.clip);
                    return;
                }
            }
        }
    }
}
