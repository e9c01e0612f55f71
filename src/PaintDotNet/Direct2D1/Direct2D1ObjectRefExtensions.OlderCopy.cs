/*
 * Gives each listed Direct2D interface a parameterless CreateRef extension method whose result has
 * the same static type as the receiver. Every overload follows one three-step path. It casts the
 * receiver to IObjectRef, calls IObjectRef.CreateRef with the overload's own interface type, and
 * casts the returned object back to that interface. The methods keep no state and need no call
 * order. Each call is independent and only relays the receiver and a type token, so the behaviour
 * of the new reference comes entirely from the IObjectRef implementation behind the receiver.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

#nullable enable

namespace PaintDotNet.Direct2D1;

/// <summary>
/// The class holds only extension methods, so a caller writes brush.CreateRef() and gets a typed
/// result without writing the IObjectRef cast and the back-cast at every call site. The
/// compile-time type of the receiver picks the overload, and with it the Type passed on.
/// </summary>
public static class Direct2D1ObjectRefExtensions
{
    /// <summary>
    /// Worked trace: for an IBitmapBrush variable b, b.CreateRef() runs
    /// ((IObjectRef)b).CreateRef(typeof(IBitmapBrush)) and then casts the returned object to
    /// IBitmapBrush. The three type names in each body must stay identical, or the request and the
    /// cast disagree.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IBitmapBrush CreateRef(this IBitmapBrush objectRef) => (IBitmapBrush)((IObjectRef)objectRef).CreateRef(typeof(IBitmapBrush));

    /// <summary>
    /// Overload resolution uses the static type, not the runtime type. A variable typed
    /// IBitmapBrush binds to the overload above and requests typeof(IBitmapBrush), even when the
    /// object behind it also implements IBitmapBrush1. To get an IBitmapBrush1 reference, the
    /// receiver's static type must be IBitmapBrush1.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IBitmapBrush1 CreateRef(this IBitmapBrush1 objectRef) => (IBitmapBrush1)((IObjectRef)objectRef).CreateRef(typeof(IBitmapBrush1));

    /// <summary>
    /// If the receiver's runtime object does not implement IObjectRef, the first cast throws
    /// InvalidCastException before CreateRef is ever called. Nothing is requested in that case.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IBitmapRenderTarget CreateRef(this IBitmapRenderTarget objectRef) => (IBitmapRenderTarget)((IObjectRef)objectRef).CreateRef(typeof(IBitmapRenderTarget));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IBlendTransform CreateRef(this IBlendTransform objectRef) => (IBlendTransform)((IObjectRef)objectRef).CreateRef(typeof(IBlendTransform));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IBorderTransform CreateRef(this IBorderTransform objectRef) => (IBorderTransform)((IObjectRef)objectRef).CreateRef(typeof(IBorderTransform));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IBoundsAdjustmentTransform CreateRef(this IBoundsAdjustmentTransform objectRef) => (IBoundsAdjustmentTransform)((IObjectRef)objectRef).CreateRef(typeof(IBoundsAdjustmentTransform));

    /// <summary>
    /// An extension method can be invoked on a null receiver. (IObjectRef)null stays null, and the
    /// member call on it then throws NullReferenceException. With #nullable enable the compiler
    /// only warns about passing a possibly-null value; no check runs here.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IBrush CreateRef(this IBrush objectRef) => (IBrush)((IObjectRef)objectRef).CreateRef(typeof(IBrush));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IColorContext CreateRef(this IColorContext objectRef) => (IColorContext)((IObjectRef)objectRef).CreateRef(typeof(IColorContext));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ICommandList CreateRef(this ICommandList objectRef) => (ICommandList)((IObjectRef)objectRef).CreateRef(typeof(ICommandList));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IConcreteTransform CreateRef(this IConcreteTransform objectRef) => (IConcreteTransform)((IObjectRef)objectRef).CreateRef(typeof(IConcreteTransform));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IDCRenderTarget CreateRef(this IDCRenderTarget objectRef) => (IDCRenderTarget)((IObjectRef)objectRef).CreateRef(typeof(IDCRenderTarget));

    /// <summary>
    /// The outer cast governs the result. If CreateRef returns an object that does not implement
    /// IDevice, that cast throws InvalidCastException. If CreateRef returns null, the cast lets
    /// null through even though the declared return type is non-nullable.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IDevice CreateRef(this IDevice objectRef) => (IDevice)((IObjectRef)objectRef).CreateRef(typeof(IDevice));

    /// <summary>
    /// Suppose a receiver's static type converts to two of these interfaces and neither interface
    /// converts to the other. The call is then ambiguous and does not compile. Cast the receiver to
    /// the wanted interface first, which also fixes the Type that gets requested.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IDevice1 CreateRef(this IDevice1 objectRef) => (IDevice1)((IObjectRef)objectRef).CreateRef(typeof(IDevice1));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IDevice2 CreateRef(this IDevice2 objectRef) => (IDevice2)((IObjectRef)objectRef).CreateRef(typeof(IDevice2));

    /// <summary>
    /// AggressiveInlining asks the JIT to inline the body. A call site then reduces to the two
    /// casts around one interface call to IObjectRef.CreateRef. The attribute is only a hint and
    /// changes no behaviour.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IDeviceBitmap CreateRef(this IDeviceBitmap objectRef) => (IDeviceBitmap)((IObjectRef)objectRef).CreateRef(typeof(IDeviceBitmap));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IDeviceBitmap1 CreateRef(this IDeviceBitmap1 objectRef) => (IDeviceBitmap1)((IObjectRef)objectRef).CreateRef(typeof(IDeviceBitmap1));

    /// <summary>
    /// typeof(IDeviceContext) is a compile-time constant for this overload. The requested type is
    /// fixed by which overload bound, no matter which newer context interface the object actually
    /// implements.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IDeviceContext CreateRef(this IDeviceContext objectRef) => (IDeviceContext)((IObjectRef)objectRef).CreateRef(typeof(IDeviceContext));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IDeviceContext1 CreateRef(this IDeviceContext1 objectRef) => (IDeviceContext1)((IObjectRef)objectRef).CreateRef(typeof(IDeviceContext1));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IDeviceContext2 CreateRef(this IDeviceContext2 objectRef) => (IDeviceContext2)((IObjectRef)objectRef).CreateRef(typeof(IDeviceContext2));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IDeviceContext3 CreateRef(this IDeviceContext3 objectRef) => (IDeviceContext3)((IObjectRef)objectRef).CreateRef(typeof(IDeviceContext3));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IDeviceContext4 CreateRef(this IDeviceContext4 objectRef) => (IDeviceContext4)((IObjectRef)objectRef).CreateRef(typeof(IDeviceContext4));

    /// <summary>
    /// When adding an interface, copy this shape and change all three type names together. For
    /// example, typeof(IDeviceContext4) paired with a cast to IDeviceContext5 still compiles. It
    /// throws at run time whenever the returned object lacks IDeviceContext5.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IDeviceContext5 CreateRef(this IDeviceContext5 objectRef) => (IDeviceContext5)((IObjectRef)objectRef).CreateRef(typeof(IDeviceContext5));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IDeviceImage CreateRef(this IDeviceImage objectRef) => (IDeviceImage)((IObjectRef)objectRef).CreateRef(typeof(IDeviceImage));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IDirect2DFactory CreateRef(this IDirect2DFactory objectRef) => (IDirect2DFactory)((IObjectRef)objectRef).CreateRef(typeof(IDirect2DFactory));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IDirect2DFactory1 CreateRef(this IDirect2DFactory1 objectRef) => (IDirect2DFactory1)((IObjectRef)objectRef).CreateRef(typeof(IDirect2DFactory1));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IDrawInfo CreateRef(this IDrawInfo objectRef) => (IDrawInfo)((IObjectRef)objectRef).CreateRef(typeof(IDrawInfo));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IDrawingStateBlock CreateRef(this IDrawingStateBlock objectRef) => (IDrawingStateBlock)((IObjectRef)objectRef).CreateRef(typeof(IDrawingStateBlock));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IDrawingStateBlock1 CreateRef(this IDrawingStateBlock1 objectRef) => (IDrawingStateBlock1)((IObjectRef)objectRef).CreateRef(typeof(IDrawingStateBlock1));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IDrawTransform CreateRef(this IDrawTransform objectRef) => (IDrawTransform)((IObjectRef)objectRef).CreateRef(typeof(IDrawTransform));

    /// <summary>
    /// The method neither stores nor disposes the receiver or the result. Any lifetime or release
    /// rules for the returned reference come from the IObjectRef implementation, not from this
    /// class.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IEffect CreateRef(this IEffect objectRef) => (IEffect)((IObjectRef)objectRef).CreateRef(typeof(IEffect));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IEffectContext CreateRef(this IEffectContext objectRef) => (IEffectContext)((IObjectRef)objectRef).CreateRef(typeof(IEffectContext));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IEffectImpl CreateRef(this IEffectImpl objectRef) => (IEffectImpl)((IObjectRef)objectRef).CreateRef(typeof(IEffectImpl));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IEllipseGeometry CreateRef(this IEllipseGeometry objectRef) => (IEllipseGeometry)((IObjectRef)objectRef).CreateRef(typeof(IEllipseGeometry));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IGdiInteropRenderTarget CreateRef(this IGdiInteropRenderTarget objectRef) => (IGdiInteropRenderTarget)((IObjectRef)objectRef).CreateRef(typeof(IGdiInteropRenderTarget));

    /// <summary>
    /// A variable typed IGeometry always requests typeof(IGeometry) here, even if it holds a path
    /// or rectangle geometry. The more specific overloads, such as the IPathGeometry one below,
    /// apply only when the receiver is statically typed as that interface.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IGeometry CreateRef(this IGeometry objectRef) => (IGeometry)((IObjectRef)objectRef).CreateRef(typeof(IGeometry));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IGeometryGroup CreateRef(this IGeometryGroup objectRef) => (IGeometryGroup)((IObjectRef)objectRef).CreateRef(typeof(IGeometryGroup));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IGeometryRealization CreateRef(this IGeometryRealization objectRef) => (IGeometryRealization)((IObjectRef)objectRef).CreateRef(typeof(IGeometryRealization));

    /// <summary>
    /// The two sink interfaces, IGeometrySink here and ISimplifiedGeometrySink further down, have
    /// separate overloads. A sink typed as one of them gets back exactly that type, and which Type
    /// is requested follows the rule above.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IGeometrySink CreateRef(this IGeometrySink objectRef) => (IGeometrySink)((IObjectRef)objectRef).CreateRef(typeof(IGeometrySink));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IGradientBrush CreateRef(this IGradientBrush objectRef) => (IGradientBrush)((IObjectRef)objectRef).CreateRef(typeof(IGradientBrush));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IGradientStopCollection CreateRef(this IGradientStopCollection objectRef) => (IGradientStopCollection)((IObjectRef)objectRef).CreateRef(typeof(IGradientStopCollection));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IGradientStopCollection1 CreateRef(this IGradientStopCollection1 objectRef) => (IGradientStopCollection1)((IObjectRef)objectRef).CreateRef(typeof(IGradientStopCollection1));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IHwndRenderTarget CreateRef(this IHwndRenderTarget objectRef) => (IHwndRenderTarget)((IObjectRef)objectRef).CreateRef(typeof(IHwndRenderTarget));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IImageBrush CreateRef(this IImageBrush objectRef) => (IImageBrush)((IObjectRef)objectRef).CreateRef(typeof(IImageBrush));

    /// <summary>
    /// The image-source overloads follow the same rule. An IImageSourceFromBitmapSource or
    /// ITransformedImageSource receiver typed only as IImageSource binds here and asks for
    /// typeof(IImageSource).
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IImageSource CreateRef(this IImageSource objectRef) => (IImageSource)((IObjectRef)objectRef).CreateRef(typeof(IImageSource));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IImageSourceFromBitmapSource CreateRef(this IImageSourceFromBitmapSource objectRef) => (IImageSourceFromBitmapSource)((IObjectRef)objectRef).CreateRef(typeof(IImageSourceFromBitmapSource));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ILayer CreateRef(this ILayer objectRef) => (ILayer)((IObjectRef)objectRef).CreateRef(typeof(ILayer));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ILinearGradientBrush CreateRef(this ILinearGradientBrush objectRef) => (ILinearGradientBrush)((IObjectRef)objectRef).CreateRef(typeof(ILinearGradientBrush));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IMesh CreateRef(this IMesh objectRef) => (IMesh)((IObjectRef)objectRef).CreateRef(typeof(IMesh));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IMultithread CreateRef(this IMultithread objectRef) => (IMultithread)((IObjectRef)objectRef).CreateRef(typeof(IMultithread));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IOffsetTransform CreateRef(this IOffsetTransform objectRef) => (IOffsetTransform)((IObjectRef)objectRef).CreateRef(typeof(IOffsetTransform));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IPathGeometry CreateRef(this IPathGeometry objectRef) => (IPathGeometry)((IObjectRef)objectRef).CreateRef(typeof(IPathGeometry));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IPathGeometry1 CreateRef(this IPathGeometry1 objectRef) => (IPathGeometry1)((IObjectRef)objectRef).CreateRef(typeof(IPathGeometry1));

    /// <summary>
    /// The result is whatever CreateRef returns after the cast. This method gives no guarantee that
    /// it is a different object from the receiver.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IProperties CreateRef(this IProperties objectRef) => (IProperties)((IObjectRef)objectRef).CreateRef(typeof(IProperties));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IRadialGradientBrush CreateRef(this IRadialGradientBrush objectRef) => (IRadialGradientBrush)((IObjectRef)objectRef).CreateRef(typeof(IRadialGradientBrush));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IRectangleGeometry CreateRef(this IRectangleGeometry objectRef) => (IRectangleGeometry)((IObjectRef)objectRef).CreateRef(typeof(IRectangleGeometry));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IRenderInfo CreateRef(this IRenderInfo objectRef) => (IRenderInfo)((IObjectRef)objectRef).CreateRef(typeof(IRenderInfo));

    /// <summary>
    /// A receiver typed as a derived target interface, such as IHwndRenderTarget or
    /// IBitmapRenderTarget, binds to its own overload rather than this one. This one is chosen only
    /// when the static type is IRenderTarget itself, or when it is the only overload that fits.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IRenderTarget CreateRef(this IRenderTarget objectRef) => (IRenderTarget)((IObjectRef)objectRef).CreateRef(typeof(IRenderTarget));

    /// <summary>
    /// Exceptions thrown inside IObjectRef.CreateRef are not caught here. They propagate unchanged
    /// to the caller, and the result cast is never reached.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IResource CreateRef(this IResource objectRef) => (IResource)((IObjectRef)objectRef).CreateRef(typeof(IResource));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IRoundedRectangleGeometry CreateRef(this IRoundedRectangleGeometry objectRef) => (IRoundedRectangleGeometry)((IObjectRef)objectRef).CreateRef(typeof(IRoundedRectangleGeometry));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ISimplifiedGeometrySink CreateRef(this ISimplifiedGeometrySink objectRef) => (ISimplifiedGeometrySink)((IObjectRef)objectRef).CreateRef(typeof(ISimplifiedGeometrySink));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ISolidColorBrush CreateRef(this ISolidColorBrush objectRef) => (ISolidColorBrush)((IObjectRef)objectRef).CreateRef(typeof(ISolidColorBrush));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ISourceTransform CreateRef(this ISourceTransform objectRef) => (ISourceTransform)((IObjectRef)objectRef).CreateRef(typeof(ISourceTransform));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IStrokeStyle CreateRef(this IStrokeStyle objectRef) => (IStrokeStyle)((IObjectRef)objectRef).CreateRef(typeof(IStrokeStyle));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IStrokeStyle1 CreateRef(this IStrokeStyle1 objectRef) => (IStrokeStyle1)((IObjectRef)objectRef).CreateRef(typeof(IStrokeStyle1));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ISvgDocument CreateRef(this ISvgDocument objectRef) => (ISvgDocument)((IObjectRef)objectRef).CreateRef(typeof(ISvgDocument));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ISvgElement CreateRef(this ISvgElement objectRef) => (ISvgElement)((IObjectRef)objectRef).CreateRef(typeof(ISvgElement));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ITessellationSink CreateRef(this ITessellationSink objectRef) => (ITessellationSink)((IObjectRef)objectRef).CreateRef(typeof(ITessellationSink));

    /// <summary>
    /// ITransform and ITransformedGeometry are unrelated overloads despite similar names. The
    /// receiver's static type alone decides which one binds, and so which Type token reaches
    /// CreateRef.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ITransform CreateRef(this ITransform objectRef) => (ITransform)((IObjectRef)objectRef).CreateRef(typeof(ITransform));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ITransformedGeometry CreateRef(this ITransformedGeometry objectRef) => (ITransformedGeometry)((IObjectRef)objectRef).CreateRef(typeof(ITransformedGeometry));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ITransformedImageSource CreateRef(this ITransformedImageSource objectRef) => (ITransformedImageSource)((IObjectRef)objectRef).CreateRef(typeof(ITransformedImageSource));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ITransformGraph CreateRef(this ITransformGraph objectRef) => (ITransformGraph)((IObjectRef)objectRef).CreateRef(typeof(ITransformGraph));

    /// <summary>
    /// Each overload in the class, this one included, uses the same cast, request and cast-back
    /// body. Only the interface named three times differs.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ITransformNode CreateRef(this ITransformNode objectRef) => (ITransformNode)((IObjectRef)objectRef).CreateRef(typeof(ITransformNode));
}
