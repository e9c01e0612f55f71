/*
 * Raw pointer arguments for an activation request: the activating window, its hit-test code, and a
 * settable Activate/NoActivate result.
 */
using System;

namespace PaintDotNet.Input
{
    internal interface IRawPointerActivateEventArgs
        : IRawPointerEventArgs
    {
        IntPtr ActivatingHwnd { get; }
        HitTestResult HitTestResult { get; }
        PointerActivateResult Result { get; set; }
    }
}
