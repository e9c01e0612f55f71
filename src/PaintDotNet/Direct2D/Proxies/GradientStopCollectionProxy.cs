#nullable enable

using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Direct2D.Proxies
{
    /// <summary>
    /// Forwards every IGradientStopCollection member to the wrapped collection;
    /// GradientStopCollectionProxyFactory creates it.
    /// </summary>
    [GeneratedCode("ObjectRefCodeGen", "4.19.0.0")]
    public class GradientStopCollectionProxy
        : ObjectRefProxy<IGradientStopCollection>,
          IGradientStopCollection
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public GradientStopCollectionProxy(IGradientStopCollection objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
        }

        public Gamma ColorInterpolationGamma
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => this.innerRefT.ColorInterpolationGamma;
        }

        public ExtendMode ExtendMode
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => this.innerRefT.ExtendMode;
        }

        public IReadOnlyList<GradientStopFloat> GradientStops
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => this.innerRefT.GradientStops;
        }

        public IDirect2DFactory Factory
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => this.innerRefT.Factory;
        }
    }
}
