/*
 * Helpers that pair Monitor with a caller-owned lockTaken flag, in the same style as
 * Monitor.Enter(object, ref bool).
 */
using System;
using System.Threading;

namespace PaintDotNet.Threading
{
    internal static class MonitorUtil
    {
        public static void Exit(
            object monitor,
            ref bool lockTaken)
        {
            if (!lockTaken)
            {
                // Refusing a false flag stops a release of a lock this caller never recorded
                // taking.
                throw new ArgumentException("must be true", "lockTaken");
            }

            try
            {
                Monitor.Exit(monitor);
            }
            finally
            {
                // The finally clears the flag even if Monitor.Exit throws, so a later EnsureExited
                // will not try to release again.
                lockTaken = false;
            }
        }

        public static void EnsureEntered(
            object monitor,
            ref bool lockTaken)
        {
            if (!lockTaken)
            {
                // This Monitor.Enter overload sets the flag to true only once the lock is actually
                // acquired.
                Monitor.Enter(monitor, ref lockTaken);
            }
        }

        public static void EnsureExited(
            object monitor,
            ref bool lockTaken)
        {
            if (lockTaken)
            {
                MonitorUtil.Exit(monitor, ref lockTaken);
            }
        }
    }
}
