/*
 * Wraps a Win32 critical section in unmanaged memory as a CriticalSection. Constructors allocate,
 * zero and initialize it, optionally with a spin count. Enter and Exit lock and unlock it, and
 * Dispose deletes and frees it once.
 */
using PaintDotNet.Threading;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

using TerraFX.Interop.Windows;

using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.SystemLayer.Threading
{
    internal sealed unsafe class Win32CriticalSection
        : CriticalSection
    {
        private CRITICAL_SECTION* pCriticalSection;

        public Win32CriticalSection()
        {
            Initialize();
            InitializeCriticalSection(pCriticalSection);
        }

        /// <summary>
        /// A negative spinCount fails the checked cast with OverflowException after the memory is
        /// allocated but before initialization.
        /// </summary>
        public Win32CriticalSection(int spinCount)
        {
            Initialize();
            InitializeCriticalSectionAndSpinCount(pCriticalSection, checked((uint)spinCount));
        }

        private void Initialize()
        {
            pCriticalSection = (CRITICAL_SECTION*)NativeMemory.Alloc((nuint)sizeof(CRITICAL_SECTION));
            BufferUtil.Clear(pCriticalSection, sizeof(CRITICAL_SECTION));
        }

        /// <summary>
        /// Deleting before freeing releases the OS resources first. The null check makes repeated
        /// calls skip this step.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (pCriticalSection != null)
            {
                DeleteCriticalSection(pCriticalSection);
                NativeMemory.Free(pCriticalSection);
                pCriticalSection = null;
            }

            base.Dispose(disposing);
        }

        public override void Enter()
        {
            EnterCriticalSection(pCriticalSection);
            GC.KeepAlive(this);
        }

        public override void Exit()
        {
            LeaveCriticalSection(pCriticalSection);
            GC.KeepAlive(this);
        }
    }
}
