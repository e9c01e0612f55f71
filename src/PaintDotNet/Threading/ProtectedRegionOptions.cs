using System;

namespace PaintDotNet.Threading
{
    /// <summary>
    /// What a <see cref="ProtectedRegion"/> checks on entry and how it answers a breach. The
    /// callers come from several generations of this enum, so some names say the same thing:
    /// <list type="bullet">
    /// <item>nesting on one thread (or one flow, with <see cref="FlowToWorkItem"/>) is a breach
    /// unless <see cref="AllowNested"/> or <see cref="RecursionSafeCallbacks"/> is set;</item>
    /// <item>entering while another thread is inside is a breach with
    /// <see cref="ErrorOnCrossThreadReentrancy"/>, <see cref="ThrowOnReEntry"/>,
    /// <see cref="IfLocked"/> or <see cref="ExclusiveHardFailFastAssert"/>;</item>
    /// <item>entering from a thread other than the one that entered first is a breach with
    /// <see cref="ErrorOnMultithreadedAccess"/>, unless <see cref="AllowNonCreationThreadAccess"/>
    /// is set too.</item>
    /// </list>
    /// A breach fails fast with <see cref="CorruptFastFailAssert"/> or
    /// <see cref="ExclusiveHardFailFastAssert"/>, throws an <see cref="InvalidOperationException"/>
    /// with an ErrorOn... flag or <see cref="ThrowOnReEntry"/>, and is otherwise reported to the
    /// trace listeners while the entry goes ahead.
    /// </summary>
    [Flags]
    public enum ProtectedRegionOptions
    {
        Default = 0,

        /// <summary>
        /// The region may be entered again on a thread that is already inside it.
        /// </summary>
        AllowNested = 1 << 0,

        /// <summary>
        /// Cancels <see cref="ErrorOnMultithreadedAccess"/>: any thread may enter.
        /// </summary>
        AllowNonCreationThreadAccess = 1 << 1,

        /// <summary>
        /// Nesting on one thread throws.
        /// </summary>
        ErrorOnPerThreadReentrancy = 1 << 2,

        /// <summary>
        /// Entering while another thread is inside throws.
        /// </summary>
        ErrorOnCrossThreadReentrancy = 1 << 3,

        /// <summary>
        /// Entering from a thread other than the first one to enter throws.
        /// </summary>
        ErrorOnMultithreadedAccess = 1 << 4,

        /// <summary>
        /// Entering while any thread (this one included) is inside throws.
        /// </summary>
        ThrowOnReEntry = 1 << 5,

        /// <summary>
        /// The count of threads inside is kept with interlocked operations, so two threads that
        /// race to enter cannot both see it empty. The region always keeps it so; the name stays
        /// for the callers that ask for it.
        /// </summary>
        UseInterlocked = 1 << 6,

        /// <summary>
        /// Entering while another thread is inside (the region is held) is reported.
        /// </summary>
        IfLocked = 1 << 7,

        /// <summary>
        /// The callbacks run inside the region may enter it again (the joiner of a queue runs its
        /// work items itself, and one of them may join again): nesting is allowed.
        /// </summary>
        RecursionSafeCallbacks = 1 << 8,

        /// <summary>
        /// Being inside flows with the execution context to the work items and tasks started in
        /// the region, so that they count as inside it: their entry is nesting.
        /// </summary>
        FlowToWorkItem = 1 << 9,

        /// <summary>
        /// While a thread is inside, the UI thread's synchronization context runs no posted
        /// callback there, so no other work interleaves with the region's.
        /// </summary>
        DisableFiber = 1 << 10,

        /// <summary>
        /// A breach means corrupt state: the process fails fast.
        /// </summary>
        CorruptFastFailAssert = 1 << 11,

        /// <summary>
        /// One thread at a time, not nested; a breach fails fast.
        /// </summary>
        ExclusiveHardFailFastAssert = 1 << 12,
    }
}
