/*
 * Turns Windows thread power throttling on or off for the current thread while a scope is alive,
 * and restores the earlier state when the scope ends. Each thread keeps its own stack of requested
 * states, starting with false, so nested scopes compose: Push and Pop call the OS only when the
 * top of the stack changes value. Constructing a scope starts a trace event and pushes; Dispose
 * pops once and ends the event. Scopes on a thread therefore need to be disposed in the reverse
 * order they were created.
 */
using PaintDotNet.Diagnostics;
using PaintDotNet.Runtime;
using PaintDotNet.Threading;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Interop;

using Windows = TerraFX.Interop.Windows.Windows;

internal ref struct ThreadEcoModeScope : IDisposable
{
    /// <summary>
    /// One stack per thread; its top is the throttling state that thread should currently have.
    /// </summary>
    private static readonly PdnThreadLocal<Stack<bool>> s_enabledStack = new("ThreadEcoModeScope.s_enabledStack", CreateEnabledStack);
    private static Stack<bool> CreateEnabledStack()
    {
        var stack = new Stack<bool>();
        // This bottom entry means Pop always has a state to peek after a balanced pop, and the
        // baseline is unthrottled.
        stack.Push(false);
        return stack;
    }

    public static void Push(bool enable)
    {
        var stack = s_enabledStack.Value;
        var oldEnabled = stack.Peek();
        // Only a change in the effective state reaches the OS; for example, pushing true onto a
        // top of true makes no call but still records the nesting level.
        if (oldEnabled && !enable)
        {
            Disable();
        }
        else if (!oldEnabled && enable)
        {
            Enable();
        }
        stack.Push(enable);
    }

    public static void Pop()
    {
        var stack = s_enabledStack.Value;
        var oldEnabled = stack.Pop();
        // The new top is the state to return to; for example, the stack [false, true] pops true,
        // peeks false, and calls Disable.
        var newEnabled = stack.Peek();
        if (oldEnabled && !newEnabled)
        {
            Disable();
        }
        else if (!oldEnabled && newEnabled)
        {
            Enable();
        }
    }

    private static unsafe void Enable()
    {
        // On earlier Windows versions no OS call is made, but Push and Pop still update the stack,
        // so the scope is a no-op there.
        if (!OSInfo.IsWin11OrLater)
        {
            return;
        }

        THREAD_POWER_THROTTLING_STATE state = default;
        state.Version = 1;
        state.ControlMask = 0x01;
        // The same bit is set in both ControlMask and StateMask to request throttling; Disable
        // clears both masks so the thread states no throttling preference.
        state.StateMask = 0x01;
        if (!Windows.SetThreadInformation(Windows.GetCurrentThread(), THREAD_INFORMATION_CLASS.ThreadPowerThrottling, &state, (uint)sizeof(THREAD_POWER_THROTTLING_STATE)))
        {
            var lastError = Marshal.GetLastSystemError();
            // A failed call throws with the Win32 error code captured right after it.
            WindowsUtil.ThrowWin32Error("SetThreadInformation returned FALSE", lastError);
        }
    }

    private static unsafe void Disable()
    {
        if (!OSInfo.IsWin11OrLater)
        {
            return;
        }

        THREAD_POWER_THROTTLING_STATE state = default;
        state.Version = 1;
        state.ControlMask = 0x00;
        state.StateMask = 0x00;
        if (!Windows.SetThreadInformation(Windows.GetCurrentThread(), THREAD_INFORMATION_CLASS.ThreadPowerThrottling, &state, (uint)sizeof(THREAD_POWER_THROTTLING_STATE)))
        {
            var lastError = Marshal.GetLastSystemError();
            WindowsUtil.ThrowWin32Error("SetThreadInformation returned FALSE", lastError);
        }
    }

    private BeginEventScope systraceEvent;
    private bool pushed;

    public ThreadEcoModeScope(bool enable)
    {
        systraceEvent = Systrace.BeginEvent("ThreadEcoModeScope");
        Push(enable);
        // The flag guards Dispose, so a second Dispose or a default instance never pops an entry
        // it did not push.
        pushed = true;
    }

    public void Dispose()
    {
        if (pushed)
        {
            pushed = false;
            Pop();
            systraceEvent.Dispose();
        }
    }
}
