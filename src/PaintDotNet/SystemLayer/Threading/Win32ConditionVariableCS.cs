/*
 * Wraps a Win32 critical section and condition variable, both held in unmanaged memory, as a
 * ConditionVariable. Constructors allocate and zero both structures and then initialize them, and
 * Dispose deletes and frees them. Callers Enter the lock and Wait while holding it. Wait releases
 * the lock during the sleep and takes it back on wake, then callers Exit. Pulse wakes one waiter
 * and PulseAll wakes all of them.
 */
using PaintDotNet.Threading;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

using TerraFX.Interop.Windows;

using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.SystemLayer.Threading
{
    internal sealed unsafe class Win32ConditionVariableCS
        : ConditionVariable
    {
        /// <summary>
        /// Native memory rather than managed fields gives the structures a fixed address for the OS
        /// while threads wait on them.
        /// </summary>
        private CONDITION_VARIABLE* pConditionVariable;
        private CRITICAL_SECTION* pCriticalSection;

        public Win32ConditionVariableCS()
        {
            Initialize();
            InitializeCriticalSection(pCriticalSection);
            InitializeConditionVariable(pConditionVariable);
        }

        /// <summary>
        /// A negative spinCount makes the checked cast throw OverflowException, for example with
        /// -1, after allocation but before the critical section is initialized.
        /// </summary>
        public Win32ConditionVariableCS(int spinCount)
        {
            Initialize();
            InitializeCriticalSectionAndSpinCount(pCriticalSection, checked((uint)spinCount));
            InitializeConditionVariable(pConditionVariable);
        }

        private void Initialize()
        {
            pCriticalSection = (CRITICAL_SECTION*)NativeMemory.Alloc((nuint)sizeof(CRITICAL_SECTION));
            BufferUtil.Clear(pCriticalSection, sizeof(CRITICAL_SECTION));

            pConditionVariable = (CONDITION_VARIABLE*)NativeMemory.Alloc((nuint)sizeof(CONDITION_VARIABLE));
            BufferUtil.Clear(pConditionVariable, sizeof(CONDITION_VARIABLE));
        }

        /// <summary>
        /// Win32 has no delete call for a condition variable, so it is only freed. The critical
        /// section is deleted before its memory is freed. Nulling the pointers makes a second
        /// Dispose skip the native release.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (pConditionVariable != null)
            {
                NativeMemory.Free(pConditionVariable);
                pConditionVariable = null;
            }

            if (pCriticalSection != null)
            {
                DeleteCriticalSection(pCriticalSection);
                NativeMemory.Free(pCriticalSection);
                pCriticalSection = null;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// KeepAlive keeps the instance reachable until the native call has finished using its
        /// pointers. The other methods below do the same.
        /// </summary>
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

        public override void Pulse()
        {
            WakeConditionVariable(pConditionVariable);
            GC.KeepAlive(this);
        }

        public override void PulseAll()
        {
            WakeAllConditionVariable(pConditionVariable);
            GC.KeepAlive(this);
        }

        public override void Wait()
        {
            const uint infinite = 0xFFFFFFFF;

            if (SleepConditionVariableCS(pConditionVariable, pCriticalSection, infinite) == FALSE)
            {
                int lastWin32Error = Marshal.GetLastWin32Error();
                WindowsUtil.ThrowWin32Error($"{nameof(SleepConditionVariableCS)}() returned FALSE", lastWin32Error);
            }

            GC.KeepAlive(this);
        }
    }
}
