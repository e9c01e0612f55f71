/*
 * Classifies crash-log text by case-insensitive ordinal substring checks, so that a crash can be
 * matched to a known pattern blamed on outside software or a graphics-device failure. Each
 * predicate combines markers such as an exception type name, a method name or a module path, and
 * returns true only when its whole combination is present. TryGetCrashLogHelpText runs most of
 * these predicates in a fixed order and turns the first match into a localized message. Nothing is
 * cached or shared between calls; every method reads only its argument and the resource strings.
 */
using PaintDotNet.Direct2D1;
using PaintDotNet.Resources;
using PaintDotNet.Updates;
using System;
using System.Globalization;
using System.Runtime.ExceptionServices;

namespace PaintDotNet.Diagnostics;

internal static class CrashLogAnalysis
{
    /// <summary>
    /// Needs NoHardwareDeviceException plus at least one of three creation names; the interpolated
    /// third name becomes "DeviceContext.FromBitmap", so a log with the exception but only
    /// "FromBitmap" alone returns false. TryGetCrashLogHelpText does not call this check.
    /// </summary>
    public static bool IsCausedByNVIDIAOptimusBug(string crashLogText)
    {
        // Simple cases are "CreateBitmapDeviceContext" or "CreateDCDeviceContext" have NoHardwareDeviceException, typically in threads related to Effects.
        // Other cases may not have those methods, but e.g. "DeviceContext.FromBitmap"

        if (crashLogText.Contains(nameof(NoHardwareDeviceException), StringComparison.OrdinalIgnoreCase))
        {
            if (crashLogText.Contains("CreateDCDeviceContext", StringComparison.OrdinalIgnoreCase)
                || crashLogText.Contains("CreateBitmapDeviceContext", StringComparison.OrdinalIgnoreCase)
                || crashLogText.Contains($"{nameof(DeviceContext)}.{nameof(DeviceContext.FromBitmap)}", StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// First match wins, so the order of the checks decides the message. For example, a log
    /// containing both "Nahimic" and a "\Avast" path with "\aswhook.dll" gets only the first
    /// product's name. Every branch fills the same shared format string with a single display-name
    /// argument, and null means no known pattern matched.
    /// </summary>
    public static string? TryGetCrashLogHelpText(string crashLogText)
    {
        if (IsCrashCausedByAvast(crashLogText))
        {
            string helpText = PdnResources.GetString("CrashLogDialog.Message.MayBeCausedBy.DisableOrRemove.Format");
            // The first two names are passed as literals, while the later four come from resource
            // lookups and may be localized.
            return string.Format(CultureInfo.CurrentCulture, helpText, "Avast");
        }

        if (IsCrashCausedByAVoluteOrNahimic(crashLogText))
        {
            string helpText = PdnResources.GetString("CrashLogDialog.Message.MayBeCausedBy.DisableOrRemove.Format");
            return string.Format(CultureInfo.CurrentCulture, helpText, "A-Volute / Nahimic");
        }

        if (IsCrashCausedByMirillisAction(crashLogText))
        {
            string helpText = PdnResources.GetString("CrashLogDialog.Message.MayBeCausedBy.DisableOrRemove.Format");
            string mirillisAction = PdnResources.GetString("CrashLogDialog.MayBeCausedBy.MirillisAction");
            return string.Format(CultureInfo.CurrentCulture, helpText, mirillisAction);
        }

        if (IsCrashCausedByEvgaPrecisionX(crashLogText))
        {
            string helpText = PdnResources.GetString("CrashLogDialog.Message.MayBeCausedBy.DisableOrRemove.Format");
            string evga = PdnResources.GetString("CrashLogDialog.MayBeCausedBy.EVGAPrecisionX");
            return string.Format(CultureInfo.CurrentCulture, helpText, evga);
        }
        
        if (IsCrashCausedByMacType(crashLogText))
        {
            string helpText = PdnResources.GetString("CrashLogDialog.Message.MayBeCausedBy.DisableOrRemove.Format");
            string name = PdnResources.GetString("CrashLogDialog.MayBeCausedBy.MacType");
            return string.Format(CultureInfo.CurrentCulture, helpText, name);
        }

        if (IsCrashCausedByDieboldWarsaw(crashLogText))
        {
            string helpText = PdnResources.GetString("CrashLogDialog.Message.MayBeCausedBy.DisableOrRemove.Format");
            string name = PdnResources.GetString("CrashLogDialog.MayBeCausedBy.DieboldWarsaw");
            return string.Format(CultureInfo.CurrentCulture, helpText, name);
        }

        return null;
    }

    /// <summary>
    /// Both substrings are required, and each starts with a backslash so it matches a path segment;
    /// a log that names the DLL without a preceding folder separator does not count.
    /// </summary>
    public static bool IsCrashCausedByAvast(string crashLogText)
    {
        if (crashLogText.Contains("\\Avast", StringComparison.OrdinalIgnoreCase)
            && crashLogText.Contains("\\aswhook.dll", StringComparison.OrdinalIgnoreCase))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Either name alone is enough and no exception type is checked, so any mention anywhere in the
    /// log returns true, whatever the crash was. This makes it the broadest check in the class.
    /// </summary>
    public static bool IsCrashCausedByAVoluteOrNahimic(string crashlogText)
    {
        if (crashlogText.Contains("A-Volute", StringComparison.OrdinalIgnoreCase)
            || crashlogText.Contains("Nahimic", StringComparison.OrdinalIgnoreCase))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Two stages: first a module path under one of two install folders, then all four markers of
    /// one stack trace, namely the exception's full type name, its message text, the UpdatesService
    /// instance getter and the ShowSettings menu method. The module path alone returns false.
    /// </summary>
    public static bool IsCrashCausedByDieboldWarsaw(string crashLogText)
    {
        if (crashLogText.Contains("\\Diebold\\Warsaw\\wslbscrwh", StringComparison.OrdinalIgnoreCase)
            || crashLogText.Contains("\\Topaz OFD\\Warsaw\\wslbscr", StringComparison.OrdinalIgnoreCase))
        { 
            // System.InvalidOperationException: Initialize must be called first.
            // PaintDotNet.Updates.UpdatesService.get_Instance()
            // PaintDotNet.Menus.PdnAuxMenu.ShowSettings()

            if (crashLogText.Contains(typeof(InvalidOperationException).FullName.NotNull(), StringComparison.OrdinalIgnoreCase)
                && crashLogText.Contains("Initialize must be called first", StringComparison.OrdinalIgnoreCase)
                && crashLogText.Contains(typeof(UpdatesService).FullName + ".get_Instance", StringComparison.OrdinalIgnoreCase)
                && crashLogText.Contains(typeof(PaintDotNet.Menus.PdnAuxMenu).FullName + ".ShowSettings", StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// All four substrings are required. "DeviceContext" also matches inside longer names such as
    /// "CreateDCDeviceContext", so it only narrows the match when combined with "EndDraw" and the
    /// module folder.
    /// </summary>
    public static bool IsCrashCausedByMacType(string crashLogText)
    {
        if (crashLogText.Contains(typeof(ArgumentException).FullName.NotNull(), StringComparison.OrdinalIgnoreCase)
            && crashLogText.Contains("DeviceContext", StringComparison.OrdinalIgnoreCase)
            && crashLogText.Contains("EndDraw", StringComparison.OrdinalIgnoreCase)
            && crashLogText.Contains("MacType\\MacType", StringComparison.OrdinalIgnoreCase))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Either exception name opens the second test. The trailing comma in each module path matches
    /// the "path,h0x…" layout of a module-list entry shown above, so a path that only appears
    /// elsewhere without the comma is ignored.
    /// </summary>
    public static bool IsCrashCausedByMirillisAction(string crashLogText)
    {
        // access violation during PaintDotNet.Direct2D1.DeviceContext.DrawGeometry in thread Canvas,
        // determined to be caused by Mirillis Action by seeing the following in "Evil Modules":
        // \Mirillis\Action!\action_x64.dll,h0x00007FFE3D830000,c0xCE0
        // AND the crash log exception is either:
        //   PaintDotNet.Direct2D1.RecreateDeviceContextException
        //     OR
        //   System.AccessViolationException
        if (crashLogText.Contains(typeof(AccessViolationException).FullName.NotNull(), StringComparison.OrdinalIgnoreCase)
            || crashLogText.Contains(typeof(RecreateDeviceContextException).FullName.NotNull(), StringComparison.OrdinalIgnoreCase))
        {
            if (crashLogText.Contains("\\Mirillis\\Action!\\action_x64.dll,", StringComparison.OrdinalIgnoreCase)
                || crashLogText.Contains("\\ActionRecorder\\action_x64.dll,", StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Three nested tests must all pass: one of two exception types, then both "DeviceContext" and
    /// "EndDraw", then either hook DLL name. A log with the DLL but an ArgumentException fails the
    /// first test here.
    /// </summary>
    public static bool IsCrashCausedByEvgaPrecisionX(string crashLogText)
    {
        // determined caused by EVGA Precision by seeing the DLLs 'PXSHW10_x64.dll' or 'PrecisionXServerHooks_x64.dll'
        // in the "Evil Modules" section of the crash log, at the same time as the exception type being:
        //  System.AccessViolationException or System.OutOfMemoryException

        if (crashLogText.Contains(typeof(AccessViolationException).FullName.NotNull(), StringComparison.OrdinalIgnoreCase)
            || crashLogText.Contains(typeof(OutOfMemoryException).FullName.NotNull(), StringComparison.OrdinalIgnoreCase))
        {
            if (crashLogText.Contains("DeviceContext", StringComparison.OrdinalIgnoreCase)
                && crashLogText.Contains("EndDraw", StringComparison.OrdinalIgnoreCase))
            {
                if (crashLogText.Contains("PXSHW10_x64.dll", StringComparison.OrdinalIgnoreCase)
                    || crashLogText.Contains("PrecisionXServerHooks_x64.dll", StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
        }

        return false;
    }
}
