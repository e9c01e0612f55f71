/*
 * Pooled event arguments for a raw pointer capture change, stored in the five value slots of the
 * generic base. Slot four always holds pen info. The RawPointerInfo overload of Get converts its
 * argument to pen info, and PointerInfo converts it back on each read.
 */
using PaintDotNet.Rendering;
using System;

namespace PaintDotNet.Input
{
    internal sealed class RawPointerCaptureChangedEventArgs
        : PooledEventArgs<RawPointerCaptureChangedEventArgs, bool, int, PointerType, RawPointerPenInfo, IntPtr>,
          IRawPointerCaptureChangedEventArgs
    {
        public static RawPointerCaptureChangedEventArgs Get(
            bool handled,
            int pointerID,
            PointerType pointerType,
            in RawPointerInfo pointerInfo,
            IntPtr capturingHwnd)
        {
            // Converts to pen info so that both overloads fill the same slot type.
            return Get(handled, pointerID, pointerType, (RawPointerPenInfo)pointerInfo, capturingHwnd);
        }

        public static RawPointerCaptureChangedEventArgs Get(
            bool handled,
            int pointerID,
            PointerType pointerType,
            in RawPointerPenInfo pointerPenInfo,
            IntPtr capturingHwnd)
        {
            return PooledEventArgs<RawPointerCaptureChangedEventArgs, bool, int, PointerType, RawPointerPenInfo, IntPtr>.Get(handled, pointerID, pointerType, pointerPenInfo, capturingHwnd);
        }

        public bool Handled
        {
            get => Value1;
            set => Value1 = value;
        }

        public int PointerID => Value2;

        public PointerType PointerType => Value3;

        /// <summary>
        /// This is recomputed by conversion from slot four on every access rather than stored.
        /// </summary>
        public RawPointerInfo PointerInfo => (RawPointerInfo)PointerPenInfo;

        public IntPtr CapturingHwnd => Value5;

        /// <summary>
        /// Holds the same data as PointerInfo, but without the conversion.
        /// </summary>
        public RawPointerPenInfo PointerPenInfo => Value4;
    }
}
