/*
 * Issues nonzero process-wide IDs and keeps a registry of weak references, so every caller asking
 * for the same ID gets the same context while one is still alive. A static lock guards the ID
 * registry. A per-instance lock guards each context's cached TransformedContentContext. That
 * cached context is held weakly and is reused only while the source bitmap and the source and
 * destination color profiles stay the same; otherwise it is rebuilt.
 */
using PaintDotNet.Collections;
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using PaintDotNet.Runtime;
using System;
using System.Threading;

namespace PaintDotNet.Tools.Move;

internal sealed class MoveToolContentRendererContext
{
    private const long invalidID = 0;
    private static readonly Lock staticSync = new Lock();
    private static long previousID = 0;

    public static long CreateID()
    {
        long id = Interlocked.Increment(ref previousID);

        // Increment wraps on overflow, so the counter can pass through the negative range back to
        // 0, which is reserved as invalid; one more increment steps past it.
        if (id == invalidID)
        {
            id = Interlocked.Increment(ref previousID);
        }

        return id;
    }

    public static MoveToolContentRendererContext Create()
    {
        return new(CreateID());
    }

    /// <summary>
    /// Holds pairs of ID and weak reference, searched in a linear walk under staticSync.
    /// </summary>
    private static readonly LinkedArray<(long id, WeakReference<MoveToolContentRendererContext> weakRef)> cache = new();

    public static MoveToolContentRendererContext GetOrCreate(long id)
    {
        if (id == invalidID)
        {
            throw new ArgumentException("invalid ID value", nameof(id));
        }

        using (staticSync.EnterScope())
        {
            MoveToolContentRendererContext result;

            int? index = cache.FirstIndex;
            while (index.HasValue)
            {
                int? toRemove = default;

                var (legacyID, softWeakRef) = cache.GetValue(index.Value);
                // A live entry whose ID matches ends the walk, and its existing context is
                // returned.
                if (legacyID == id && softWeakRef.TryGetTarget() is { } existingContext)
                {
                    return existingContext;
                }
                else
                {
                    // Entries whose context has been collected are removed, so dead weak
                    // references do not pile up.
                    if (softWeakRef.TryGetTarget() is null)
                    {
                        toRemove = index;
                    }
                    // The next index is read before the current entry is removed, so the walk can
                    // continue after the removal.
                    index = cache.GetNextIndex(index.Value);

                    if (toRemove.HasValue)
                    {
                        cache.RemoveAt(toRemove.Value);
                    }
                }
            }
            
            // Reaching here means every entry was visited and none held a live context for this
            // ID. Any dead entry with this ID was pruned, so the new context is the only entry for
            // it.
            result = new MoveToolContentRendererContext(id);
            cache.AddLast((result.ID, new WeakReference<MoveToolContentRendererContext>(result)));
            return result;
        }
    }

    public long ID { get; }

    private MoveToolContentRendererContext(long id)
    {
        ID = id;
    }

    private readonly Lock sync = new Lock();
    private WeakReference<TransformedContentContext>? softContext;
    private WeakReference<BitmapStripeCache<ColorBgra32>>? softSourceColorTxToDstRowCache;

    public TransformedContentContext GetTransformedContentContext(
        IBitmap<ColorBgra32> source,
        IColorProfile sourceColorProfile,
        IColorProfile sourceColorProfileLinear,
        IColorProfile dstColorProfile,
        IColorProfile dstColorProfileLinear)
    {
        using (sync.EnterScope())
        {
            var existingContext = softContext?.TryGetTarget();
            // Only the source, compared by innermost reference, and the two non-linear profiles
            // decide reuse. A collected target or any mismatch yields null.
            TransformedContentContext? result = existingContext switch
            {
                null => null,

                _ when !existingContext.Content.InnermostRefEquals(source)
                    || !sourceColorProfile.Equals(existingContext.ContentColorProfile)
                    || !dstColorProfile.Equals(existingContext.TargetColorProfile) => null,

                _ => existingContext
            };

            if (result is null)
            {
                // The old reference is dropped before the rebuild.
                softContext = null;

                result = new TransformedContentContext(
                    source,
                    sourceColorProfile,
                    sourceColorProfileLinear,
                    dstColorProfile,
                    dstColorProfileLinear);

                // Only a weak reference is kept, so the context can be collected once callers
                // release it. It is then rebuilt on the next call.
                softContext = new WeakReference<TransformedContentContext>(result);
            }

            return result;
        }
    }
}
