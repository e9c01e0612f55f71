/*
 * Records the reason for the most recent Windows session switch, such as a lock or unlock, as
 * reported by SystemEvents. A lock guards the value so any thread can read it.
 */
using System.Runtime.CompilerServices;
using System.Threading;
using Microsoft.Win32;

namespace PaintDotNet.SystemLayer
{
    internal static class SessionSwitchHelpers
    {
        private static readonly Lock sync = new Lock();
        private static SessionSwitchReason? lastSessionSwitchReason = null;

        static SessionSwitchHelpers()
        {
            // Switches are only captured after this subscription runs, so Initialize should be
            // called early.
            SystemEvents.SessionSwitch += OnSystemEventsSessionSwitch;
        }

        public static void Initialize()
        {
            // Force the static ctor to run
        }

        private static void OnSystemEventsSessionSwitch(object? sender, SessionSwitchEventArgs e)
        {
            using (sync.EnterScope())
            {
                lastSessionSwitchReason = e.Reason;
            }
        }

        /// <summary>
        /// Returns null until the first SessionSwitch event has arrived.
        /// </summary>
        public static SessionSwitchReason? LastSessionSwitchReason
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                using (sync.EnterScope())
                {
                    return lastSessionSwitchReason;
                }
            }
        }
    }
}
