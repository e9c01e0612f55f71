/*
 * Declares taskbar operations keyed by a window handle: setting an overlay icon, the progress
 * state and the progress value.
 */
using System;
using System.Windows.Forms;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Taskbar;

internal interface ITaskbarList
    : IObjectRef
{
    void SetOverlayIcon(nint hwnd, nint hIcon, string description);
    void SetProgressState(nint hwnd, TaskbarProgressState state);
    void SetProgressValue(nint hwnd, long completed, long total);
}
