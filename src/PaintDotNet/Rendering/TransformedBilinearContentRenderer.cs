/*
 * Draws a BGRA bitmap under an invertible affine matrix into a destination tile, along with a
 * coverage mask. The constructor locks the bitmap for reading and precomputes, in 64-bit fixed
 * point with 24 fractional bits, the source position that the first destination pixel center maps
 * back to. It also precomputes how that position moves per destination step in x and in y.
 * OnRender first renders the mask through a Direct2D helper. If that reports something to draw, it
 * dispatches content rendering by gamma mode; otherwise it clears the content.
 */
using System;
using System.Threading;
using PaintDotNet.Diagnostics;
using PaintDotNet.Direct2D1;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using PaintDotNet.Threading;

namespace PaintDotNet.Rendering
{
    internal sealed partial class TransformedBilinearContentRenderer
        : CancellableMaskedRendererBgraBase
    {
        /// <summary>
        /// 24 fractional bits, so 1.0 is 16777216.
        /// </summary>
        private const int fpFactorLog2 = 24;
        private const long fpFactor64 = 1L << fpFactorLog2;
        /// <summary>
        /// Masks the fractional part of a fixed-point value.
        /// </summary>
        private const long fpFracMask64 = fpFactor64 - 1;

        public TransformedBilinearContentRenderer(
            SizeInt32 size,
            IBitmap<ColorBgra32> content,
            RectInt32 srcCoverageBounds,
            bool enableCoverageMaskAntialiasing,
            Matrix3x2Double matrix,
            GammaMode gammaMode)
            : base(
                  size.Width,
                  size.Height,
                  true)
        {
            // The matrix must be invertible because the constructor maps destination points back
            // into the source with the inverse.
            Validate.Begin()
                .IsPositive(size.Width, $"{nameof(size)}.{nameof(size.Width)}")
                .IsPositive(size.Height, $"{nameof(size)}.{nameof(size.Height)}")
                .IsTrue(matrix.HasInverse, $"{nameof(matrix)}.{nameof(matrix.HasInverse)}")
                .Check();

            this.size = size;
            this.srcCoverageBounds = srcCoverageBounds;
            this.enableCoverageMaskAntialiasing = enableCoverageMaskAntialiasing;
            this.contentRef = content.CreateRefT();
            // The read lock is held in a field, so the content pointer stays usable for as long as
            // this renderer uses it.
            this.contentLock = content.Lock(BitmapLockOptions.Read);
            this.content = this.contentLock.AsRegionPtr();
            this.matrixHelper = new Matrix3x2DoubleHelper(matrix);
            this.gammaMode = gammaMode;

            // Centers of destination pixels (0,0), (0,1) and (1,0). Their inverse images give an
            // origin and the two step vectors.
            Point2Double pDstCenter1 = new Point2Double(0.5, 0.5);
            Point2Double pDstCenter2 = new Point2Double(0.5, 1.5);
            Point2Double pDstCenter3 = new Point2Double(1.5, 0.5);
            Point2Double invTransformedPointSrcCenter1 = matrixHelper.Inverse.Transform(pDstCenter1);
            Point2Double invTransformedPointSrcCenter2 = matrixHelper.Inverse.Transform(pDstCenter2);
            Point2Double invTransformedPointSrcCenter3 = matrixHelper.Inverse.Transform(pDstCenter3);

            // Subtracting 0.5 turns each inverse-mapped center into a position measured from
            // source pixel corners. For example, under identity, center (0.5, 0.5) becomes (0, 0).
            Point2Double pSrcOffset1 = new Point2Double(
                invTransformedPointSrcCenter1.X - 0.5,
                invTransformedPointSrcCenter1.Y - 0.5);
            Point2Double pSrcOffset2 = new Point2Double(
                invTransformedPointSrcCenter2.X - 0.5,
                invTransformedPointSrcCenter2.Y - 0.5);
            Point2Double pSrcOffset3 = new Point2Double(
                invTransformedPointSrcCenter3.X - 0.5,
                invTransformedPointSrcCenter3.Y - 0.5);

            // Convert to fixed point
            double tempOriginX = pSrcOffset1.X * fpFactor64;
            double tempOriginY = pSrcOffset1.Y * fpFactor64;

            // Clamping keeps extreme matrices from overflowing the conversion to long. Under a 2x
            // upscale, (0.5, 0.5) maps to (0.25, 0.25), giving an origin of -0.25 * 2^24 =
            // -4194304.
            this.srcOffsetOriginXFp = DoubleUtil.ClampToInt64(tempOriginX);
            this.srcOffsetOriginYFp = DoubleUtil.ClampToInt64(tempOriginY);

            // Convert to fixed point
            double dxPerDx = (pSrcOffset3.X - pSrcOffset1.X);
            double dxPerDy = (pSrcOffset3.Y - pSrcOffset1.Y);
            double dyPerDx = (pSrcOffset2.X - pSrcOffset1.X);
            double dyPerDy = (pSrcOffset2.Y - pSrcOffset1.Y);
            double tempdxPerDx = dxPerDx * fpFactor64;
            double tempdxPerDy = dxPerDy * fpFactor64;
            double tempdyPerDx = dyPerDx * fpFactor64;
            double tempdyPerDy = dyPerDy * fpFactor64;

            this.srcOffsetDxDxFp = DoubleUtil.ClampToInt64(tempdxPerDx);
            // This field takes the source y change per destination x step, and the next one takes
            // the source x change per destination y step.
            this.srcOffsetDyDxFp = DoubleUtil.ClampToInt64(tempdxPerDy);
            this.srcOffsetDxDyFp = DoubleUtil.ClampToInt64(tempdyPerDx);
            this.srcOffsetDyDyFp = DoubleUtil.ClampToInt64(tempdyPerDy);

            // Lets the mask helper poll this renderer's cancellation state.
            this.cancelToken = CancellationTokenUtil.Create(() => IsCancellationRequested);
        }

        private readonly SizeInt32 size;
        private readonly IBitmap<ColorBgra32> contentRef;
        private readonly IBitmapLock<ColorBgra32> contentLock;
        private readonly RegionPtr<ColorBgra32> content;
        private readonly RectInt32 srcCoverageBounds;
        private readonly bool enableCoverageMaskAntialiasing;
        private readonly Matrix3x2DoubleHelper matrixHelper;
        private readonly GammaMode gammaMode;
        private readonly long srcOffsetOriginXFp;
        private readonly long srcOffsetOriginYFp;
        private readonly long srcOffsetDxDxFp;
        private readonly long srcOffsetDyDxFp;
        private readonly long srcOffsetDxDyFp;
        private readonly long srcOffsetDyDyFp;
        private readonly ICancellationToken cancelToken;

        protected override void OnRender(RegionPtr<ColorBgra> dstContent, RegionPtr<ColorAlpha8>? dstMask, Point2Int32 renderOffset)
        {
            ThrowIfCancellationRequested();

            // The mask is assumed to be present. Content is computed only when RenderMask returns
            // true; otherwise the content tile is zeroed.
            if (RenderMask(dstMask!.Value, renderOffset))
            {
                ThrowIfCancellationRequested();

                switch (gammaMode)
                {
                    case GammaMode.Linear:
                        RenderContentLinear(dstContent, renderOffset);
                        break;

                    case GammaMode.Companded:
                        RenderContentCompanded(dstContent, renderOffset);
                        break;

                    default:
                        // Gamma modes other than Linear and Companded are treated as an internal
                        // error.
                        throw new InternalErrorException(ExceptionUtil.InvalidEnumArgumentException(gammaMode, $"this.{nameof(gammaMode)}"));
                }
            }
            else
            {
                ThrowIfCancellationRequested();
                dstContent.Clear();
            }
        }

        private bool RenderMask(RegionPtr<ColorAlpha8> dstMask, Point2Int32 renderOffset)
        {
            // Uses the per-thread Direct2D factory, and uses per-primitive antialiasing only when
            // coverage-mask antialiasing was requested, otherwise aliased edges.
            return TransformRendererHelper.RenderMask(
                Direct2DFactory.PerThread,
                dstMask,
                renderOffset,
                this.srcCoverageBounds,
                this.enableCoverageMaskAntialiasing ? AntialiasMode.PerPrimitive : AntialiasMode.Aliased,
                this.matrixHelper,
                this.cancelToken);
        }
    }
}
