/*
 * Implements CriticalSection over a Win32 CRITICAL_SECTION kept in zeroed native memory and
 * initialized without debug info; Enter and Exit map straight to the Win32 calls, with
 * GC.KeepAlive holding the object alive during each one.
 */
using PaintDotNet.Interop;
using System;
using System.Runtime.CompilerServices;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Threading;

using Windows = TerraFX.Interop.Windows.Windows;

internal sealed unsafe class Win32CriticalSection
    : CriticalSection
{
    private const uint initializeFlags = Windows.CRITICAL_SECTION_NO_DEBUG_INFO;

    public const int DefaultSpinCount = 4000;

    private NativeAlloc<CRITICAL_SECTION> pCriticalSection;

    /// <summary>
    /// Uses a spin count of 0, not DefaultSpinCount.
    /// </summary>
    public Win32CriticalSection()
        : this(0)
    {
    }

    public Win32CriticalSection(int spinCount)
    {
        NativeAlloc<CRITICAL_SECTION> pNew = NativeAlloc.New<CRITICAL_SECTION>(clear: true);
        // The checked cast throws OverflowException for a negative spin count before
        // initialization runs.
        Windows.InitializeCriticalSectionEx(pNew, checked((uint)spinCount), initializeFlags);
        pCriticalSection = pNew;
        GC.KeepAlive(this);
    }

    protected override void Dispose(bool disposing)
    {
        // Dispose deletes the section before freeing its memory, and skips both if nothing was
        // allocated.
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
}
