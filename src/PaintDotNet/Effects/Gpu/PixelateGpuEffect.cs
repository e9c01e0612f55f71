/*
 * Pixelates the image with two built-in Direct2D scale effects. The first shrinks the source by
 * 1/cellSize, averaging many samples; the second grows the result back by cellSize using nearest
 * neighbour, so each cell shows one flat colour. Both effects are created once per device in
 * OnCreateOutput, with their interpolation and border modes fixed there. OnUpdateOutput changes
 * only the two scale factors, on every token change.
 */
using System.Collections.Generic;
using PaintDotNet.Direct2D1;
using PaintDotNet.PropertySystem;
using PaintDotNet.Rendering;

namespace PaintDotNet.Effects.Gpu
{
    /// <summary>
    /// Pixelate over Direct2D's built-in scale effect, twice: the image shrinks by the cell size
    /// (1..100 pixels) with multi-sample averaging, and grows back by it with nearest-neighbour
    /// sampling, so each cell takes one colour.
    /// </summary>
    [EffectCategory(EffectCategory.Effect)]
    internal sealed class PixelateGpuEffect
        : InternalPropertyBasedGpuImageEffect
    {
        // D2D1_SCALE_PROP_SCALE, _INTERPOLATION_MODE, _BORDER_MODE (d2d1effects.h) and their values
        private const int ScaleScale = 0;
        private const int ScaleInterpolationMode = 2;
        private const int ScaleBorderMode = 3;
        private const uint InterpolationNearestNeighbor = 0;
        private const uint InterpolationMultiSampleLinear = 3;
        private const uint BorderModeHard = 1;

        /// <summary>
        /// The shrink effect reads the source image; the grow effect reads the shrink effect and is
        /// the output.
        /// </summary>
        private IDeviceEffect? shrinkEffect;
        private IDeviceEffect? growEffect;

        private enum PropertyNames
        {
            CellSize
        }

        protected override void OnInitializeRenderInfo(IGpuImageEffectRenderInfo renderInfo)
        {
            renderInfo.ColorContext = GpuEffectColorContext.WorkingSpace;
            renderInfo.InputAlphaMode = GpuEffectAlphaMode.Premultiplied;
            renderInfo.OutputAlphaMode = GpuEffectAlphaMode.Premultiplied;
            base.OnInitializeRenderInfo(renderInfo);
        }

        protected override PropertyCollection OnCreatePropertyCollection()
        {
            List<Property> props =
            [
                new Int32Property(PropertyNames.CellSize, 2, 1, 100),
            ];

            return new PropertyCollection(props);
        }

        protected override void OnInvalidateDeviceResources()
        {
            // The grow effect, which takes the shrink effect as input, is freed first.
            DisposableUtil.Free(ref this.growEffect);
            DisposableUtil.Free(ref this.shrinkEffect);
            base.OnInvalidateDeviceResources();
        }

        protected override IDeviceImage OnCreateOutput(IDeviceContext deviceContext)
        {
            this.shrinkEffect = deviceContext.CreateEffect(DeviceEffectIDs.Scale);
            this.shrinkEffect.SetInput(0, Environment.SourceImage);
            this.shrinkEffect.SetValue(ScaleInterpolationMode, DeviceEffectPropertyType.Enum, InterpolationMultiSampleLinear);
            // Both scale effects use the hard border mode, so the edges of the scaled image are
            // not blended towards transparent.
            this.shrinkEffect.SetValue(ScaleBorderMode, DeviceEffectPropertyType.Enum, BorderModeHard);

            this.growEffect = deviceContext.CreateEffect(DeviceEffectIDs.Scale);
            this.growEffect.SetInput(0, this.shrinkEffect);
            // Nearest neighbour copies each shrunk pixel into a full cell without blending it with
            // its neighbours.
            this.growEffect.SetValue(ScaleInterpolationMode, DeviceEffectPropertyType.Enum, InterpolationNearestNeighbor);
            this.growEffect.SetValue(ScaleBorderMode, DeviceEffectPropertyType.Enum, BorderModeHard);
            return this.growEffect;
        }

        protected override InspectTokenAction OnInspectTokenChanges(
            PropertyBasedEffectConfigToken? oldToken,
            PropertyBasedEffectConfigToken? newToken)
        {
            return InspectTokenAction.UpdateOutput;
        }

        protected override void OnUpdateOutput(IDeviceContext deviceContext)
        {
            float cellSize = Token.GetProperty<Int32Property>(PropertyNames.CellSize).Value;
            // With a cell size of 4, the shrink scale is 0.25 and the grow scale is 4. A cell size
            // of 1 gives scale 1 both times.
            this.shrinkEffect!.SetValue(ScaleScale, DeviceEffectPropertyType.Vector2, new Vector2Float(1.0f / cellSize, 1.0f / cellSize));
            this.growEffect!.SetValue(ScaleScale, DeviceEffectPropertyType.Vector2, new Vector2Float(cellSize, cellSize));
            base.OnUpdateOutput(deviceContext);
        }
    }
}
