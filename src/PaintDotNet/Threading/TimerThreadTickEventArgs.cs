using System;

namespace PaintDotNet.Threading
{
    /// <summary>
    /// Contains data about a <see cref="ITimerThread.Tick"/> event.
    /// </summary>
    internal readonly struct TimerThreadTickEventArgs
    {
        /// <summary>
        /// Both fields are set once in the constructor. As a readonly struct, the args cannot
        /// change after the tick is raised, even when copied to several handlers.
        /// </summary>
        private readonly TimeSpan previousTime;
        private readonly TimeSpan currentTime;

        /// <summary>
        /// Initializes a new instance of the <see cref="TimerThreadTickEventArgs"/> struct.
        /// </summary>
        /// <param name="previousTime">The value of <see cref="PreviousTime"/>.</param>
        /// <param name="currentTime">The value of <see cref="CurrentTime"/>.</param>
        public TimerThreadTickEventArgs(TimeSpan previousTime, TimeSpan currentTime)
        {
            // No ordering between the two times is checked. Example: previous 1.000 s and current
            // 1.016 s give 16 ms between ticks.
            this.previousTime = previousTime;
            this.currentTime = currentTime;
        }

        /// <summary>
        /// Gets the 'previous time', in units of <see cref="TimeSpan"/>, according to the clock
        /// of the timer thread that raised this event.
        /// </summary>
        public TimeSpan PreviousTime => this.previousTime;

        /// <summary>
        /// Gets the 'current time', in units of <see cref="TimeSpan"/>, according to the clock
        /// of the timer thread that raised this event.
        /// </summary>
        public TimeSpan CurrentTime => this.currentTime;
    }
}
