/*
 * Pooled event arguments for a raw pointer activation, stored in the six value slots of the
 * generic base. Handled and Result are writable so that handlers can report back, while the
 * pointer ID, type, hit test and activating window are read-only.
 */
using System;

namespace PaintDotNet.Input
{
    internal sealed class RawPointerActivateEventArgs
        : PooledEventArgs<RawPointerActivateEventArgs, bool, int, PointerType, HitTestResult, IntPtr, PointerActivateResult>,
          IRawPointerActivateEventArgs
    {
        public static RawPointerActivateEventArgs Get(
            bool handled,
            int pointerID,
            PointerType pointerType,
            HitTestResult hitTestResult,
            IntPtr activatingHwnd,
            PointerActivateResult result)
        {
            // This rents an instance through the base's pool, with the arguments filling Value1 to
            // Value6 in the order declared.
            return PooledEventArgs<RawPointerActivateEventArgs, bool, int, PointerType, HitTestResult, IntPtr, PointerActivateResult>.Get(handled, pointerID, pointerType, hitTestResult, activatingHwnd, result);
        }

        public bool Handled
        {
            get => Value1;
            set => Value1 = value;
        }

        public int PointerID => Value2;

        public PointerType PointerType => Value3;

        public HitTestResult HitTestResult => Value4;

        public IntPtr ActivatingHwnd => Value5;
        
        /// <summary>
        /// Stored in slot six, which a handler may overwrite along with Handled.
        /// </summary>
        public PointerActivateResult Result
        {
            get => Value6;
            set => Value6 = value;
        }
    }
}
