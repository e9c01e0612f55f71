/*
 * Gives out move-tool overlay contexts identified by process-wide numeric IDs. A registry of weak
 * references lets callers that hold the same ID share one live context. Each context lazily builds
 * a TransformedContentContext and keeps it only weakly. It rebuilds that context when the source
 * bitmap or the source or target color profile changes. A static lock guards ID registration and a
 * per-instance lock guards the cached transformed context.
 */
using PaintDotNet.Collections;
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering.Shaders;
using PaintDotNet.Runtime;
using System;
using System.Threading;

namespace PaintDotNet.Tools.Move;

internal sealed class MoveToolLayerOverlayContext
{
    /// <summary>
    /// Zero is reserved. CreateID skips it and GetOrCreate rejects it.
    /// </summary>
    private const long invalidID = 0; // must never match a real ID value

    /// <summary>
    /// Weak, so the garbage collector can reclaim these caches between uses, at the cost of
    /// rebuilding them.
    /// </summary>
    private WeakReference<TransformedContentContext>? softContext;
    private WeakReference<BitmapStripeCache<ColorBgra32>>? softSourceColorTxToDstRowCache;

    private static readonly Lock staticSync = new();
    private static long previousID = invalidID;

    public long ID { get; }

    #region Instance management functionality

    public static long CreateID()
    {
        // Interlocked.Increment wraps from long.MaxValue to long.MinValue. If counting ever
        // reaches 0 again, the second increment skips the reserved value.
        long id = Interlocked.Increment(ref previousID);
        if (id == invalidID)
        {
            id = Interlocked.Increment(ref previousID);
        }

        return id;
    }

    public static MoveToolLayerOverlayContext Create()
    {
        long id = CreateID();
        return new MoveToolLayerOverlayContext(id);
    }

    /// <summary>
    /// Entries are (ID, weak reference) pairs. Contexts that are no longer referenced are pruned
    /// lazily while GetOrCreate scans the list.
    /// </summary>
    private static readonly LinkedArray<(long ID, WeakReference<MoveToolLayerOverlayContext> SoftRef)> cache = [];

    /// <summary>
    /// Returns the live context registered under id, or creates and registers one that keeps the
    /// requested id rather than drawing a fresh one. Entries whose target has been collected are
    /// removed during the same scan.
    /// </summary>
    public static MoveToolLayerOverlayContext GetOrCreate(long id)
    {
        if (id == invalidID)
        {
            throw new ArgumentException("invalid ID value", nameof(id));
        }

        using var scope = staticSync.EnterScope();

        int? i = cache.FirstIndex;
        while (i is not null)
        {
            int? iToRemove = null;

            (long existingId, WeakReference<MoveToolLayerOverlayContext> softRef) = cache.GetValue(i.Value);
            // An entry only matches if its target is still alive. A collected entry with the same
            // ID is pruned, and a new context replaces it.
            if (existingId == id && softRef.TryGetTarget() is { } existingContext)
            {
                return existingContext;
            }

            if (softRef.TryGetTarget() is null)
            {
                iToRemove = i;
            }

            // The next index is read before the current entry is removed, so removal cannot break
            // the walk through the linked array.
            i = cache.GetNextIndex(i.Value);

            if (iToRemove is not null)
            {
                cache.RemoveAt(iToRemove.Value);
            }
        }

        MoveToolLayerOverlayContext newContext = new(id);
        cache.AddLast((newContext.ID, new WeakReference<MoveToolLayerOverlayContext>(newContext)));
        return newContext;
    }

    private MoveToolLayerOverlayContext(long id)
    {
        ID = id;
    }

    #endregion

    private readonly Lock sync = new();

    public TransformedContentContext GetTransformedContentContext(
        IBitmapSource source,
        IColorProfile sourceColorProfile,
        IColorProfile sourceColorProfileLinear,
        IColorProfile dstColorProfile,
        IColorProfile dstColorProfileLinear)
    {
        // Guards softContext, so concurrent callers share one rebuilt context instead of each
        // creating their own.
        using var scope = sync.EnterScope();

        TransformedContentContext? txContext = this.softContext?.TryGetTarget();
        if (txContext is not null)
        {
            // Only the source, compared by innermost reference, and the non-linear profiles are
            // checked. The linear profiles passed in are not compared.
            if (!txContext.Content.InnermostRefEquals(source)
                || !sourceColorProfile.Equals(txContext.ContentColorProfile)
                || !dstColorProfile.Equals(txContext.TargetColorProfile))
            {
                txContext = null;
                this.softContext = null;
            }
        }

        if (txContext is null)
        {
            // Built with the current arguments and held only weakly, so a later call may find it
            // collected and build it again.
            txContext = new(source, sourceColorProfile, sourceColorProfileLinear, dstColorProfile, dstColorProfileLinear);
            this.softContext = new(txContext);
        }

        return txContext;
    }
}
