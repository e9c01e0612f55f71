/*
 * Keeps the reason for the most recent Windows session switch, recorded from
 * SystemEvents.SessionSwitch and readable from any thread. The subscription is made in the static
 * constructor, so Initialize must be called before switches can be seen. Until the first event
 * arrives, the reason is null.
 */
using System.Runtime.CompilerServices;
using System.Threading;
using Microsoft.Win32;

namespace PaintDotNet.Runtime;

internal static class SessionSwitchHelpers
{
    private static readonly Lock sync = new();
    private static SessionSwitchReason? lastSessionSwitchReason = null;

    static SessionSwitchHelpers()
    {
        SystemEvents.SessionSwitch += OnSystemEventsSessionSwitch;
    }

    public static void Initialize()
    {
        // When called, causes the static constructor to run, which sets up our SystemEvents callback.
    }

    private static void OnSystemEventsSessionSwitch(object sender, SessionSwitchEventArgs e)
    {
        // This lock pairs with the one in the getter, since the handler and readers may run on
        // different threads.
        using (sync.EnterScope())
        {
            lastSessionSwitchReason = e.Reason;
        }
    }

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
