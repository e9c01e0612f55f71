/*
 * Hands out display information for a GDI monitor from a per-thread cache of soft references, so
 * each thread reuses one live object per monitor. GetForMonitor calls CreateForMonitor on a miss
 * or when the cached target is gone, drops dead entries, refreshes the object and returns a new
 * reference to it. CreateForMonitor prefers the Windows 11 22H2 implementation and falls back to
 * the Windows 10 one.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Gdi;
using PaintDotNet.Runtime;
using PaintDotNet.Threading;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using WGD = Windows.Graphics.Display;

namespace PaintDotNet.Display
{
    internal static class DisplayInformation
    {
        private static readonly PdnThreadLocal<Dictionary<GdiMonitor, SoftReference<IDisplayInformation>>> perThreadMonitorToInfoCache =
            new("DisplayInformation.perThreadMonitorToInfoCache");

        public static IDisplayInformation GetForMonitor(GdiMonitor monitor)
        {
            var mtic = perThreadMonitorToInfoCache.Value;

            if (mtic is null)
            {
                // Each thread gets its own dictionary on first use, so no locking is needed.
                mtic = [];
                perThreadMonitorToInfoCache.Value = mtic;
            }

            if (!mtic.TryGetValue(monitor, out SoftReference<IDisplayInformation>? sr)
                || !sr.TryGetTarget(out IDisplayInformation? info))
            {
                info = CreateForMonitor(monitor);

                mtic[monitor] = new SoftReference<IDisplayInformation>(info);
            }

            // Remove the dictionary entries for the soft references that did not get a target.
            foreach (var kvp in mtic)
            {
                if (kvp.Value.TryGetTarget() is null)
                {
                    mtic.Remove(kvp.Key);
                }
            }

            // Update the info.
            info.Refresh();

            // The object is refreshed on every call, cached or not, and the caller gets its own
            // reference while the cache keeps only a soft one.
            return info.CreateRef();
        }

        private static bool reportedWin11DisplayInfoError = false;

        private static IDisplayInformation CreateForMonitor(GdiMonitor monitor)
        {
            IDisplayInformation? info = null;
            if (OSInfo.IsWin11v22H2OrLater)
            {
                try
                {
                    info = new DisplayInformationWin11v22H2(monitor);
                }
                catch (Exception ex)
                {
                    // The exchange makes the message print once per process, even if several
                    // threads fail at the same time.
                    if (!Interlocked.Exchange(ref reportedWin11DisplayInfoError, true))
                    {
                        Console.WriteLine($"Could not create {typeof(WGD.DisplayInformation).FullName}: {ex.GetType().Name}: '{ex.Message}' (0x{ex.HResult:X8})");
                    }

                    // Critical exceptions propagate, and any other exception falls back to the
                    // Windows 10 implementation.
                    if (ExceptionUtil.IsCriticalException(ex))
                    {
                        throw;
                    }
                }
            }

            info ??= new DisplayInformationWin10(monitor);
            return info;
        }
    }
}
