/*
 * Adds a guard that throws InvalidOperationException when the calling thread has no access to the
 * given DispatcherQueue.
 */
using System;
using Windows.System;

namespace PaintDotNet.Threading
{
    internal static class DispatcherQueueExtensions
    {
        public static void VerifyThreadAccess(this DispatcherQueue dispatcherQueue)
        {
            if (!dispatcherQueue.HasThreadAccess)
            {
                throw new InvalidOperationException();
            }
        }
    }
}
