/*
 * Chooses the color space a GPU effect works in, held as four shared singleton instances. Each
 * instance can turn that choice into an imaging color context or a device color context. The two
 * working-space variants pick either the document's own context or its linear form from the pair
 * passed in. The sRGB and scRGB variants ignore that pair and build from a fixed DeviceColorSpace.
 * The private protected constructor confines derivation to this assembly.
 */
using PaintDotNet.Direct2D1;
using PaintDotNet.Effects.Gpu;
using PaintDotNet.Imaging;

namespace PaintDotNet.Effects.Gpu
{
    /// <summary>
    /// Represents a color space of a GPU effect given its <see
    /// cref="IGpuEffect.ColorContext"/>.
    /// </summary>
    public abstract class GpuEffectColorContext
    {
        private sealed class WorkingSpaceLinearColorContext : GpuEffectColorContext
        {
            internal override IColorContext CreateColorContext(
                IColorContext? documentColorContext,
                IColorContext? documentColorContextLinear)
            {
                // Returns a new reference to the linear document context rather than the caller's
                // own reference.
                return documentColorContextLinear.CreateRef();
            }

            internal override IDeviceColorContext CreateDeviceColorContext(
                IDeviceColorContextFactory factory,
                IColorContext? documentColorContext,
                IColorContext? documentColorContextLinear)
            {
                // Uses the linear document context so the device context matches what
                // CreateColorContext above returns.
                return factory.CreateColorContext(documentColorContextLinear);
            }
        }

        private sealed class WorkingSpaceColorContext : GpuEffectColorContext
        {
            internal override IColorContext CreateColorContext(
                IColorContext? documentColorContext,
                IColorContext? documentColorContextLinear)
            {
                return documentColorContext.CreateRef();
            }

            internal override IDeviceColorContext CreateDeviceColorContext(
                IDeviceColorContextFactory factory,
                IColorContext? documentColorContext,
                IColorContext? documentColorContextLinear)
            {
                // Uses the non-linear document context, which mirrors CreateColorContext above.
                return factory.CreateColorContext(documentColorContext);
            }
        }

        private abstract class Direct2DColorSpaceColorContext : GpuEffectColorContext
        {
            /// <summary>
            /// The one color space both factory methods build from; the document contexts passed in
            /// play no part.
            /// </summary>
            private readonly DeviceColorSpace colorSpace;

            protected Direct2DColorSpaceColorContext(DeviceColorSpace colorSpace)
            {
                this.colorSpace = colorSpace;
            }

            internal override IColorContext CreateColorContext(IColorContext? documentColorContext, IColorContext? documentColorContextLinear)
            {
                // Builds a fresh context from the fixed color space through the shared
                // ImagingFactory on each call.
                return ImagingFactory.Instance.CreateColorContext(this.colorSpace);
            }

            /// <summary>
            /// Sealed, so subclasses only choose the color space in their constructor and cannot
            /// change how the device context is made.
            /// </summary>
            internal sealed override IDeviceColorContext CreateDeviceColorContext(
                IDeviceColorContextFactory factory,
                IColorContext? documentColorContext,
                IColorContext? documentColorContextLinear)
            {
                return factory.CreateColorContext(this.colorSpace);
            }
        }

        private sealed class SrgbColorContext : Direct2DColorSpaceColorContext
        {
            public SrgbColorContext()
                : base(DeviceColorSpace.Srgb)
            {
            }
        }

        private sealed class ScRgbColorContext : Direct2DColorSpaceColorContext
        {
            public ScRgbColorContext()
                : base(DeviceColorSpace.ScRgb)
            {
            }
        }

        /// <summary>
        /// Both document contexts are passed together, so each variant can choose between the plain
        /// and linear form without other knowledge of the document.
        /// </summary>
        internal abstract IColorContext CreateColorContext(
            IColorContext? documentColorContext,
            IColorContext? documentColorContextLinear);

        internal abstract IDeviceColorContext CreateDeviceColorContext(
            IDeviceColorContextFactory factory,
            IColorContext? documentColorContext,
            IColorContext? documentColorContextLinear);

        /// <summary>
        /// Represents the working space-linear color space.
        /// </summary>
        public static GpuEffectColorContext WorkingSpaceLinear { get; } = new WorkingSpaceLinearColorContext();

        /// <summary>
        /// Represents the working space color space.
        /// </summary>
        public static GpuEffectColorContext WorkingSpace { get; } = new WorkingSpaceColorContext();

        /// <summary>
        /// Represents the sRGB color space.
        /// </summary>
        public static GpuEffectColorContext Srgb { get; } = new SrgbColorContext();

        /// <summary>
        /// Represents the scRGB color space.
        /// </summary>
        public static GpuEffectColorContext ScRgb { get; } = new ScRgbColorContext();

        private protected GpuEffectColorContext()
        {
        }
    }
}
