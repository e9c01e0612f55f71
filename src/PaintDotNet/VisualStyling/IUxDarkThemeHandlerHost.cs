/*
 * Minimal window view: whether a native handle exists yet, and that handle.
 */
using System;

namespace PaintDotNet.VisualStyling
{
    internal interface IUxDarkThemeHandlerHost
    {
        bool IsHandleCreated { get; }
        nint Handle { get; }
    }
}
