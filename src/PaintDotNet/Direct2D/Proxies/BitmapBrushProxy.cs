using System;
using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D;

namespace PaintDotNet.Direct2D.Proxies
{
    [GeneratedCode("ObjectRefCodeGen", "4.19.0.0")]
    internal sealed class BitmapBrushProxyFactory : ObjectRefProxyFactory
    {
        /// <param name="objectRef">The <see cref="IObjectRef"/> to wrap.</param>
        /// <param name="proxyOptions">The option flags for this proxy.</param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new BitmapBrushProxy((IBitmapBrush)objectRef, proxyOptions);
        }
    }

    [GeneratedCode("ObjectRefCodeGen", "4.19.0.0")]
    public class BitmapBrushProxy
        : ObjectRefProxy<IBitmapBrush>
        , IBitmapBrush
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BitmapBrushProxy"/> class.
        /// </summary>
        /// <param name="objectRef">The object reference to wrap.</param>
        /// <param name="proxyOptions">The option flags for this proxy.</param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public BitmapBrushProxy(IBitmapBrush objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
        }

        #region IBitmapBrush Interface
        #region Methods
        #endregion

        #region Properties
        public IDeviceBitmap Bitmap
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => innerRefT.Bitmap;
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => innerRefT.Bitmap = value;
        }
        /// <summary>
        /// Gets or sets the extend mode that is used on the x-axis.
        /// </summary>
        public ExtendMode ExtendModeX
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => innerRefT.ExtendModeX;
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => innerRefT.ExtendModeX = value;
        }
        /// <summary>
        /// Gets or sets the extend mode that is used on the y-axis.
        /// </summary>
        public ExtendMode ExtendModeY
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => innerRefT.ExtendModeY;
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => innerRefT.ExtendModeY = value;
        }
        /// <summary>
        /// Gets or sets the interpolation mode used when this brush is used.
        /// </summary>
        public BitmapInterpolationMode InterpolationMode
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => innerRefT.InterpolationMode;
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => innerRefT.InterpolationMode = value;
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
        /// Gets or sets the transformation applied to this bitmap brush.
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
