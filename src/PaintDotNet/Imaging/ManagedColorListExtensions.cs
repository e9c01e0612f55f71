using PaintDotNet.Diagnostics;
using PaintDotNet.Direct2D1;
using System;
using System.Collections;
using System.Collections.Generic;

namespace PaintDotNet.Imaging
{
    /// <summary>
    /// Extension methods for <see cref="IManagedColorList"/>.
    /// </summary>
    public static class ManagedColorListExtensions
    {
        /// <summary>
        /// Gets the color lists and converts it to the color space and context provided, accoring to Direct2D's color matching semantics.
        /// </summary>
        public static IReadOnlyList<ColorRgba128Float> GetColors(this IManagedColorList colors, IDeviceColorContext dstColorContext)
        {
            Validate.Begin()
                .IsNotNull(colors)
                .IsNotNull(dstColorContext)
                .Check();

            using var srcColorContext = dstColorContext.ToColorContext();
            return colors.GetColors(srcColorContext);
        }

        /// <summary>
        /// Gets the colors and converts to the color space and context as specified in the <see cref="IDeviceContext"/>, accoring to Direct2D's color matching semantics.
        /// </summary>
        public static IReadOnlyList<ColorRgba128Float> GetColors(this IManagedColorList colors, IDeviceContext deviceContext)
        {
            Validate.IsNotNull(colors);

            // A device context with no colour context falls back to the list's own context, so the
            // colours come back unconverted.
            using var dstColorContext = deviceContext.GetColorContext();
            var dstColors = dstColorContext is not null
                ? colors.GetColors(dstColorContext)
                : colors.GetColors(colors.ColorContext);

            return dstColors;
        }

        internal static IManagedColorList WithColorContext(this IManagedColorList colors, IColorContext colorContext) =>
            new ManagedColorListWithColorContext(colors, colorContext);

        /// <summary>
        /// Exposes another list under a different colour context: the base list's values are
        /// reinterpreted in this context, and converted from it for any other destination.
        /// </summary>
        private sealed class ManagedColorListWithColorContext
            : IManagedColorList
        {
            private readonly IManagedColorList colorListBase;
            private readonly IColorContext colorContext;
            private readonly ManagedColor[] managedColors;

            public ManagedColorListWithColorContext(IManagedColorList colorListBase, IColorContext colorContext)
            {
                this.colorListBase = colorListBase;
                // An extra reference is taken so this wrapper keeps the context alive
                // independently of the caller.
                this.colorContext = colorContext.CreateRef();
                this.managedColors = new ManagedColor[colorListBase.Count];
            }

            public IColorContext ColorContext => this.colorContext;

            public int Count => this.colorListBase.Count;

            public ManagedColor this[int index]
            {
                get => managedColors[index] ?? (managedColors[index] = ManagedColor.Create(this, index));
            }

            public IReadOnlyList<ColorRgba128Float> GetColors(IColorContext dstColorContext)
            {
                // The base list's native values are taken as being in this wrapper's context, and
                // are only converted when a different destination is asked for.
                IReadOnlyList<ColorRgba128Float> baseColors = this.colorListBase.GetColors(this.colorListBase.ColorContext);
                if (dstColorContext is null || dstColorContext.Equals(this.colorContext))
                {
                    return baseColors;
                }

                var factory = Direct2DFactory.Rent();
                var dstColors = factory.ConvertColors(baseColors, this.colorContext, dstColorContext);
                Direct2DFactory.Return(factory);
                return dstColors;
            }

            public IEnumerator<ManagedColor> GetEnumerator()
            {
                for (int i = 0; i < managedColors.Length; ++i)
                {
                    yield return this[i];
                }
            }

            IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
            void IInternalImpl.InternalImplementationOnly() => throw new NotSupportedException();
        }
    }
}
