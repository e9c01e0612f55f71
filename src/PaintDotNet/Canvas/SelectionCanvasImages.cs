/*
 * Builds and caches the Direct2D images that draw a selection on the canvas: a filled interior and
 * one dashed outline image per outline animation frame. Each image is a pixel-shader effect over a
 * mask taken from the shared ISelectionMaskImages and tinted with colors from the drawing
 * parameters. Images are created on first request for a device context and kept until
 * InvalidateDeviceResources or Dispose frees them, and each Get call returns a separate reference
 * from CreateRef. The two nested shaders do the per-pixel work: one scales a constant color by
 * mask alpha, the other splits the solid outline into two colors where the dash mask is set.
 */
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;
using PaintDotNet.Diagnostics;
using PaintDotNet.Direct2D1;
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.Imaging;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Canvas
{
    internal sealed partial class SelectionCanvasImages
        : Disposable
    {
        private ICanvasColorContext canvasColorContext;

        private ISelectionMaskImages maskImages;

        private IDeviceImage? interiorImage;
        /// <summary>
        /// One cached slot per animation frame, sized in the constructor from
        /// OutlineAnimationFrameCount; slots start null and are filled as frames are requested.
        /// </summary>
        private IDeviceImage?[] dashedOutlineImages;

        public SelectionCanvasImages(
            ICanvasColorContext canvasColorContext,
            SelectionDrawingParameters drawingParams,
            ISelectionMaskImages selectionMaskImages)
        {
            Validate.Begin()
                .IsNotNull(drawingParams, nameof(drawingParams))
                .IsNotNullOrDisposed(selectionMaskImages, nameof(selectionMaskImages))
                .Check();

            // Takes its own references on the color context and mask images, which Dispose
            // releases.
            this.canvasColorContext = canvasColorContext.CreateRef();
            this.DrawingParameters = drawingParams;

            this.maskImages = selectionMaskImages.CreateRef();

            // RenderParameters reads through maskImages, so maskImages must be assigned before
            // this line.
            int frameCount = this.RenderParameters.OutlineAnimationFrameCount;
            this.dashedOutlineImages = new IDeviceImage[frameCount];

            GC.SuppressFinalize(this);
        }

        protected override void Dispose(bool disposing)
        {
            // The held references get the disposing flag, while the cached device images are freed
            // only on the disposing path.
            DisposableUtil.Free(ref this.canvasColorContext, disposing);
            DisposableUtil.Free(ref this.maskImages, disposing);

            if (disposing)
            {
                this.InvalidateDeviceResources();
            }

            base.Dispose(disposing);
        }

        public SelectionDrawingParameters DrawingParameters { get; }
        public SelectionRenderParameters RenderParameters => this.maskImages.RenderParameters;

        /// <summary>
        /// Frees the cached interior and per-frame images so later Get calls can rebuild them, for
        /// example against a new device; the array keeps its length.
        /// </summary>
        public void InvalidateDeviceResources()
        {
            DisposableUtil.Free(ref this.interiorImage);
            DisposableUtil.FreeContents(this.dashedOutlineImages);
        }

        public IDeviceImage GetInteriorImage(
            IDeviceContext deviceContext)
        {
            if (this.interiorImage is null)
            {
                // The local mask reference is disposed as soon as the effect has been given it as
                // input.
                using (IDeviceImage interiorMask = this.maskImages.GetInteriorMask())
                {
                    this.interiorImage = this.CreateSolidColorOpacityMaskImage(deviceContext, this.DrawingParameters.InteriorColor, interiorMask);
                }
            }

            // Returns a new reference so the cache keeps its own and the image survives until
            // invalidation.
            return this.interiorImage.CreateRef();
        }

        public IDeviceImage GetDashedOutlineImage(
            IDeviceContext deviceContext,
            int frameIndex)
        {
            // frameIndex must lie in 0 to frameCount - 1, or the array access throws
            // IndexOutOfRangeException.
            if (this.dashedOutlineImages[frameIndex] is null)
            {
                // Colors are converted to premultiplied float so they can be bit-cast directly
                // into the shader's Float4 constants.
                ColorPrgba128Float dashColor1 = (ColorPrgba128Float)this.DrawingParameters.OutlineDash1Color;
                ColorPrgba128Float dashColor2 = (ColorPrgba128Float)this.DrawingParameters.OutlineDash2Color;

                using (IDeviceImage solidOutlineMask = this.maskImages.GetSolidOutlineMask())
                using (IDeviceImage dashedOutlineMask = this.maskImages.GetDashedOutlineMask(frameIndex))
                {
                    // Frames share the solid outline mask and differ only in the dashed mask for
                    // frameIndex.
                    PixelShaderEffect<CombinedDashOutlineShader> combinedShaderEffect = new(deviceContext);

                    combinedShaderEffect.SetInput(0, solidOutlineMask, true);
                    combinedShaderEffect.SetInput(1, dashedOutlineMask, true);
                    combinedShaderEffect.Properties.Constants.SetValue(new CombinedDashOutlineShader(
                        Unsafe.BitCast<ColorPrgba128Float, Float4>(dashColor1),
                        Unsafe.BitCast<ColorPrgba128Float, Float4>(dashColor2)));

                    this.dashedOutlineImages[frameIndex] = combinedShaderEffect;
                }
            }

            return this.dashedOutlineImages[frameIndex].CreateRef();
        }

        private IDeviceImage CreateSolidColorOpacityMaskImage(
            IDeviceContext deviceContext,
            LinearColorA color,
            IDeviceImage mask)
        {
            PixelShaderEffect<MaskedSolidColorShader> colorFillMaskEffect = new(deviceContext);
            colorFillMaskEffect.SetInput(0, mask, true);
            // Example: mask alpha 0.5 and premultiplied color (0.2, 0.4, 0.6, 0.8) give (0.1, 0.2,
            // 0.3, 0.4) at that pixel.
            colorFillMaskEffect.Properties.Constants.SetValue(new MaskedSolidColorShader(Unsafe.BitCast<ColorPrgba128Float, Float4>((ColorPrgba128Float)color)));

            return colorFillMaskEffect;
        }

        // this shader reads the alpha of .Input(0), i.e. the mask image, and multiplies the desired constant color by that alpha
        [D2DInputCount(1)]
        [D2DInputSimple(0)]
        [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
        [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
        [D2DGeneratedPixelShaderDescriptor]
        [AutoConstructor]
        internal readonly partial struct MaskedSolidColorShader
            : IPixelShader<MaskedSolidColorShader>
        {
            private readonly Float4 colorPrgba;

            public Float4 Execute()
            {
                // Only the mask's alpha is read; because the color is premultiplied, scaling all
                // four channels by alpha keeps the output premultiplied.
                float alpha = D2D.GetInput(0).A;
                return alpha * this.colorPrgba;
            }

            static IPixelShaderTransformImpl IPixelShader<MaskedSolidColorShader>.CreateTransform(in MaskedSolidColorShader shader)
            {
                return PixelShaderTransforms.CreateDefault(in shader);
            }
        }

        // this shader combines the solid outline mask in .Input(0) with the dashed outline mask in .Input(1):
        // where the dash is set the result is the second color, and the rest of the solid outline gets the first color
        [D2DInputCount(2)]
        [D2DInputSimple(0)]
        [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
        [D2DInputSimple(1)]
        [D2DInputDescription(1, D2D1Filter.MinMagMipPoint)]
        [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
        [D2DGeneratedPixelShaderDescriptor]
        [AutoConstructor]
        internal readonly partial struct CombinedDashOutlineShader
            : IPixelShader<CombinedDashOutlineShader>
        {
            private readonly Float4 dstColorPrgba; // solid outline
            private readonly Float4 srcColorPrgba; // dashed outline

            static IPixelShaderTransformImpl IPixelShader<CombinedDashOutlineShader>.CreateTransform(in CombinedDashOutlineShader shader)
            {
                return PixelShaderTransforms.CreateDefault(in shader);
            }

            public Float4 Execute()
            {
                // Example: solid alpha 1 and dash alpha 0.25 give dstAlpha 0.75 and output 0.75 of
                // the first color plus 0.25 of the second; where the dash alpha exceeds the solid
                // alpha, dstAlpha clamps to 0 and only the second color shows.
                float dstAlpha = Hlsl.Saturate(D2D.GetInput(0).A);
                float srcAlpha = Hlsl.Saturate(D2D.GetInput(1).A);

                dstAlpha = Hlsl.Saturate(dstAlpha - srcAlpha);

                return dstAlpha * dstColorPrgba + srcAlpha * srcColorPrgba;
            }
        }
    }
}
