using System;

namespace SYSAZA
{
    [Serializable]
    public class CoreProfile
    {
        public int money;
        public int hit;
        public int stage;
        public int currentKnife;
        public bool sound = true;
        public bool adblock;
        public bool estimate = true;
        // Not saved: the running double bonus timer sets it again.
        [NonSerialized]
        public bool premium;
    }
}
