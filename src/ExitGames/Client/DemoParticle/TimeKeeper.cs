/*
 * Interval timer in milliseconds that starts counting when the object is built. ShouldExecute is
 * true while enabled if the flag was set or more than Interval ms have passed since the last
 * Reset, and Reset clears the flag and restarts the count.
 */
using System;

namespace ExitGames.Client.DemoParticle
{
    public class TimeKeeper
    {
        private bool shouldExecute;

        private int lastExecutionTime = Environment.TickCount;

        public TimeKeeper(int interval)
        {
            this.IsEnabled = true;
            this.Interval = interval;
        }

        public int Interval { get; set; }

        public bool IsEnabled { get; set; }

        public bool ShouldExecute
        {
            get
            {
                
                // With Interval 100 and 150 ms elapsed this gives true even with the flag unset.
                return this.IsEnabled && (this.shouldExecute || Environment.TickCount - this.lastExecutionTime > this.Interval);
            }

            set
            {
                this.shouldExecute = value;
            }
        }

        public void Reset()
        {
            this.shouldExecute = false;
            this.lastExecutionTime = Environment.TickCount;
        }
    }
}
