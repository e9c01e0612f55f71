/*
 * Builds the radial blur as a chain of Direct2D effect nodes, which is torn down and rebuilt
 * whenever the token changes. OnCreateOutput reads the angle and quality and makes one rotation
 * node for each copy. It folds each copy into a running-average node and returns the last node as
 * the output. Every node it creates goes into the effects list, which owns them. FreeEffects
 * disposes the whole list, both before a rebuild and when device resources are invalidated.
 */
using System.Collections.Generic;
using PaintDotNet.Direct2D1;
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.PropertySystem;
using PaintDotNet.Rendering;

namespace PaintDotNet.Effects.Gpu
{
    /// <summary>
    /// Radial blur over Direct2D's built-in effects: copies of the image turned about its centre
    /// through the angle (0..360 degrees, spread evenly from -angle/2 to angle/2; 2D affine
    /// transform effects) are averaged (arithmetic composite effects, a running mean). The quality
    /// (1..5) sets the number of copies, 4 × quality + 1.
    /// </summary>
    [EffectCategory(EffectCategory.Effect)]
    internal sealed class RadialBlurGpuEffect
        : InternalPropertyBasedGpuImageEffect
    {
        // d2d1effects.h: D2D1_ARITHMETICCOMPOSITE_PROP_COEFFICIENTS
        private const int ArithmeticCoefficients = 0;

        /// <summary>
        /// Owns every node of the current chain, rotations and averages alike. The returned output
        /// is only the last node, but that node reads through all the others, so the whole list has
        /// to live as long as the output is in use.
        /// </summary>
        private readonly List<IDeviceEffect> effects = new();

        private enum PropertyNames
        {
            Angle,
            Quality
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
                new DoubleProperty(PropertyNames.Angle, 2, 0, 360),
                new Int32Property(PropertyNames.Quality, 2, 1, 5),
            ];

            return new PropertyCollection(props);
        }

        protected override void OnInvalidateDeviceResources()
        {
            FreeEffects();
            base.OnInvalidateDeviceResources();
        }

        private void FreeEffects()
        {
            foreach (IDeviceEffect effect in this.effects)
            {
                effect.Dispose();
            }

            this.effects.Clear();
        }

        protected override IDeviceImage OnCreateOutput(IDeviceContext deviceContext)
        {
            FreeEffects();

            float angle = (float)Token.GetProperty<DoubleProperty>(PropertyNames.Angle).Value;
            // Quality 1 gives 5 copies, the default 2 gives 9, and the maximum 5 gives 21.
            int count = (4 * Token.GetProperty<Int32Property>(PropertyNames.Quality).Value) + 1;
            SizeInt32 size = Environment.Document.Size;
            // Copies turn about the document's centre, not about the selection's centre.
            float centerX = size.Width / 2.0f;
            float centerY = size.Height / 2.0f;

            IDeviceImage mean = Environment.SourceImage;
            for (int i = 0; i < count; ++i)
            {
                // Angles are spread evenly from -angle/2 to +angle/2. With angle 10 and 9 copies
                // the step is 10/8 = 1.25, so i = 0 gives -5 and i = 8 gives +5. The count == 1
                // branch keeps count - 1 from becoming a zero divisor.
                float copyAngle = (count == 1) ? 0 : (-angle / 2) + (angle * i / (count - 1));
                // Each copy turns the untouched source image, never the previous copy. The hard
                // border mode makes samples from outside the source transparent instead of
                // repeating the edge pixels.
                IDeviceEffect turned = new AffineTransform2DEffect(deviceContext, Environment.SourceImage, Matrix3x2Float.RotationAt(copyAngle, centerX, centerY), borderMode: BorderMode.Hard);
                this.effects.Add(turned);

                if (i == 0)
                {
                    // A single copy is its own mean, so the first copy needs no averaging node.
                    mean = turned;
                    continue;
                }

                // mean ← mean × i / (i + 1) + copy / (i + 1)
                IDeviceEffect average = deviceContext.CreateEffect(DeviceEffectIDs.ArithmeticComposite);
                average.SetInput(0, mean);
                average.SetInput(1, turned);
                // The arithmetic composite computes C1·A·B + C2·A + C3·B + C4, with A the mean so
                // far and B the new copy. For i = 1 both get weight 1/2. For i = 2 the mean of two
                // gets 2/3 and the copy 1/3. After the last copy, every copy therefore has weight
                // 1/count.
                average.SetValue(ArithmeticCoefficients, DeviceEffectPropertyType.Vector4, new Vector4Float(0, i / (i + 1.0f), 1 / (i + 1.0f), 0));
                this.effects.Add(average);
                mean = average;
            }

            return mean;
        }

        protected override InspectTokenAction OnInspectTokenChanges(
            PropertyBasedEffectConfigToken? oldToken,
            PropertyBasedEffectConfigToken? newToken)
        {
            // Always rebuilds: quality changes how many nodes exist, and the angle is baked into
            // each rotation node when it is made.
            return InspectTokenAction.RecreateOutput;
        }
    }
}
