/*
 * Implements CriticalSection over a Win32 CRITICAL_SECTION held in native memory: a constructor
 * allocates and initializes it, Enter and Exit lock and unlock it, and Dispose deletes it before
 * freeing the memory.
 */
using PaintDotNet.Interop;
using System;

using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Threading;

internal sealed class Win32CriticalSection
    : CriticalSection
{
    private NativeAlloc<TerraFX.Interop.Windows.CRITICAL_SECTION> pCriticalSection;

    public unsafe Win32CriticalSection()
    {
        Initialize();
        InitializeCriticalSection(pCriticalSection);
        // KeepAlive keeps this object reachable until the native call has returned, so it cannot
        // be collected while native code still uses its memory.
        GC.KeepAlive(this);
    }

    public unsafe Win32CriticalSection(int spinCount)
    {
        Initialize();
        // The checked cast makes a negative spin count throw OverflowException instead of wrapping
        // to a huge unsigned value.
        InitializeCriticalSectionAndSpinCount(pCriticalSection, checked((uint)spinCount));
        GC.KeepAlive(this);
    }

    private void Initialize()
    {
        pCriticalSection = NativeAlloc.New<TerraFX.Interop.Windows.CRITICAL_SECTION>(zero: true);
    }

    protected override unsafe void Dispose(bool disposing)
    {
        if (pCriticalSection.IsAllocated)
        {
            DeleteCriticalSection(pCriticalSection);
            pCriticalSection.Dispose();
        }

        base.Dispose(disposing);
    }

    public override unsafe void Enter()
    {
        EnterCriticalSection(pCriticalSection);
        GC.KeepAlive(this);
    }

    public override unsafe void Exit()
    {
        LeaveCriticalSection(pCriticalSection);
        GC.KeepAlive(this);
    }
}
