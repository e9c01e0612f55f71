/*
 * Renders a Julia fractal through the PdnJuliaFractalEffect kernel. OnCreateOutput builds the
 * kernel once per device and sizes it to the document. After every token change, OnUpdateOutput
 * copies the four settings into that kernel, so it depends on OnCreateOutput having run first.
 * OnInvalidateDeviceResources releases the kernel when device resources are dropped, and the next
 * OnCreateOutput makes a new one.
 */
using System.Collections.Generic;
using PaintDotNet.Direct2D1;
using PaintDotNet.PropertySystem;
using PaintDotNet.Rendering;

namespace PaintDotNet.Effects.Gpu
{
    /// <summary>
    /// Renders a Julia set over the layer with PdnJuliaFractalEffect, sized to the document:
    /// factor (1..10), zoom (0..50), angle (-180..180 degrees) and quality (1..5 samples a side).
    /// </summary>
    [EffectCategory(EffectCategory.Effect)]
    internal sealed class JuliaFractalGpuEffect
        : InternalPropertyBasedGpuImageEffect
    {
        /// <summary>
        /// Set in OnCreateOutput and written to in OnUpdateOutput. It is the only device resource
        /// this class holds.
        /// </summary>
        private PdnJuliaFractalEffect? juliaEffect;

        private enum PropertyNames
        {
            Factor,
            Zoom,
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
            // Each entry gives the name, default, minimum and maximum. For example, Factor starts
            // at 4 and may range from 1 to 10, and Zoom may go down to 0.
            List<Property> props =
            [
                new Int32Property(PropertyNames.Factor, 4, 1, 10),
                new Int32Property(PropertyNames.Zoom, 1, 0, 50),
                new DoubleProperty(PropertyNames.Angle, 0, -180, 180),
                new Int32Property(PropertyNames.Quality, 2, 1, 5),
            ];

            return new PropertyCollection(props);
        }

        protected override void OnInvalidateDeviceResources()
        {
            // Releases the kernel before the base class drops its own device resources, so a stale
            // kernel is never reused on a new device.
            DisposableUtil.Free(ref this.juliaEffect);
            base.OnInvalidateDeviceResources();
        }

        protected override IDeviceImage OnCreateOutput(IDeviceContext deviceContext)
        {
            // The kernel covers the whole document size, whatever the selection.
            SizeInt32 size = Environment.Document.Size;
            this.juliaEffect = new PdnJuliaFractalEffect(deviceContext);
            this.juliaEffect.Properties.Size.SetValue(new Vector2Float(size.Width, size.Height));
            return this.juliaEffect;
        }

        protected override InspectTokenAction OnInspectTokenChanges(
            PropertyBasedEffectConfigToken? oldToken,
            PropertyBasedEffectConfigToken? newToken)
        {
            // Any token change, whatever setting it touches, only rewrites the kernel's properties
            // in OnUpdateOutput. The output graph is kept.
            return InspectTokenAction.UpdateOutput;
        }

        protected override void OnUpdateOutput(IDeviceContext deviceContext)
        {
            // The null-forgiving operator relies on OnCreateOutput having set the field before any
            // update.
            var props = this.juliaEffect!.Properties;
            props.Factor.SetValue(Token.GetProperty<Int32Property>(PropertyNames.Factor).Value);
            props.Zoom.SetValue(Token.GetProperty<Int32Property>(PropertyNames.Zoom).Value);
            // The token stores Angle as a double but the kernel takes a float, hence the narrowing
            // cast. A value of 45.0 passes through as 45f.
            props.Angle.SetValue((float)Token.GetProperty<DoubleProperty>(PropertyNames.Angle).Value);
            props.Quality.SetValue(Token.GetProperty<Int32Property>(PropertyNames.Quality).Value);
            base.OnUpdateOutput(deviceContext);
        }
    }
}
