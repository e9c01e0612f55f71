/*
 * Declares taskbar button calls, each addressed by a window handle: an overlay icon with a
 * description, a progress state, and a completed-of-total progress value.
 */
using System;
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Taskbar
{
    [NativeInterface<ITaskbarList4>]
    internal interface ITaskbarList : IObjectRef, IDisposable, IIsDisposed
    {
        void SetOverlayIcon(nint hwnd, nint hIcon, string description);

        void SetProgressState(nint hwnd, TaskbarProgressState state);

        void SetProgressValue(nint hwnd, long completed, long total);
    }
}
