/*
 * Runs an effect renderer over a set of tiles from a dedicated thread that feeds a work-item
 * queue. Start copies the config token, raises StartingRendering and launches ThreadFunction,
 * which builds the queue, hands the token to the renderer and enqueues one work item per tile.
 * Each item claims the next unrendered tile through a shared counter, renders it and raises
 * RenderedTile. Stop requests travel through volatile flags read by the feeding thread and the
 * work items, and exceptions from those threads are collected and rethrown by Join or Abort.
 */
using PaintDotNet.Collections;
using PaintDotNet.ComponentModel;
using PaintDotNet.Data;
using PaintDotNet.Functional;
using PaintDotNet.Imaging;
using PaintDotNet.Indexing;
using PaintDotNet.Rendering;
using PaintDotNet.Threading;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace PaintDotNet.Effects
{
    internal abstract partial class EffectDriver<TEffectRenderer>
        : Disposable,
        IEffectDriver
        where TEffectRenderer : class, IEffectRenderer
    {
        private IEffect effect;
        private ILockedBitmap<ColorBgra32> dstBitmap;
        private ILockedBitmap<ColorBgra32> srcBitmap;
        private TEffectRenderer effectRenderer;
        /// <summary>
        /// Its flags and schedule decide the queue's thread count, when the feeding loop waits on
        /// tiles, how scans are clipped and whether a clip mask is supplied.
        /// </summary>
        private readonly IReadOnlyBitmapEffectRenderInfo effectRenderInfo;
        /// <summary>
        /// A private clone taken in Start, so later edits to the caller's token don't reach a
        /// render in progress; null when no token was given or cloning failed.
        /// </summary>
        private EffectConfigToken effectTokenCopy;

        private readonly Result<IReadOnlyList<RectInt32>> lazyAllRenderScans;
        private readonly Result<IReadOnlyList<RectInt32>> lazyRenderScans;
        private readonly Result<IBitmapSource<ColorAlpha8>> lazyClipMaskSource;
        private readonly Result<PooledArrayList<PooledNativeList<RectInt32>>> lazyTileRegions;

        /// <summary>
        /// Set once by NotifyUIIsInitialized; until then ThreadFunction waits for each tile to
        /// finish before enqueuing the next.
        /// </summary>
        private volatile bool isUIInitialized;
        /// <summary>
        /// Set by a work item that saw a stop request and cleared again by Start; exposed through
        /// Aborted.
        /// </summary>
        private volatile bool aborted;
        /// <summary>
        /// Written on the caller's thread and read by the feeding loop and by each work item, hence
        /// volatile.
        /// </summary>
        private volatile bool threadShouldStop;
        /// <summary>
        /// Created lazily on the render thread under Sync and reused by later runs; Abort joins it
        /// to wait for queued tiles.
        /// </summary>
        private EffectRendererWorkItemQueue threadPool;
        private Thread thread;
        /// <summary>
        /// Lets Start block until the new thread has begun running; it is closed and cleared
        /// straight after.
        /// </summary>
        private ManualResetEvent threadInitialized;

        protected abstract void OnRendererInitialize(TEffectRenderer renderer);

        protected abstract IReadOnlyBitmapEffectRenderInfo OnRendererGetRenderInfo(TEffectRenderer renderer);

        protected abstract void OnRendererSetToken(TEffectRenderer renderer, EffectConfigToken token);

        protected abstract void OnRendererRender(TEffectRenderer renderer, ILockedBitmap<ColorBgra32> dstBitmap, ReadOnlySpan<RectInt32> renderRects);

        /// <summary>
        /// Synchronized because several queue threads, the render thread and Start can all add to
        /// it.
        /// </summary>
        private readonly SynchronizedList<Exception> exceptions;

        /// <summary>
        /// Frees the renderer, effect, both bitmaps and the work queue in that order; the render
        /// thread is not joined here.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref this.effectRenderer, disposing);
            DisposableUtil.Free(ref this.effect, disposing);
            DisposableUtil.Free(ref this.srcBitmap, disposing);
            DisposableUtil.Free(ref this.dstBitmap, disposing);
            DisposableUtil.Free(ref this.threadPool, disposing);

            base.Dispose(disposing);
        }

        protected object Sync => this;

        public TEffectRenderer EffectRenderer => this.effectRenderer;
        IEffectRenderer IEffectDriver.EffectRenderer => this.effectRenderer;

        public IReadOnlyBitmapEffectRenderInfo BitmapEffectRenderInfo => this.effectRenderInfo;

        public Result<IReadOnlyList<RectInt32>> AllRenderScansLazy => this.lazyAllRenderScans;

        public Result<IReadOnlyList<RectInt32>> RenderScans => this.lazyRenderScans;

        /// <summary>
        /// Reading this evaluates the lazy schedule on first use, which calls into the renderer.
        /// </summary>
        private PooledArrayList<PooledNativeList<RectInt32>> TileRegions => this.lazyTileRegions.Value;

        public int TileCount => this.TileRegions.Count;

        public event EventHandler StartingRendering;
        /// <summary>
        /// Raised from Start on the caller's thread before the render thread is created.
        /// </summary>
        protected virtual void OnStartingRendering()
        {
            StartingRendering.Raise(this);
        }

        public event RenderedTileEventHandler RenderedTile;
        /// <summary>
        /// Invoked from whichever queue thread rendered the tile, so handlers run concurrently for
        /// non-sequential effects.
        /// </summary>
        protected virtual void OnRenderedTile(RenderedTileEventArgs e)
        {
            RenderedTile?.Invoke(this, e);
        }

        public event EventHandler FinishedRendering;
        /// <summary>
        /// Raised on the render thread from ThreadFunction's finally block, so it fires whether the
        /// run completed, failed or was stopped.
        /// </summary>
        protected virtual void OnFinishedRendering()
        {
            FinishedRendering.Raise(this);
        }

        private void ThreadFunction()
        {
            try
            {
                // Signalled first so Start can return; everything after this runs while the caller
                // continues.
                this.threadInitialized.Set();

                lock (Sync)
                {
                    if (this.threadPool is null)
                    {
                        // Sequential effects get a single worker so tiles never render
                        // concurrently; otherwise the dispatcher's maximum thread count is used.
                        int maxThreads =
                            effectRenderInfo.Flags.HasFlag(BitmapEffectRenderingFlags.IsSequential)
                            ? 1
                            : WorkItemDispatcher.Default.MaxThreadCount;

                        this.threadPool = new EffectRendererWorkItemQueue(WorkItemDispatcher.Default, WorkItemQueuePriority.Normal, maxThreads);
                    }
                }

                // The token is applied on the render thread before any tile work item is queued.
                OnRendererSetToken(this.effectRenderer, this.effectTokenCopy);

                var rendererContext = new RendererContext(this);
                int tileCount = this.TileCount;
                // Every work item is this same delegate: it carries no tile index but claims the
                // next free one from rendererContext, and its exceptions are collected instead of
                // being lost on the queue thread.
                var renderTileWorkItem = new Action(() =>
                {
                    try
                    {
                        rendererContext.RenderNextTile();
                    }
                    catch (Exception ex)
                    {
                        exceptions.Add(ex);
                    }
                });

                // With 5 tiles, 5 identical items are queued and together claim indices 0 through
                // 4 in whatever order they run.
                for (int i = 0; i < tileCount; ++i)
                {
                    if (this.threadShouldStop)
                    {
                        // Stopping mid-loop cancels the renderer; items already queued return
                        // early when they see the flag.
                        this.effectRenderer.CancelRendering();
                        break;
                    }

                    threadPool.Enqueue(renderTileWorkItem);

                    // If the effect is specifically declared to have side effects, we always wait until the first tile is finished before continuing.
                    // This is how an effect like Offset, for example, could set the output surface to 0 without running into thread synchronization issues.
                    // If the UI is not yet initialized, we need to wait for the first tile to be finished, since it will need to issue invalidation calls before the host of the effect renderer thread ends.
                    if ((i == 0 && effectRenderInfo.Flags.HasFlag(BitmapEffectRenderingFlags.RendererHasSideEffects)) || !this.isUIInitialized)
                    {
                        threadPool.Join();
                    }
                }

                // Waits for all remaining tiles so FinishedRendering follows the last tile.
                threadPool.Join();
            }
            catch (Exception ex)
            {
                this.exceptions.Add(ex);
            }
            finally
            {
                var tp = this.threadPool;

                if (!IsDisposed && tp is not null)
                {
                    try
                    {
                        // A second wait covers the case where the try block left early by
                        // exception; only critical exceptions from it are recorded, others are
                        // dropped.
                        tp.Join();
                    }
                    catch (Exception ex)
                    {
                        if (ex.IsCriticalException())
                        {
                            exceptions.Add(ex);
                        }
                    }
                }

                OnFinishedRendering();
            }
        }

        public void NotifyUIIsInitialized()
        {
            // Once set, ThreadFunction stops waiting after each tile; Start does not reset it.
            this.isUIInitialized = true;
        }

        public void Start(EffectConfigToken effectToken)
        {
            // Any previous run is stopped and joined first, which also rethrows an exception left
            // over from that run.
            Abort();
            this.aborted = false;

            try
            {
                if (effectToken is not null)
                {
                    // Cloned under the token's own lock so a writer that also locks the token
                    // can't change it mid-copy.
                    lock (effectToken)
                    {
                        this.effectTokenCopy = effectToken.CloneT();
                    }
                }
                else
                {
                    this.effectTokenCopy = null;
                }
            }
            catch (Exception ex)
            {
                // A failed clone doesn't stop the start; the exception surfaces on the next Join
                // and the renderer gets a null token.
                this.exceptions.Add(ex);
                this.effectTokenCopy = null;
            }

            this.threadShouldStop = false;
            OnStartingRendering();

            this.thread = new Thread(ThreadFunction);
            this.thread.Name = "EffectRenderer";
            this.threadInitialized = new ManualResetEvent(false);
            this.thread.Start();
            // Blocks only until ThreadFunction has begun; rendering itself continues in the
            // background.
            this.threadInitialized.WaitOne();
            this.threadInitialized.Close();
            this.threadInitialized = null;
        }

        public bool Aborted => this.aborted;

        /// <summary>
        /// Does nothing unless a thread has been started; otherwise it raises the stop flag, asks
        /// the renderer to cancel, waits for the thread and the queue, and through Join rethrows
        /// the first collected worker exception.
        /// </summary>
        public void Abort()
        {
            if (this.thread is not null)
            {
                this.threadShouldStop = true;
                var cancelable = (IEffectRenderer)this.effectRenderer;
                if (cancelable != null)
                {
                    try
                    {
                        cancelable.CancelRendering();
                    }
                    catch (Exception ex)
                    {
                        // Cancellation failures are swallowed unless critical and not
                        // out-of-memory, so a failing cancel doesn't skip the waits below.
                        if (ex.IsCriticalNonOomException())
                        {
                            throw;
                        }
                    }
                }

                this.Join();
                this.threadPool?.Join();
            }
        }

        /// <summary>
        /// Sends the same stop signals as Abort but returns at once without waiting or draining
        /// exceptions; a later Join or Abort does that.
        /// </summary>
        public void AbortAsync()
        {
            this.threadShouldStop = true;
            var cancelable = (IEffectRenderer)this.effectRenderer;
            if (cancelable != null)
            {
                try
                {
                    cancelable.CancelRendering();
                }
                catch (Exception ex)
                {
                    if (ex.IsCriticalNonOomException())
                    {
                        throw;
                    }
                }
            }
        }

        public void Join()
        {
            this.thread?.Join();
            DrainExceptions();
        }

        /// <summary>
        /// Only the first collected exception becomes the inner exception of the
        /// WorkerThreadException; the rest are cleared with it.
        /// </summary>
        private void DrainExceptions()
        {
            if (exceptions.Count > 0)
            {
                Exception first = exceptions[0];
                exceptions.Clear();
                throw new WorkerThreadException("Worker thread threw an exception", first);
            }
        }

        /// <summary>
        /// Shared by all work items of one run; its counter hands out tile indices so each tile is
        /// rendered once, whichever item or thread runs it.
        /// </summary>
        private sealed class RendererContext
        {
            private readonly EffectDriver<TEffectRenderer> driver;
            /// <summary>
            /// Starts at -1 so the first Interlocked.Increment yields tile 0.
            /// </summary>
            private int nextTileIndex = -1;

            public RendererContext(EffectDriver<TEffectRenderer> driver)
            {
                this.driver = driver;
            }

            /// <summary>
            /// With 3 tiles the increments return 0, 1 and 2 and those tiles render; a fourth call
            /// gets 3, which exceeds maxTileIndex 2, so it returns false without rendering.
            /// </summary>
            public bool RenderNextTile()
            {
                if (driver.threadShouldStop)
                {
                    // A stop seen here cancels the renderer and marks the run as aborted.
                    driver.effectRenderer.CancelRendering();
                    driver.aborted = true;
                    return false;
                }

                int maxTileIndex = driver.TileCount - 1;
                int tileIndex = Interlocked.Increment(ref nextTileIndex);

                if (tileIndex > maxTileIndex)
                {
                    return false;
                }

                RenderTile(tileIndex);
                return true;
            }

            private void RenderTile(int tileIndex)
            {
                PooledNativeList<RectInt32> tileRegion = driver.TileRegions[tileIndex];
                driver.RenderWithClipMask(tileRegion, driver.lazyClipMaskSource);

                // No progress event is raised once a stop is requested, even though this tile was
                // rendered.
                if (!driver.threadShouldStop)
                {
                    driver.OnRenderedTile(new RenderedTileEventArgs(driver.TileRegions[tileIndex], driver.TileCount, tileIndex));
                }
            }
        }

        /// <summary>
        /// Returns all scans unchanged when the schedule is None or no clip rect is given;
        /// otherwise each scan is clipped to the rect and the result gathered into a pooled list.
        /// </summary>
        private IReadOnlyList<RectInt32> GetRenderScansLazy(ILockedBitmap<ColorBgra32> dstBitmap, Result<IReadOnlyList<RectInt32>> lazyRenderScans, in RectInt32? renderScansClipRect)
        {
            var allRenderScans = this.lazyAllRenderScans.Value;

            if (this.effectRenderInfo.Schedule == BitmapEffectRenderingSchedule.None)
            {
                return allRenderScans;
            }

            if (renderScansClipRect.HasValue)
            {
                return RectInt32Util
                    .ClipToRect(allRenderScans, renderScansClipRect.Value)
                    .ToPooledNativeList();
            }
            else
            {
                return allRenderScans;
            }
        }

        private PooledArrayList<PooledNativeList<RectInt32>> GetTileRegionsLazy()
        {
            // The renderer splits the render scans into per-tile rect lists; the number of lists
            // is TileCount.
            return this.effectRenderer.GetRenderingSchedule(this.lazyRenderScans.Value);
        }

        private IBitmapSource<ColorAlpha8> GetClipMaskSourceLazy()
        {
            // Effects that handle the mask themselves get no mask source; all others get the
            // selection's mask bitmap.
            var brf = this.effectRenderInfo.Flags;
            if (brf.HasFlag(BitmapEffectRenderingFlags.IsClipMaskAware) || brf.HasFlag(BitmapEffectRenderingFlags.ManuallyApplyMask))
            {
                return null;
            }

            var selection = this.effect.Environment.Selection;
            var maskBitmapLazy = selection.MaskBitmapLazyInternal;
            var maskBitmap = maskBitmapLazy.Value;

            return maskBitmap;
        }
    }
}
