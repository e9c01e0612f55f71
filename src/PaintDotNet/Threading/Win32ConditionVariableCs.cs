/*
 * Implements ConditionVariable with a Win32 condition variable bound to a Win32 critical section,
 * both placed in zeroed native memory so their addresses never move. Callers Enter, then Wait,
 * which releases the critical section while sleeping and holds it again on return. Pulse and
 * PulseAll wake one or all waiters, and Exit releases the lock. After every native call,
 * GC.KeepAlive keeps the object reachable so finalization cannot free the memory mid-call.
 */
using PaintDotNet.Interop;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Threading;

using Windows = TerraFX.Interop.Windows.Windows;

internal sealed unsafe class Win32ConditionVariableCS
    : ConditionVariable
{
    private NativeAlloc<CONDITION_VARIABLE> pConditionVariable;
    private NativeAlloc<CRITICAL_SECTION> pCriticalSection;

    public Win32ConditionVariableCS()
    {
        // Allocation must come before initialization, because the Initialize functions write into
        // these blocks.
        Initialize();

        Windows.InitializeCriticalSection(pCriticalSection);
        Windows.InitializeConditionVariable(pConditionVariable);
        GC.KeepAlive(this);
    }

    public Win32ConditionVariableCS(int spinCount)
    {
        Initialize();

        // A negative spin count throws OverflowException here, before the critical section is
        // initialized.
        var spinCountU32 = checked((uint)spinCount);
        Windows.InitializeCriticalSectionAndSpinCount(pCriticalSection, spinCountU32);
        Windows.InitializeConditionVariable(pConditionVariable);
        GC.KeepAlive(this);
    }

    private void Initialize()
    {
        pCriticalSection = NativeAlloc.New<CRITICAL_SECTION>(clear: true);
        pConditionVariable = NativeAlloc.New<CONDITION_VARIABLE>(clear: true);
    }

    protected override void Dispose(bool disposing)
    {
        // The condition variable has no Win32 delete function, so only its memory is freed; the
        // critical section is deleted before its memory is freed.
        if (pConditionVariable.IsAllocated)
        {
            pConditionVariable.Dispose();
        }

        if (pCriticalSection.IsAllocated)
        {
            Windows.DeleteCriticalSection(pCriticalSection);
            pCriticalSection.Dispose();
        }

        base.Dispose(disposing);
    }

    public override void Enter()
    {
        Windows.EnterCriticalSection(pCriticalSection);
        GC.KeepAlive(this);
    }

    public override void Exit()
    {
        Windows.LeaveCriticalSection(pCriticalSection);
        GC.KeepAlive(this);
    }

    public override void Pulse()
    {
        Windows.WakeConditionVariable(pConditionVariable);
        GC.KeepAlive(this);
    }

    public override void PulseAll()
    {
        Windows.WakeAllConditionVariable(pConditionVariable);
        GC.KeepAlive(this);
    }

    public override void Wait()
    {
        // uint.MaxValue is INFINITE, so this returns only on a wake or a failure; the caller must
        // already hold the critical section.
        BOOL success = Windows.SleepConditionVariableCS(pConditionVariable, pCriticalSection, uint.MaxValue);

        if (!success)
        {
            int error = Marshal.GetLastSystemError();
            WindowsUtil.ThrowWin32Error($"{nameof(Windows.SleepConditionVariableCS)}() returned FALSE", error);
        }

        GC.KeepAlive(this);
    }
}
