using System;
using System.Collections.Generic;

namespace SYSAZA.Utility
{
    /// <summary>
    /// Timers on the wall clock, so they run on while the game is closed.
    /// </summary>
    [Serializable]
    public class CoreWorldTime
    {
        public List<DataTime> listDataTime = new List<DataTime>();

        public void RefreshTimer(int id, int seconds)
        {
            listDataTime[id].end = DateTime.UtcNow.AddSeconds(seconds).Ticks;
            listDataTime[id].result = TimeSpan.FromSeconds(seconds);
        }

        /// <summary>
        /// result is the time left; at the end it is zero and the timer stops.
        /// </summary>
        public void CoreUpdate()
        {
            foreach (DataTime dataTime in listDataTime)
            {
                TimeSpan left = TimeSpan.FromTicks(dataTime.end - DateTime.UtcNow.Ticks);
                if (dataTime.start && left > TimeSpan.Zero)
                {
                    dataTime.result = left;
                }
                else
                {
                    dataTime.result = TimeSpan.Zero;
                    dataTime.start = false;
                }
            }
        }
    }

    [Serializable]
    public class DataTime
    {
        public bool start;
        public long end;
        [NonSerialized]
        public TimeSpan result;
    }
}
