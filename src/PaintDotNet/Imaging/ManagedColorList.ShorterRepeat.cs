/*
 * Holds a fixed array of float RGBA colors tied to one color context, and hands out per-index
 * ManagedColor wrappers built on first access. GetColors returns the stored array as-is when the
 * destination is null or equals the list's context. For any other destination it converts the
 * whole array with a rented Direct2D factory, from the list's profile to the destination's
 * profile, and caches the result per destination profile. The sync lock only guards the lazy
 * creation of that cache.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Collections;
using PaintDotNet.Direct2D1;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using PaintDotNet.Diagnostics;

namespace PaintDotNet.Imaging
{
    /// <summary>
    /// Provides a list of <see cref="ManagedColor"/> values that share a common color context and
    /// color profile.
    /// </summary>
    /// <threadsafety static="true" instance="true"/>
    internal sealed class ManagedColorList
        : IManagedColorList
    {
        private readonly Lock sync = new Lock();
        private readonly ColorRgba128Float[] colors;
        private ManagedColor[] managedColors;
        private IColorContext colorContext;
        private IColorProfile colorProfile;
        private ConcurrentDictionary<IColorProfile, IReadOnlyList<ColorRgba128Float>> colorProfileToColorsMap;

        public int Count => this.colors.Length;

        public ManagedColor this[int index]
        {
            // Each index's ManagedColor is created once and then reused from managedColors.
            get => managedColors[index] ?? (managedColors[index] = ManagedColor.Create(this, index));
        }

        public IColorContext ColorContext => colorContext;

        public ManagedColorList(IEnumerable<ColorRgba128Float> colors, IColorContext colorContext)
        {
            this.colors = colors.ToArray();
            managedColors = new ManagedColor[this.colors.Length];
            // The list takes its own reference to the context and builds its source profile once,
            // for later conversions.
            this.colorContext = colorContext.CreateRef();
            this.colorProfile = ColorProfile.Create(colorContext);
        }

        public IReadOnlyList<ColorRgba128Float> GetColors(IColorContext dstColorContext)
        {
            if (dstColorContext is null || dstColorContext.Equals(this.colorContext))
            {
                return this.colors;
            }

            lock (sync)
            {
                colorProfileToColorsMap ??= ConcurrentDictionaryUtil.Create<IColorProfile, IReadOnlyList<ColorRgba128Float>>(ConcurrencyLevel.N10);
            }

            var dstColorProfile = ColorProfile.Create(dstColorContext);
            // Under contention GetOrAdd may run ConvertColors more than once for the same profile,
            // but only one result is stored and returned to all callers.
            var dstColors = colorProfileToColorsMap.GetOrAdd(dstColorProfile, ConvertColors);
            return dstColors;
        }

        private IReadOnlyList<ColorRgba128Float> ConvertColors(IColorProfile dstColorProfile)
        {
            var factory = Direct2DFactory.Rent();
            var dstColors = factory.ConvertColors(this.colors, this.colorProfile, dstColorProfile);
            Direct2DFactory.Return(factory);
            return dstColors;
        }

        public IEnumerator<ManagedColor> GetEnumerator()
        {
            for (int i = 0; i < colors.Length; ++i)
            {
                yield return this[i];
            }
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        void IInternalImpl.InternalImplementationOnly() => throw new NotSupportedException();
    }
}
