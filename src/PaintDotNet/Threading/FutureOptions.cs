/*
 * Bit flags pairing a locking strategy with a separate prefetch option.
 */
using System;

namespace PaintDotNet.Threading
{
    [Flags]
    public enum FutureOptions
    {
        PessimisticLocking = 0,
        OptimisticLocking = 1,
        LockingStrategyMask = 0x0111,
        Prefetch = 0x0200,
    }
}
