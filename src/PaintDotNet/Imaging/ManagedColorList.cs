/*
 * Holds a fixed array of float colors in one color context and serves them converted into any
 * other context. The indexer creates a ListRefImpl ManagedColor for a slot on first read and keeps
 * it, so later reads of that index return the same object. Converted lists are cached per
 * destination profile in a concurrent dictionary created on first need. The extension class adapts
 * Direct2D and device contexts. WithColorContext wraps a list so its values are read as belonging
 * to a different context, converting on each request without caching.
 */
using PaintDotNet.Collections;
using PaintDotNet.Diagnostics;
using PaintDotNet.Direct2D1;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace PaintDotNet.Imaging
{
    internal sealed class ManagedColorList 
        : IManagedColorList
    {
        /// <summary>
        /// Copied with ToArray, so later changes to the caller's sequence do not reach this list.
        /// </summary>
        private readonly ColorRgba128Float[] colors;
        /// <summary>
        /// Same length as colors. Each slot stays null until that index is first read.
        /// </summary>
        private ManagedColor[] managedColors;
        private readonly Lock sync = new();
        private IColorContext colorContext;
        /// <summary>
        /// Built once from the constructor's context and used as the source profile of every
        /// conversion.
        /// </summary>
        private IColorProfile colorProfile;
        /// <summary>
        /// Created lazily under sync. Lookups use the dictionary's key comparison on IColorProfile.
        /// </summary>
        private ConcurrentDictionary<IColorProfile, IReadOnlyList<ColorRgba128Float>>? colorProfileToColorsMap = null;

        public ManagedColorList(IEnumerable<ColorRgba128Float> colors, IColorContext colorContext)
        {
            this.colors = colors.ToArray();
            this.managedColors = new ManagedColor[this.colors.Length];

            this.colorContext = colorContext.CreateRef();
            this.colorProfile = ColorProfile.Create(colorContext);
        }

        public int Count => this.colors.Length;

        public ManagedColor this[int index]
        {
            get
            {
                return this.managedColors[index] ??= ManagedColor.Create(this, index);
            }
        }

        public IColorContext ColorContext => this.colorContext;

        public IReadOnlyList<ColorRgba128Float> GetColors(IColorContext dstColorContext)
        {
            // A null or same-context request returns the backing array itself, without copying.
            if (dstColorContext is null || dstColorContext.Equals(this.colorContext))
            {
                return this.colors;
            }
            else
            {
                // The lock only guards the lazy creation of the dictionary. GetOrAdd relies on
                // ConcurrentDictionary, which may run ConvertColors more than once for one profile
                // under contention but keeps a single result.
                using (this.sync.EnterScope())
                {
                    this.colorProfileToColorsMap ??= ConcurrentDictionaryUtil.Create<IColorProfile, IReadOnlyList<ColorRgba128Float>>(
                        ConcurrencyLevel.Custom10);
                }

                var dstColorProfile = ColorProfile.Create(dstColorContext);

                var result = this.colorProfileToColorsMap.GetOrAdd(
                    dstColorProfile,
                    this.ConvertColors);

                return result;
            }
        }

        /// <summary>
        /// Converts the whole array from the list's own profile to the requested one.
        /// </summary>
        private IReadOnlyList<ColorRgba128Float> ConvertColors(IColorProfile dstColorProfile)
        {
            var imagingFactory = ImagingFactory.Instance;
            return imagingFactory.ConvertColors(colors, this.colorProfile, dstColorProfile);
        }

        /// <summary>
        /// Goes through the indexer, so enumeration hands out the same cached ManagedColor objects
        /// as indexing.
        /// </summary>
        public IEnumerator<ManagedColor> GetEnumerator()
        {
            for (int i = 0; i < this.colors.Length; ++i)
            {
                yield return this[i];
            }
        }

        System.Collections.IEnumerator IEnumerable.GetEnumerator() => this.GetEnumerator();
    }

    public static class ManagedColorListExtensions
    {
        public static IReadOnlyList<ColorRgba128Float> GetColors(
            this IManagedColorList colors,
            IDeviceColorContext dstColorContext)
        {
            Validate.Begin()
                .IsNotNull(colors, nameof(colors))
                .IsNotNull(dstColorContext, nameof(dstColorContext))
                .Check();

            using var imagingCC = dstColorContext.ToColorContext();
            return colors.GetColors(imagingCC);
        }

        public static IReadOnlyList<ColorRgba128Float> GetColors(
            this IManagedColorList colors,
            IDeviceContext deviceContext)
        {
            // Only colors is validated; deviceContext is used as given.
            Validate.IsNotNull(colors);

            using var cc = deviceContext.GetColorContext();

            // With no color context on the device, it returns the list in its own context, which
            // means the native values.
            if (cc is null)
            {
                return colors.GetColors(colors.ColorContext);
            }
            else
            {
                return colors.GetColors(cc);
            }
        }

        internal static IManagedColorList WithColorContext(this IManagedColorList colors, IColorContext colorContext)
        {
            return new ManagedColorListWithColorContext(colors, colorContext);
        }

        /// <summary>
        /// Reinterprets another list's native values as being in colorContext without changing the
        /// numbers. It keeps its own ManagedColor objects, so they report this wrapper's context.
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
                this.colorContext = colorContext.CreateRef();
                // Sized from the base Count at construction, which also fixes Count for
                // enumeration.
                this.managedColors = new ManagedColor[colorListBase.Count];
            }

            public int Count => this.colorListBase.Count;

            public ManagedColor this[int index]
            {
                get
                {
                    return this.managedColors[index] ??= ManagedColor.Create(this, index);
                }
            }

            public IColorContext ColorContext => this.colorContext;

            public IReadOnlyList<ColorRgba128Float> GetColors(IColorContext dstColorContext)
            {
                // The base list's native values are taken as being in this wrapper's context, and
                // are only converted when a different destination is asked for.
                IReadOnlyList<ColorRgba128Float> baseColors = this.colorListBase.GetColors(this.colorListBase.ColorContext);
                if (dstColorContext is null || dstColorContext.Equals(this.colorContext))
                {
                    return baseColors;
                }

                using IColorProfile srcColorProfile = ColorProfile.Create(this.colorContext);
                using IColorProfile dstColorProfile = ColorProfile.Create(dstColorContext);
                // Converts again on every call, because this wrapper keeps no cache. Both
                // temporary profiles are disposed on return. For example, a base list in sRGB
                // wrapped with scRGB returns the sRGB numbers unchanged when scRGB is asked for.
                return ImagingFactory.Instance.ConvertColors(baseColors, srcColorProfile, dstColorProfile);
            }

            public IEnumerator<ManagedColor> GetEnumerator()
            {
                for (int i = 0; i < this.managedColors.Length; ++i)
                {
                    yield return this[i];
                }
            }

            IEnumerator IEnumerable.GetEnumerator() => this.GetEnumerator();
        }
    }
}
