/*
 * Wraps a DXGI swap chain to track, per buffer, which region still needs repainting, and counts
 * presents. Callers mark areas dirty in every buffer with InvalidateBuffersRegion and clear them
 * per buffer with ValidateBufferRegion. Each Present or Present1 then rotates the per-buffer
 * regions, and ResizeBuffers resets them all to full bounds and zeroes the current present count.
 * The state lives in a Data object attached to the innermost swap chain, so wrappers over the same
 * swap chain share it. Presents and resizes are serialized by one lock, and Data fields are
 * guarded by a second lock taken inside the first.
 */
using PaintDotNet.Collections;
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using PaintDotNet.Runtime;
using System;
using System.Linq;
using System.Threading;

namespace PaintDotNet.Dxgi;

internal sealed class PdnDxgiSwapChain
    : DxgiSwapChain4Wrapper,
    IPdnDxgiSwapChain
{
    private sealed class Data
    {
        /// <summary>
        /// Held across the native present or resize call and the bookkeeping after it, so a present
        /// and a resize cannot interleave; take it before dataSync, as Present, Present1 and
        /// ResizeBuffers do, to keep one lock order.
        /// </summary>
        public readonly Lock presentOrResizeSync = new();
        public readonly Lock dataSync = new();

        /// <summary>
        /// One entry per buffer in deque order; entry i is what GetBufferInvalidRegion(i) returns
        /// and what ValidateBufferRegion(i, ...) shrinks.
        /// </summary>
        public readonly Deque<BooleanRegion> invalidRegions = [];

        /// <summary>
        /// Reset to zero by RecreateInvalidRegions after a resize, while totalPresentCount keeps
        /// growing.
        /// </summary>
        public long currentPresentCount;
        public long totalPresentCount;

        /// <summary>
        /// Fetched at most once, by the first constructor that sees the FrameLatencyWaitableObject
        /// flag; stays null otherwise.
        /// </summary>
        public WaitHandle? frameLatencyWaitableHandle;

        /// <summary>
        /// The private constructor forces creation through GetOrCreate, so two instances are not
        /// made for the same swap chain.
        /// </summary>
        private Data()
        {
        }

        /// <summary>
        /// The lookup key is the innermost reference, so unwrapping layers first lets every wrapper
        /// of one swap chain find the same Data; the factory runs only when nothing is attached
        /// yet.
        /// </summary>
        public static Data GetOrCreate(IDxgiSwapChain4 swapChain) => (Data)AttachedData
            .GetOrSetValue(
                swapChain.GetInnermostRef(),
                AttachedDataKey,
                _ => new Data())
            .NotNull("AttachedData.GetOrSetValue(innerRef, AttachedDataKey, _ => new Data())");
    }

    /// <summary>
    /// Private identity key; only this class holds the object, so only it can reach the attached
    /// value.
    /// </summary>
    private static readonly object AttachedDataKey = new();

    public static IPdnDxgiSwapChain Create(IDxgiSwapChain4 swapChain)
    {
        // If the argument already implements IPdnDxgiSwapChain, it is unwrapped to its DXGI swap
        // chain and that is wrapped instead, so a wrapper is not wrapped again; the temporary cast
        // reference is disposed on return.
        using var swapChainRef = ObjectRefExtensions.TryCastOrCreateRefUnsafe<IPdnDxgiSwapChain>(swapChain);
        if (swapChainRef.HasRef)
        {
            return Create(swapChainRef.Ref.DxgiSwapChain);
        }
        else
        {
            return new PdnDxgiSwapChain(swapChain);
        }
    }

    private readonly Data data;

    private PdnDxgiSwapChain(IDxgiSwapChain4 swapChain)
        : base(swapChain)
    {
        // Data comes from the shared attachment, so the fields set below are seen by other
        // wrappers of the same swap chain.
        this.data = Data.GetOrCreate(swapChain);

        var description = swapChain.Description1;
        var fullRegion = BooleanRegion.Create(description.Bounds);

        using (data.dataSync.EnterScope())
        {
            // A new wrapper discards regions recorded by earlier wrappers and marks every buffer
            // fully invalid; with BufferCount 2 and 800x600 bounds the deque holds two copies of
            // the 800x600 region.
            data.invalidRegions.Clear();
            for (int i = 0; i < description.BufferCount; ++i)
            {
                data.invalidRegions.Enqueue(fullRegion);
            }

            // A later wrapper keeps the handle already stored instead of requesting another.
            if (data.frameLatencyWaitableHandle is null &&
                description.Flags.HasFlag(DxgiSwapChainFlags.FrameLatencyWaitableObject))
            {
                data.frameLatencyWaitableHandle = swapChain.TryGetFrameLatencyWaitableObject();
            }
        }
    }

    /// <summary>
    /// This is the current present count. It is reset when the buffers are resized and
    /// is not intended as a measure of the total number of presents.
    /// </summary>
    public long CurrentPresentCount
    {
        get
        {
            VerifyNotDisposed();
            using var @event = Systrace.BeginEvent();
            using (data.dataSync.EnterScope())
            {
                return data.currentPresentCount;
            }
        }
        private set
        {
            VerifyNotDisposed();
            using var @event = Systrace.BeginEvent();
            using (data.dataSync.EnterScope())
            {
                data.currentPresentCount = value;
            }
        }
    }

    /// <summary>
    /// This is the total number of presents.
    /// </summary>
    public long TotalPresentCount
    {
        get
        {
            VerifyNotDisposed();
            using var @event = Systrace.BeginEvent();
            using (data.dataSync.EnterScope())
            {
                return data.totalPresentCount;
            }
        }
        private set
        {
            VerifyNotDisposed();
            using var @event = Systrace.BeginEvent();
            using (data.dataSync.EnterScope())
            {
                data.totalPresentCount = value;
            }
        }
    }

    public IDxgiSwapChain4 DxgiSwapChain
    {
        get
        {
            VerifyNotDisposed();
            return InnerRef;
        }
    }

    /// <summary>
    /// Read without dataSync; in this class the field is written only in the constructor.
    /// </summary>
    public bool HasFrameLatencyHandle => data.frameLatencyWaitableHandle is not null;

    public BooleanRegion GetBufferInvalidRegion(int buffer)
    {
        VerifyNotDisposed();
        using var @event = Systrace.BeginEvent();
        using (data.dataSync.EnterScope())
        {
            // Indexes the deque directly; the index must be below the current BufferCount, because
            // RecreateInvalidRegions sizes the deque to it.
            return data.invalidRegions[buffer];
        }
    }

    public void InvalidateBuffersRegion(BooleanRegion region)
    {
        VerifyNotDisposed();
        using var @event = Systrace.BeginEvent();
        using (data.dataSync.EnterScope())
        {
            var desc1 = this.Description1;

            // constrain them to the device bounds
            var intersectedDirty = BooleanRegion.Combine(region, GeometryCombineMode.Intersect, desc1.Bounds);

            // do nothing if there is no intersection
            if (intersectedDirty.IsEmpty)
            {
                return;
            }

            // for each existing buffer, copy the old invalid region and union it with the new invalid region
            BooleanRegion? cachedFullRegion = null;

            // Every entry gets the same clipped area added; example: bounds 0,0,100,100 and a
            // dirty rect at 90,90 of size 20x20 clip to 90,90 of size 10x10, which is unioned into
            // each entry.
            for (int i = 0; i < data.invalidRegions.Count; ++i)
            {
                // A null entry counts as fully invalid; the full-bounds region is built at most
                // once and reused for later null entries.
                var existingInvalidRegion = data.invalidRegions[i] ?? (cachedFullRegion ??= BooleanRegion.Create(desc1.Bounds));
                var newInvalidRegion = BooleanRegion.Combine(existingInvalidRegion, GeometryCombineMode.Union, intersectedDirty);
                data.invalidRegions[i] = newInvalidRegion;
            }
        }
    }

    public override void Present(int syncInterval, DxgiPresent flags)
    {
        VerifyNotDisposed();
        using var @event = Systrace.BeginEvent();
        using (data.presentOrResizeSync.EnterScope())
        {
            // The native present runs inside presentOrResizeSync, so ResizeBuffers cannot reshape
            // the deque between it and the rotation below.
            base.Present(syncInterval, flags);

            // The count setters and AfterPresentedWhileLocked enter dataSync again;
            // System.Threading.Lock lets the owning thread re-enter.
            using (data.dataSync.EnterScope())
            {
                // Counts change only after base.Present returns, so a present that throws is not
                // counted and the regions do not rotate.
                ++TotalPresentCount;
                ++CurrentPresentCount;
                AfterPresentedWhileLocked();
            }
        }
    }

    public override void Present1(int syncInterval, DxgiPresent presentFlags, in DxgiPresentParameters presentParameters)
    {
        VerifyNotDisposed();
        using var @event = Systrace.BeginEvent();
        using (data.presentOrResizeSync.EnterScope())
        {
            // Same sequence as Present: the native call first, then the counts and the rotation
            // under dataSync.
            base.Present1(syncInterval, presentFlags, presentParameters);

            using (data.dataSync.EnterScope())
            {
                ++TotalPresentCount;
                ++CurrentPresentCount;
                AfterPresentedWhileLocked();
            }
        }
    }

    /// <summary>
    /// Rotate the invalid subregions between buffers. Call this after presenting
    /// with either Present or Present1.
    /// </summary>
    private void AfterPresentedWhileLocked()
    {
        VerifyNotDisposed();
        using var @event1 = Systrace.BeginEvent();

        // rotate them through
        var dequeued = data.invalidRegions.Dequeue();
        // Moves the front entry to the back: with three buffers [A, B, C] the deque becomes [B, C,
        // A], so index 0 now holds what was index 1.
        data.invalidRegions.Enqueue(dequeued);
    }

    public override void ResizeBuffers(
        int bufferCount,
        int width,
        int height,
        DxgiFormat newFormat,
        DxgiSwapChainFlags swapChainFlags)
    {
        VerifyNotDisposed();
        using var @event = Systrace.BeginEvent();
        using (data.presentOrResizeSync.EnterScope())
        {
            // The resize comes first, so RecreateInvalidRegions reads the new buffer count and
            // bounds from Description1.
            base.ResizeBuffers(bufferCount, width, height, newFormat, swapChainFlags);

            using (data.dataSync.EnterScope())
            {
                RecreateInvalidRegions();
            }
        }
    }

    /// <summary>
    /// Validates a region of a buffer by removing it from that buffer's invalid region.
    /// </summary>
    /// <param name="buffer">Which buffer in the chain to validate.</param>
    /// <param name="region">The region to validate.</param>
    public void ValidateBufferRegion(int buffer, BooleanRegion region)
    {
        VerifyNotDisposed();
        using var @event = Systrace.BeginEvent();
        using (data.dataSync.EnterScope())
        {
            // constrain them to the device bounds
            var validated = BooleanRegion.Combine(region, GeometryCombineMode.Intersect, this.Description1.Bounds);

            // do nothing if there is no intersection
            if (validated.IsEmpty)
            {
                return;
            }

            // remove the validated region from the buffer's invalid region
            var newInvalidRegion = BooleanRegion.Combine(data.invalidRegions[buffer], GeometryCombineMode.Exclude, validated);
            data.invalidRegions[buffer] = newInvalidRegion;
        }
    }

    private void RecreateInvalidRegions()
    {
        VerifyNotDisposed();
        using var @event = Systrace.BeginEvent();
        using (data.dataSync.EnterScope())
        {
            var description = Description1;

            // Entries are trimmed from the front when the count shrank and padded when it grew;
            // example: 3 entries with a new count of 2 drops one, and with a new count of 4 adds
            // one.
            while (data.invalidRegions.Count > description.BufferCount)
            {
                data.invalidRegions.Dequeue();
            }

            while (data.invalidRegions.Count < description.BufferCount)
            {
                data.invalidRegions.Enqueue(BooleanRegion.Empty);
            }

            var invalidBounds = BooleanRegion.Create(description.Bounds);

            // Every entry becomes the full new bounds, overwriting whatever was kept or padded
            // above, so only the count from the loops matters.
            for (int i = 0; i < data.invalidRegions.Count; ++i)
            {
                data.invalidRegions[i] = invalidBounds;
            }

            // Only the current count restarts; TotalPresentCount is left unchanged.
            CurrentPresentCount = 0;
        }
    }

    public NativeWaitResult? WaitForFrameLatencyHandle(int waitTimeoutMs, bool alertable)
    {
        VerifyNotDisposed();

        // Null tells callers that no handle exists, which is distinct from any wait result.
        if (data.frameLatencyWaitableHandle is null)
        {
            return null;
        }

        using (Systrace.BeginEvent())
        {
            // The timeout is in milliseconds, and alertable lets queued APCs end the wait early,
            // as with WaitForSingleObjectEx.
            return data.frameLatencyWaitableHandle.WaitForSingleObjectEx(waitTimeoutMs, alertable);
        }
    }
}
