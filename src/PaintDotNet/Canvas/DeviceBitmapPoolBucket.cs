/*
 * Pools Direct2D device bitmaps for one device context, keyed by pixel size, so callers can reuse
 * them instead of creating new ones. Allocate looks up a bag for the requested size, reuses a
 * bitmap from it or creates one, and tags each new bitmap with the current generation. Return puts
 * a bitmap back only if its tag matches that generation and the pool is not disposed; otherwise it
 * disposes it. The lock guards only the size-to-bag dictionary; bags are taken and filled outside
 * it. Trimming ages the bags and disposes bitmaps from stale or unusual sizes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using PaintDotNet.Collections;
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Direct2D1;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using PaintDotNet.Runtime;
using Direct2D = PaintDotNet.Direct2D1;
using Immutable = System.Collections.Immutable;

namespace PaintDotNet.Canvas
{
    internal sealed class DeviceBitmapPoolBucket
        : RefTrackedObject,
        IDeviceBitmapPool,
        ITrimmable
    {
        private Direct2D::IDeviceContext? deviceContext;
        /// <summary>
        /// Private identity key for tagging bitmaps, so a tag set by another bucket never matches
        /// this one.
        /// </summary>
        private readonly object deviceContextGenerationKey = new();
        private readonly Lock poolSync = new();
        private readonly SnapshottableDictionary<SizeInt32, SoftConcurrentGenerationalBag<Direct2D::IDeviceBitmap>> pool = [];
        private readonly Direct2D::DevicePixelFormat bitmapPixelFormat;
        /// <summary>
        /// Kept boxed so the same object can be stored on each new bitmap through SetValue.
        /// </summary>
        private object deviceContextGenerationBoxedInt;

        public DeviceBitmapPoolBucket(
            Direct2D::IDeviceContext deviceContext,
            Direct2D::DevicePixelFormat bitmapPixelFormat)
        {
            this.deviceContext = deviceContext.CreateRef();
            this.deviceContextGenerationBoxedInt = Int32Util.GetBoxed(0);
            this.bitmapPixelFormat = bitmapPixelFormat;

            // Registers with the cleanup manager, which is what drives ITrimmable.Trim below.
            CleanupManager.RegisterTrimmableObject(this);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Pooled bitmaps are released only on explicit disposal; the device context
                // reference is freed in both cases.
                Clear();
            }

            DisposableUtil.Free(ref this.deviceContext, disposing);

            base.Dispose(disposing);
        }

        public Direct2D::IDeviceContext DeviceContext => deviceContext.NotNull();

        /// <summary>
        /// Bitmaps tagged with the old value stop matching in Return, so they are disposed when
        /// handed back instead of being pooled.
        /// </summary>
        private void IncrementDeviceContextGeneration()
        {
            deviceContextGenerationBoxedInt = Int32Util.GetBoxed((int)deviceContextGenerationBoxedInt + 1);
        }

        public void Clear()
        {
            using var _1 = Systrace.BeginEvent("DeviceBitmapPool::Clear");

            Immutable.ImmutableDictionary<SizeInt32, SoftConcurrentGenerationalBag<Direct2D::IDeviceBitmap>> snapshot;

            // The snapshot is taken and the map emptied under one lock, so no concurrent Return or
            // Allocate sees a half-cleared pool.
            using (poolSync.EnterScope())
            {
                snapshot = pool.GetSnapshot();
                pool.Clear();
            }

            if (!snapshot.IsEmpty)
            {
                IEnumerable<IDisposable> values = snapshot
                    .Values
                    .SelectMany(v => v.DetachItems());

                // Disposal runs asynchronously so Clear does not wait on it.
                DisposableUtil.FreeItemsAsync(values);
            }
        }

        public Direct2D::IDeviceBitmap Allocate(IBitmap source, DeviceBitmapAllocateMode sizeMode)
        {
            if (this.deviceContext is null)
            {
                string message = "DeviceContext has not been set";
                throw new InvalidOperationException(message);
            }

            if (this.deviceContext.IsSoftwareContext())
            {
                // Software contexts bypass the pool: the shared bitmap gets no generation tag, so
                // Return and WasAllocatedBy treat it as foreign and Return disposes it.
                return this.deviceContext.CreateSharedBitmap(source, new Direct2D::SharedBitmapProperties(this.bitmapPixelFormat, 96.0f, 96.0f));
            }

            SizeInt32 sourceSize = source.Size;
            SizeInt32 allocSize;

            switch (sizeMode)
            {
                case DeviceBitmapAllocateMode.ExactSize:
                    allocSize = sourceSize;
                    break;

                // Rounding spreads many source sizes over fewer bags; e.g. a 300x200 source maps
                // to the bag keyed by Pow2RoundUp of each side, such as 512x256.
                case DeviceBitmapAllocateMode.Pow2RoundUpSize:
                    allocSize = new SizeInt32(
                            Int32Util.Pow2RoundUp(sourceSize.Width),
                            Int32Util.Pow2RoundUp(sourceSize.Height));
                    break;

                default:
                    throw ExceptionUtil.InvalidEnumArgumentException(sizeMode, nameof(sizeMode));
            }

            SoftConcurrentGenerationalBag<Direct2D::IDeviceBitmap>? bag;

            using (poolSync.EnterScope())
            {
                pool.TryGetValue(allocSize, out bag);
            }

            Direct2D::IDeviceBitmap? deviceBitmap = null;

            if (bag is not null)
            {
                // The bag is used outside the lock because only the dictionary needs it; a failed
                // take falls through to creating a new bitmap.
                bag.TryTake(out deviceBitmap);
            }

            if (deviceBitmap is null)
            {
                // When no rounding changed the size, the bitmap is created straight from the
                // source; otherwise an empty bitmap of the larger size is created and the source
                // is copied in.
                if (allocSize == sourceSize)
                {
                    using var _ = Systrace.BeginEvent("CreateBitmap");
                    deviceBitmap = this.deviceContext.CreateBitmap(source, new Direct2D::BitmapProperties(this.bitmapPixelFormat, 96.0f, 96.0f));
                }
                else
                {
                    using (Systrace.BeginEvent("CreateBitmap"))
                    {
                        deviceBitmap = this.deviceContext.CreateBitmap(allocSize, new Direct2D::BitmapProperties(this.bitmapPixelFormat, 96.0f, 96.0f));
                    }

                    using var _ = Systrace.BeginEvent("CopyFromBitmap");
                    deviceBitmap.CopyFromBitmap(null, source, null);
                }

                // Only newly created bitmaps are tagged; a reused bitmap already carries a tag
                // that matched when it was returned.
                deviceBitmap.SetValue(this.deviceContextGenerationKey, this.deviceContextGenerationBoxedInt);
            }
            else
            {
                using var _ = Systrace.BeginEvent("CopyFromBitmap");
                // A reused bitmap holds the previous user's pixels, so the source is copied over
                // it.
                deviceBitmap.CopyFromBitmap(null, source, null);
            }

            return deviceBitmap;
        }

        public void Return(Direct2D::IDeviceBitmap bitmap)
        {
            Validate.IsNotNull(bitmap);

            // Untagged, foreign or stale-generation bitmaps, and any returned after disposal, are
            // disposed rather than pooled.
            if (!this.IsDisposed &&
                bitmap.TryGetValue(this.deviceContextGenerationKey, out int generation) &&
                generation == (int)this.deviceContextGenerationBoxedInt)
            {
                SizeInt32 pixelSize = bitmap.PixelSize;
                SoftConcurrentGenerationalBag<Direct2D::IDeviceBitmap>? bag;

                using (poolSync.EnterScope())
                {
                    if (!pool.TryGetValue(pixelSize, out bag))
                    {
                        // Bags are created lazily, keyed by the bitmap's actual pixel size, which
                        // is the rounded size for pooled allocations.
                        bag = new SoftConcurrentGenerationalBag<Direct2D::IDeviceBitmap>(false);
                        pool.Add(pixelSize, bag);
                    }
                }

                // The bag may refuse the item; the bitmap is then disposed so it is not leaked.
                if (!bag.TryAdd(bitmap))
                {
                    bitmap.Dispose();
                }
            }
            else
            {
                bitmap.Dispose();
            }
        }

        public bool WasAllocatedBy(Direct2D::IDeviceBitmap deviceBitmap)
        {
            Validate.IsNotNull(deviceBitmap);

            // Checks only that the tag exists, not its generation, so stale bitmaps from this
            // bucket still count, while software shared bitmaps do not.
            return deviceBitmap.TryGetValue(this.deviceContextGenerationKey, out int _);
        }

        void ITrimmable.Trim(TrimMode trimMode)
        {
            if (trimMode == TrimMode.Normal)
            {
                Immutable.ImmutableDictionary<SizeInt32, SoftConcurrentGenerationalBag<Direct2D::IDeviceBitmap>> snapshot;

                using (poolSync.EnterScope())
                {
                    snapshot = pool.GetSnapshot();
                }

                foreach (var kvp in snapshot)
                {
                    (SizeInt32 size, SoftConcurrentGenerationalBag<Direct2D::IDeviceBitmap> bag) = kvp;
                    int generationCount = bag.AdvanceGeneration();

                    if (generationCount == 3)
                    {
                        // Only square sizes whose width Pow2RoundUp leaves unchanged survive; e.g.
                        // 256x256 is kept, while 300x200 and 100x100 are removed when their bag
                        // reports a count of 3.
                        bool shouldRemove = size.Width != size.Height || size.Width != Int32Util.Pow2RoundUp(size.Width);

                        if (shouldRemove)
                        {
                            using (poolSync.EnterScope())
                            {
                                // The bag leaves the map first, so later Returns create a fresh
                                // bag rather than refilling this one while it is drained.
                                pool.Remove(size);
                            }

                            while (bag.TryTake(out Direct2D::IDeviceBitmap? deviceBitmap))
                            {
                                deviceBitmap.Dispose();
                            }
                        }
                    }
                }
            }
            else if (trimMode == TrimMode.Aggressive)
            {
                Immutable.ImmutableDictionary<SizeInt32, SoftConcurrentGenerationalBag<Direct2D::IDeviceBitmap>> snapshot;

                using (poolSync.EnterScope())
                {
                    snapshot = pool.GetSnapshot();
                    // Aggressive trimming empties every bag regardless of size or age and disposes
                    // the bitmaps synchronously, unlike Clear.
                    pool.Clear();
                }

                foreach (var kvp in snapshot)
                {
                    (SizeInt32 size, SoftConcurrentGenerationalBag<Direct2D::IDeviceBitmap> bag) = kvp;

                    while (bag.TryTake(out Direct2D::IDeviceBitmap? deviceBitmap))
                    {
                        deviceBitmap.Dispose();
                    }
                }
            }
            else
            {
                throw ExceptionUtil.InvalidEnumArgumentException(trimMode, nameof(trimMode));
            }
        }
    }
}
