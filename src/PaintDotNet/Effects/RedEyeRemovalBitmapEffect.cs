/*
 * Applies a red-eye correction over the current selection using the red-eye correction effect from
 * GDI+. It first checks whether that GDI+ effect can be created at all. It exposes a single
 * strength setting from 1 to 5. To render, it copies the source into the output and groups the
 * selection's scan rectangles into clusters of touching scans. It then passes each cluster's
 * bounding rectangle and the strength to RenderRedEyeCorrection, and finally combines source and
 * output through the selection mask.
 */
using PaintDotNet.Collections;
using PaintDotNet.Imaging;
using PaintDotNet.IndirectUI;
using PaintDotNet.PropertySystem;
using PaintDotNet.Rendering;
using PaintDotNet.Resources;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using TerraFX.Interop.Gdiplus;
using GdiplusApi = TerraFX.Interop.Gdiplus.Gdiplus;

namespace PaintDotNet.Effects
{
    internal sealed partial class RedEyeRemovalBitmapEffect
        : InternalPropertyBasedBitmapEffect
    {
        private enum PropertyNames
        {
            Strength,
        }

        /// <summary>
        /// Computed once, when the type is initialized, by actually trying to create the GDI+
        /// effect.
        /// </summary>
        public static bool IsComponentAvailable { get; } = GetIsComponentAvailable();

        private static unsafe bool GetIsComponentAvailable()
        {
            // Starts as null so the finally block can tell whether GDI+ actually produced an
            // effect that must be freed.
            CGpEffect* gpEffect = null;

            try
            {
                // Any status other than Ok counts as unavailable; the created effect is only a
                // probe and is deleted in the finally block, whether this returns or throws.
                var status = GdiplusApi.GdipCreateEffect(GdiplusApi.RedEyeCorrectionEffectGuid, &gpEffect);
                return status == GpStatus.Ok;
            }
            finally
            {
                if (gpEffect != null)
                {
                    GdiplusApi.GdipDeleteEffect(gpEffect);
                }
            }
        }

        protected override PropertyCollection OnCreatePropertyCollection()
        {
            // Arguments are the name, the default of 3, the minimum of 1 and the maximum of 5.
            return new PropertyCollection(new List<Property>()
            {
                new Int32Property(PropertyNames.Strength, 3, 1, 5)
            });
        }

        protected override ControlInfo OnCreateConfigUI(PropertyCollection props)
        {
            var info = CreateDefaultConfigUI(props);
            var strengthControlName = PropertyNames.Strength;
            // Label and usage hint come from string resources; tick marks are hidden on the
            // strength control.
            info.SetPropertyControlValue(strengthControlName, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("RedEyeRemoveEffect.ConfigDialog.StrengthLabel"));
            info.SetPropertyControlValue(strengthControlName, ControlInfoPropertyNames.ShowTickMarks, false);
            info.SetPropertyControlValue(strengthControlName, ControlInfoPropertyNames.Description, PdnResources.GetString("RedEyeRemoveEffect.ConfigDialog.UsageHintLabel"));
            return info;
        }

        protected override void OnInitializeRenderInfo(IBitmapEffectRenderInfo renderInfo)
        {
            renderInfo.Schedule = BitmapEffectRenderingSchedule.None;
            // Output is requested as Bgra32, matching the Bgra32 locks and source bitmap used in
            // OnRender.
            renderInfo.OutputPixelFormat = PixelFormats.Bgra32;
            renderInfo.Flags |= BitmapEffectRenderingFlags.InvokeOnSetRenderInfo;
            base.OnInitializeRenderInfo(renderInfo);
        }

        private static bool AreTouching(RectInt32 a, RectInt32 b)
        {
            // Grows a by one pixel on each side, so b counts as touching when it overlaps a,
            // shares an edge with it or meets it only diagonally, but not when a one-pixel gap
            // separates them.
            var aInflated = RectInt32.Inflate(a, 1, 1);
            var intersect = RectInt32.Intersect(aInflated, b);
            return intersect.HasArea;
        }

        /// <summary>
        /// True only when a corner of a lands exactly on the opposite corner of b, in any of the
        /// four diagonal directions.
        /// </summary>
        public static bool AreCornersTouching(RectInt32 a, RectInt32 b)
        {
            if (a.Left == b.Right && a.Top == b.Bottom)
            {
                return true;
            }
            else if (a.Right == b.Left && a.Top == b.Bottom)
            {
                return true;
            }
            else if (a.Left == b.Right && a.Bottom == b.Top)
            {
                return true;
            }
            else if (a.Right == b.Left && a.Bottom == b.Top)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        protected override void OnRender(IBitmapEffectOutput output)
        {
            var strength = Token.GetProperty<Int32Property>(PropertyNames.Strength).Value;

            using (var src = Environment.GetSourceBitmapBgra32())
            {
                var selectionMask = Environment.Selection.MaskBitmap;

                using (var dstLock = output.LockBgra32())
                using (var srcLock = src.Lock(output.Bounds))
                using (var maskLock = selectionMask.Lock(output.Bounds))
                {
                    var unionScans = Environment.Selection.RenderScans;

                    // The whole output starts as an exact copy of the source, so pixels that no
                    // cluster covers keep their source values.
                    srcLock.AsRegionPtr().CopyTo(dstLock.AsRegionPtr());

                    // This loop creates the unions of the scans that touch each other.

                    using var unionSet = PooledArrayList<PooledNativeList<RectInt32>>.Get();
                    // Runs in step with unionSet: boundsSet[i] is always the union of every
                    // rectangle in unionSet[i], so both lists must be added to and removed from at
                    // the same index.
                    using var boundsSet = PooledNativeList<RectInt32>.Get();

                    // Seeds the first cluster with the first scan; this requires RenderScans to
                    // hold at least one rectangle.
                    unionSet.Add(PooledNativeList<RectInt32>.Get());
                    unionSet[0].Add(unionScans[0]);
                    boundsSet.Add(unionScans[0]);

                    foreach (var scan in unionScans.Skip(1))
                    {
                        int? foundIndex = null;

                        for (int i = 0; i < unionSet.Count; ++i)
                        {
                            // The cheap test against the cluster's bounds skips clusters that are
                            // far away before checking each of their members.
                            if (AreTouching(scan, boundsSet[i]))
                            {
                                var set = unionSet[i];

                                for (int j = 0; j < set.Count; ++j)
                                {
                                    if (AreTouching(scan, set[j]))
                                    {
                                        // The first cluster the scan touches takes it in. Any
                                        // later cluster it also touches is merged into that first
                                        // one and removed. For example, if the scan bridges
                                        // clusters 0 and 2, it joins cluster 0, and then cluster
                                        // 2's members and bounds are moved into cluster 0.
                                        if (foundIndex is null)
                                        {
                                            foundIndex = i;
                                            set.Add(scan);
                                            boundsSet[i] = RectInt32.Union(boundsSet[i], scan);
                                            break;
                                        }
                                        else
                                        {
                                            unionSet[foundIndex.Value].AddRange(set);
                                            boundsSet[foundIndex.Value] = RectInt32.Union(boundsSet[foundIndex.Value], boundsSet[i]);
                                            unionSet.RemoveAt(i);
                                            boundsSet.RemoveAt(i);
                                            // Removing at i shifts the next cluster into slot i,
                                            // so the decrement keeps the loop from skipping it.
                                            --i;
                                            break;
                                        }
                                    }
                                }
                            }
                        }

                        // A scan that touches no cluster starts a new cluster of its own.
                        if (foundIndex is null)
                        {
                            var newSet = PooledNativeList<RectInt32>.Get();
                            newSet.Add(scan);
                            unionSet.Add(newSet);
                            boundsSet.Add(scan);
                        }
                    }

                    // Only each cluster's bounding rectangle is passed on, not its individual
                    // scans, together with the chosen strength.
                    RenderRedEyeCorrection(
                        dstLock.AsRegionPtr(),
                        srcLock.AsRegionPtr(),
                        boundsSet,
                        strength);

                    // Runs after the correction, so the selection mask decides how the corrected
                    // output and the source are combined across each cluster rectangle.
                    PixelKernels.Underwrite(
                        srcLock.AsRegionPtr(),
                        dstLock.AsRegionPtr(),
                        maskLock.AsRegionPtr());
                }
            }
        }

        /// <summary>
        /// Turns any status other than Ok into an ExternalException, with the GDI+ status as its
        /// error code.
        /// </summary>
        private static void ThrowIfFailed(GpStatus status)
        {
            if (status != GpStatus.Ok)
            {
                throw new ExternalException($"GDI+ error {status}", (int)status);
            }
        }

        private static void AssertIfFailed(GpStatus status)
        {
        }
    }
}
