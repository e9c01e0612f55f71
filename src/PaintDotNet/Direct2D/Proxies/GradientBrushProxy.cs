using System;
using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using PaintDotNet.Rendering;
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D;

namespace PaintDotNet.Direct2D.Proxies
{
    [GeneratedCode("ObjectRefCodeGen", "4.19.0.0")]
    internal sealed class GradientBrushProxyFactory : ObjectRefProxyFactory
    {
        /// <param name="objectRef">The <see cref="IObjectRef"/> to wrap.</param>
        /// <param name="proxyOptions">The option flags for this proxy.</param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new GradientBrushProxy((IGradientBrush)objectRef, proxyOptions);
        }
    }

    [GeneratedCode("ObjectRefCodeGen", "4.19.0.0")]
    public class GradientBrushProxy
        : ObjectRefProxy<IGradientBrush>
        , IGradientBrush
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GradientBrushProxy"/> class.
        /// </summary>
        /// <param name="objectRef">The object reference to wrap.</param>
        /// <param name="proxyOptions">The option flags for this proxy.</param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public GradientBrushProxy(IGradientBrush objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
        }

        #region IGradientBrush Interface
        #region Methods
        #endregion

        #region Properties
        /// <summary>
        /// Gets the gradient stops used by this brush.
        /// </summary>
        public IGradientStopCollection GradientStopCollection
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => innerRefT.GradientStopCollection;
        }
        /// <summary>
        /// Gets or sets the opacity of this brush.
        /// </summary>
        public Single Opacity
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => innerRefT.Opacity;
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => innerRefT.Opacity = value;
        }
        /// <summary>
        /// Gets or sets the transformation applied to this brush.
        /// </summary>
        public Matrix3x2Float Transform
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => innerRefT.Transform;
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => innerRefT.Transform = value;
        }
        /// <summary>
        /// Gets the associated factory.
        /// </summary>
        public IDirect2DFactory Factory
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => innerRefT.Factory;
        }
        #endregion
        #endregion
    }

}
