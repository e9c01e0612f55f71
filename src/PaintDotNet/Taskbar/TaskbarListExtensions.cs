/*
 * Wraps the ITaskbarList overlay-icon, progress-state and progress-value calls so that a failure
 * comes back as false instead of an exception. Each operation has three overloads that funnel into
 * one raw-handle method holding the try/catch. The window overload reads the handle and keeps the
 * window alive across the call, and the parameterless one targets the process's main window. No
 * state is shared between calls.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PaintDotNet.Taskbar;

internal static class TaskbarListExtensions
{
    /// <summary>
    /// Critical non-OOM exceptions propagate; any other failure returns false.
    /// </summary>
    public static bool TrySetOverlayIcon(this ITaskbarList taskbarList, nint hwnd, nint hIcon, string description)
    {
        try
        {
            taskbarList.SetOverlayIcon(hwnd, hIcon, description);
            return true;
        }
        catch (Exception ex) when (ExceptionUtil.IsCriticalNonOomException(ex))
        {
            throw;
        }
        catch
        {
            // Every exception the filter above does not rethrow, whatever its type, ends here as
            // false, so callers cannot tell which failure occurred.
            return false;
        }
    }

    public static bool TrySetOverlayIcon(this ITaskbarList taskbarList, IWin32Window window, Icon icon, string description)
    {
        // A null icon passes handle 0.
        var success = taskbarList.TrySetOverlayIcon(window.Handle, icon?.Handle ?? 0, description);
        // KeepAlive holds the window and icon until the call returns, so neither can be finalized
        // while its handle is in use.
        GC.KeepAlive(window);
        GC.KeepAlive(icon);
        return success;
    }

    public static bool TrySetOverlayIcon(this ITaskbarList taskbarList, Icon icon, string description)
    {
        // If the process has no main window, GetMainWindowHwnd gives 0 and that 0 is still passed
        // on, so the result then depends on how SetOverlayIcon treats it.
        var success = taskbarList.TrySetOverlayIcon(GetMainWindowHwnd(), icon?.Handle ?? 0, description);
        // Only the icon needs keeping alive here, because the window handle comes from a Process
        // object rather than a managed window.
        GC.KeepAlive(icon);
        return success;
    }

    public static bool TrySetProgressState(this ITaskbarList taskbarList, nint hwnd, TaskbarProgressState state)
    {
        try
        {
            taskbarList.SetProgressState(hwnd, state);
            return true;
        }
        catch (Exception ex) when (ExceptionUtil.IsCriticalNonOomException(ex))
        {
            throw;
        }
        catch
        {
            return false;
        }
    }

    public static bool TrySetProgressState(
        this ITaskbarList taskbarList,
        IWin32Window window,
        TaskbarProgressState state)
    {
        // The handle is read once, before the call, and the window is then kept alive until the
        // call has returned.
        var success = taskbarList.TrySetProgressState(window.Handle, state);
        GC.KeepAlive(window);
        return success;
    }

    public static bool TrySetProgressState(this ITaskbarList taskbarList, TaskbarProgressState state)
    {
        return taskbarList.TrySetProgressState(GetMainWindowHwnd(), state);
    }

    public static bool TrySetProgressValue(this ITaskbarList taskbarList, nint hwnd, long completed, long total)
    {
        try
        {
            // The values are passed through unchanged; no range check or clamping is done here, so
            // completed greater than total reaches the taskbar as is.
            taskbarList.SetProgressValue(hwnd, completed, total);
            return true;
        }
        catch (Exception ex) when (ExceptionUtil.IsCriticalNonOomException(ex))
        {
            throw;
        }
        catch
        {
            return false;
        }
    }

    public static bool TrySetProgressValue(this ITaskbarList taskbarList, IWin32Window window, long completed, long total)
    {
        var success = taskbarList.TrySetProgressValue(window.Handle, completed, total);
        GC.KeepAlive(window);
        return success;
    }

    public static bool TrySetProgressValue(this ITaskbarList taskbarList, long completed, long total)
    {
        return taskbarList.TrySetProgressValue(GetMainWindowHwnd(), completed, total);
    }

    /// <summary>
    /// Returns 0 if the process has no main window; the Process object is disposed right after
    /// reading the handle.
    /// </summary>
    private static nint GetMainWindowHwnd()
    {
        // A new Process object is fetched on every call, so the main-window overloads never reuse
        // an earlier handle.
        using var process = System.Diagnostics.Process.GetCurrentProcess();
        return process.MainWindowHandle;
    }
}
