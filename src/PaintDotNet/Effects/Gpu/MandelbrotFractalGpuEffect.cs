/*
 * Renders the Mandelbrot set through the PdnMandelbrotFractalEffect kernel, sized to the document
 * and producing premultiplied output. OnCreateOutput builds the kernel once per device and fixes
 * its size and alpha mode. OnUpdateOutput then copies factor, zoom, angle and quality from the
 * token after every change, so it must come after OnCreateOutput. OnInvalidateDeviceResources
 * releases the kernel, and the next OnCreateOutput makes a new one.
 */
using System.Collections.Generic;
using PaintDotNet.Direct2D1;
using PaintDotNet.PropertySystem;
using PaintDotNet.Rendering;

namespace PaintDotNet.Effects.Gpu
{
    /// <summary>
    /// Renders the Mandelbrot set over the layer with PdnMandelbrotFractalEffect, sized to the
    /// document: factor (1..10), zoom (1..50), angle (-180..180 degrees) and quality (1..5, the
    /// kernel's supersampling).
    /// </summary>
    [EffectCategory(EffectCategory.Effect)]
    internal sealed class MandelbrotFractalGpuEffect
        : InternalPropertyBasedGpuImageEffect
    {
        /// <summary>
        /// Set in OnCreateOutput and updated in OnUpdateOutput. It is the only device resource this
        /// class holds.
        /// </summary>
        private PdnMandelbrotFractalEffect? mandelbrotEffect;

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
            // Each entry gives the name, default, minimum and maximum. Zoom starts at 10 and
            // cannot go below 1, while Factor starts at its minimum of 1.
            List<Property> props =
            [
                new Int32Property(PropertyNames.Factor, 1, 1, 10),
                new Int32Property(PropertyNames.Zoom, 10, 1, 50),
                new DoubleProperty(PropertyNames.Angle, 0, -180, 180),
                new Int32Property(PropertyNames.Quality, 2, 1, 5),
            ];

            return new PropertyCollection(props);
        }

        protected override void OnInvalidateDeviceResources()
        {
            // Releases the kernel before the base class drops its device resources.
            DisposableUtil.Free(ref this.mandelbrotEffect);
            base.OnInvalidateDeviceResources();
        }

        protected override IDeviceImage OnCreateOutput(IDeviceContext deviceContext)
        {
            // The kernel covers the whole document size, converted from integers to floats.
            SizeInt32 size = Environment.Document.Size;
            this.mandelbrotEffect = new PdnMandelbrotFractalEffect(deviceContext);
            this.mandelbrotEffect.Properties.Size.SetValue(new SizeFloat(size.Width, size.Height));
            // Premultiplied output agrees with the OutputAlphaMode set in OnInitializeRenderInfo.
            this.mandelbrotEffect.Properties.AlphaMode.SetValue(PdnMandelbrotFractalAlphaMode.Premultiplied);
            return this.mandelbrotEffect;
        }

        protected override InspectTokenAction OnInspectTokenChanges(
            PropertyBasedEffectConfigToken? oldToken,
            PropertyBasedEffectConfigToken? newToken)
        {
            // Any token change only rewrites the kernel's properties; the output graph is kept.
            return InspectTokenAction.UpdateOutput;
        }

        protected override void OnUpdateOutput(IDeviceContext deviceContext)
        {
            // The null-forgiving operator relies on OnCreateOutput having set the field first.
            var props = this.mandelbrotEffect!.Properties;
            props.Factor.SetValue(Token.GetProperty<Int32Property>(PropertyNames.Factor).Value);
            props.Zoom.SetValue(Token.GetProperty<Int32Property>(PropertyNames.Zoom).Value);
            // The token's double angle is narrowed to the float the kernel takes.
            props.Angle.SetValue((float)Token.GetProperty<DoubleProperty>(PropertyNames.Angle).Value);
            props.Quality.SetValue(Token.GetProperty<Int32Property>(PropertyNames.Quality).Value);
            base.OnUpdateOutput(deviceContext);
        }
    }
}
