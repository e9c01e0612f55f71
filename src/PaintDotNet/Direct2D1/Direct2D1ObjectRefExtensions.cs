/*
 * Gives each of many Direct2D, DirectWrite, SVG, effect and transform-graph interfaces its own
 * typed CreateRef extension method. Each overload hands the receiver and the Type of its own
 * parameter to the general ObjectRefExtensions.CreateRef, then casts the returned object back to
 * that same interface. The compiler chooses the overload from the receiver's compile-time type, so
 * the interface a caller holds decides both the Type passed along and the type it gets back. The
 * methods keep no state and can be called in any order.
 */
using System.Runtime.CompilerServices;
using PaintDotNet;
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1;
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.Direct2D1.Svg;
using PaintDotNet.Direct2D1.TransformGraph;
using PaintDotNet.DirectWrite;

namespace PaintDotNet.Direct2D1
{
    public static partial class Direct2D1ObjectRefExtensions
    {
        /// <summary>
        /// The cast back to IBitmapBrush relies on the general method returning an object that
        /// implements the Type it was given; if it did not, the explicit cast would throw
        /// InvalidCastException here rather than later at some use of the result.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IBitmapBrush CreateRef(this IBitmapBrush objectRef) { return (IBitmapBrush)ObjectRefExtensions.CreateRef(objectRef, typeof(IBitmapBrush)); }

        /// <summary>
        /// The typeof argument and the cast target must name the same interface; when adding or
        /// editing an overload, changing one without the other asks for one type and then casts to
        /// another, which can fail at run time.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IBlendTransform CreateRef(this IBlendTransform objectRef) { return (IBlendTransform)ObjectRefExtensions.CreateRef(objectRef, typeof(IBlendTransform)); }

        /// <summary>
        /// AggressiveInlining asks the JIT to fold this one-line wrapper into its caller, so the
        /// typed overload costs about the same as calling the general method and casting by hand.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IBorderTransform CreateRef(this IBorderTransform objectRef) { return (IBorderTransform)ObjectRefExtensions.CreateRef(objectRef, typeof(IBorderTransform)); }

        /// <summary>
        /// Because it is an extension method, code holding an IBoundsAdjustmentTransform writes
        /// objectRef.CreateRef() and receives IBoundsAdjustmentTransform, with no cast at the call
        /// site.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IBoundsAdjustmentTransform CreateRef(this IBoundsAdjustmentTransform objectRef) { return (IBoundsAdjustmentTransform)ObjectRefExtensions.CreateRef(objectRef, typeof(IBoundsAdjustmentTransform)); }

        /// <summary>
        /// Example: a variable declared as ICommandList binds to this overload, passes
        /// typeof(ICommandList), and the result is already typed ICommandList, ready for any
        /// parameter of that interface.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ICommandList CreateRef(this ICommandList objectRef) { return (ICommandList)ObjectRefExtensions.CreateRef(objectRef, typeof(ICommandList)); }

        /// <summary>
        /// Extension calls compile to plain static calls, so a null ICommandSink receiver does not
        /// throw at this line; it is handed on unchanged, and how null is treated is left to the
        /// general method.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ICommandSink CreateRef(this ICommandSink objectRef) { return (ICommandSink)ObjectRefExtensions.CreateRef(objectRef, typeof(ICommandSink)); }

        /// <summary>
        /// If the general method returns null, the cast to ICompatibleDeviceContext still succeeds
        /// and yields null, so no exception comes from this line for a null result.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ICompatibleDeviceContext CreateRef(this ICompatibleDeviceContext objectRef) { return (ICompatibleDeviceContext)ObjectRefExtensions.CreateRef(objectRef, typeof(ICompatibleDeviceContext)); }

        /// <summary>
        /// The Type passed is that of the declared interface, not the runtime class: an object
        /// implementing IComputeInfo and another interface listed here gets typeof(IComputeInfo)
        /// only when the variable it is called through is typed IComputeInfo.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IComputeInfo CreateRef(this IComputeInfo objectRef) { return (IComputeInfo)ObjectRefExtensions.CreateRef(objectRef, typeof(IComputeInfo)); }

        /// <summary>
        /// If a receiver's static type is a class implementing two of these interfaces, and neither
        /// interface derives from the other, the call is ambiguous and will not compile; cast the
        /// receiver to the wanted interface first.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IComputeTransform CreateRef(this IComputeTransform objectRef) { return (IComputeTransform)ObjectRefExtensions.CreateRef(objectRef, typeof(IComputeTransform)); }

        /// <summary>
        /// Overloads are listed in case-insensitive alphabetical order of interface name, so
        /// IConcreteTransform follows IComputeTransform; keeping that order makes a missing
        /// overload easy to spot.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IConcreteTransform CreateRef(this IConcreteTransform objectRef) { return (IConcreteTransform)ObjectRefExtensions.CreateRef(objectRef, typeof(IConcreteTransform)); }

        /// <summary>
        /// A second overload for IDCDeviceContext with the same parameter type would be a compile
        /// error, so each interface can appear only once in this class.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IDCDeviceContext CreateRef(this IDCDeviceContext objectRef) { return (IDCDeviceContext)ObjectRefExtensions.CreateRef(objectRef, typeof(IDCDeviceContext)); }

        /// <summary>
        /// Calling ObjectRefExtensions.CreateRef directly with typeof(IDevice) would return a value
        /// typed object; this wrapper exists so callers do not have to repeat that cast.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IDevice CreateRef(this IDevice objectRef) { return (IDevice)ObjectRefExtensions.CreateRef(objectRef, typeof(IDevice)); }

        /// <summary>
        /// An IDeviceBitmap receiver binds here and keeps its IDeviceBitmap type even if that
        /// interface derives from another listed one, because an exact parameter match beats a
        /// conversion to a base interface.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IDeviceBitmap CreateRef(this IDeviceBitmap objectRef) { return (IDeviceBitmap)ObjectRefExtensions.CreateRef(objectRef, typeof(IDeviceBitmap)); }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IDeviceBrush CreateRef(this IDeviceBrush objectRef) { return (IDeviceBrush)ObjectRefExtensions.CreateRef(objectRef, typeof(IDeviceBrush)); }

        /// <summary>
        /// The parameter is named objectRef in every overload and passed through unchanged; no
        /// overload reads, validates or changes the receiver before handing it on.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IDeviceColorContext CreateRef(this IDeviceColorContext objectRef) { return (IDeviceColorContext)ObjectRefExtensions.CreateRef(objectRef, typeof(IDeviceColorContext)); }

        /// <summary>
        /// The result is whatever the general method returns for
        /// typeof(IDeviceColorContextFactory); whether that is the same instance or a new one is
        /// decided there, not by this wrapper.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IDeviceColorContextFactory CreateRef(this IDeviceColorContextFactory objectRef) { return (IDeviceColorContextFactory)ObjectRefExtensions.CreateRef(objectRef, typeof(IDeviceColorContextFactory)); }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IDeviceContext CreateRef(this IDeviceContext objectRef) { return (IDeviceContext)ObjectRefExtensions.CreateRef(objectRef, typeof(IDeviceContext)); }

        /// <summary>
        /// Like every overload here, this one adds no error handling: any exception thrown by the
        /// general method propagates unchanged to the caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IDeviceEffect CreateRef(this IDeviceEffect objectRef) { return (IDeviceEffect)ObjectRefExtensions.CreateRef(objectRef, typeof(IDeviceEffect)); }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IDeviceEffectContext CreateRef(this IDeviceEffectContext objectRef) { return (IDeviceEffectContext)ObjectRefExtensions.CreateRef(objectRef, typeof(IDeviceEffectContext)); }

        /// <summary>
        /// For IDeviceEffectFactory the shape is the same as for every other overload; only the
        /// parameter type, the typeof argument and the cast target change, all three naming the
        /// same interface.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IDeviceEffectFactory CreateRef(this IDeviceEffectFactory objectRef) { return (IDeviceEffectFactory)ObjectRefExtensions.CreateRef(objectRef, typeof(IDeviceEffectFactory)); }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IDeviceEffectImpl CreateRef(this IDeviceEffectImpl objectRef) { return (IDeviceEffectImpl)ObjectRefExtensions.CreateRef(objectRef, typeof(IDeviceEffectImpl)); }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IDeviceEffectProperties CreateRef(this IDeviceEffectProperties objectRef) { return (IDeviceEffectProperties)ObjectRefExtensions.CreateRef(objectRef, typeof(IDeviceEffectProperties)); }

        /// <summary>
        /// An interface with no overload of its own binds to the closest base interface listed
        /// here, if there is one, and the caller then gets back only that base type, such as
        /// IDeviceImage, so adding a dedicated overload changes the returned type.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IDeviceImage CreateRef(this IDeviceImage objectRef) { return (IDeviceImage)ObjectRefExtensions.CreateRef(objectRef, typeof(IDeviceImage)); }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IDeviceInk CreateRef(this IDeviceInk objectRef) { return (IDeviceInk)ObjectRefExtensions.CreateRef(objectRef, typeof(IDeviceInk)); }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IDeviceInkStyle CreateRef(this IDeviceInkStyle objectRef) { return (IDeviceInkStyle)ObjectRefExtensions.CreateRef(objectRef, typeof(IDeviceInkStyle)); }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IDeviceLayer CreateRef(this IDeviceLayer objectRef) { return (IDeviceLayer)ObjectRefExtensions.CreateRef(objectRef, typeof(IDeviceLayer)); }

        /// <summary>
        /// A new interface is supported by copying this pattern with its name in all three places;
        /// nothing else in the class needs to change.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IDeviceMesh CreateRef(this IDeviceMesh objectRef) { return (IDeviceMesh)ObjectRefExtensions.CreateRef(objectRef, typeof(IDeviceMesh)); }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IDirect2DFactory CreateRef(this IDirect2DFactory objectRef) { return (IDirect2DFactory)ObjectRefExtensions.CreateRef(objectRef, typeof(IDirect2DFactory)); }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IDirect2DMultithread CreateRef(this IDirect2DMultithread objectRef) { return (IDirect2DMultithread)ObjectRefExtensions.CreateRef(objectRef, typeof(IDirect2DMultithread)); }

        /// <summary>
        /// IDirect2DResource is the broadest-sounding parameter type here, but overload resolution
        /// still prefers any more specific listed interface the receiver's static type matches.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IDirect2DResource CreateRef(this IDirect2DResource objectRef) { return (IDirect2DResource)ObjectRefExtensions.CreateRef(objectRef, typeof(IDirect2DResource)); }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IDrawInfo CreateRef(this IDrawInfo objectRef) { return (IDrawInfo)ObjectRefExtensions.CreateRef(objectRef, typeof(IDrawInfo)); }

        /// <summary>
        /// The returned IDrawingStateBlock is typed, so member access on it is checked at compile
        /// time instead of through a cast at the call site.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IDrawingStateBlock CreateRef(this IDrawingStateBlock objectRef) { return (IDrawingStateBlock)ObjectRefExtensions.CreateRef(objectRef, typeof(IDrawingStateBlock)); }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IDrawTransform CreateRef(this IDrawTransform objectRef) { return (IDrawTransform)ObjectRefExtensions.CreateRef(objectRef, typeof(IDrawTransform)); }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IEllipseGeometry CreateRef(this IEllipseGeometry objectRef) { return (IEllipseGeometry)ObjectRefExtensions.CreateRef(objectRef, typeof(IEllipseGeometry)); }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IGdiInteropDeviceContext CreateRef(this IGdiInteropDeviceContext objectRef) { return (IGdiInteropDeviceContext)ObjectRefExtensions.CreateRef(objectRef, typeof(IGdiInteropDeviceContext)); }

        /// <summary>
        /// The cast from object to IGdiMetafile is a reference conversion: it checks the type and
        /// rebinds the static type, without copying or wrapping the returned object.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IGdiMetafile CreateRef(this IGdiMetafile objectRef) { return (IGdiMetafile)ObjectRefExtensions.CreateRef(objectRef, typeof(IGdiMetafile)); }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IGdiMetafileSink CreateRef(this IGdiMetafileSink objectRef) { return (IGdiMetafileSink)ObjectRefExtensions.CreateRef(objectRef, typeof(IGdiMetafileSink)); }

        /// <summary>
        /// Because IGeometry is the receiver's declared type here, this overload is also what a
        /// call binds to when a geometry is held only through IGeometry, whatever concrete geometry
        /// object it is.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IGeometry CreateRef(this IGeometry objectRef) { return (IGeometry)ObjectRefExtensions.CreateRef(objectRef, typeof(IGeometry)); }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IGeometryGroup CreateRef(this IGeometryGroup objectRef) { return (IGeometryGroup)ObjectRefExtensions.CreateRef(objectRef, typeof(IGeometryGroup)); }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IGeometryRealization CreateRef(this IGeometryRealization objectRef) { return (IGeometryRealization)ObjectRefExtensions.CreateRef(objectRef, typeof(IGeometryRealization)); }

        /// <summary>
        /// IGeometrySink and ISimplifiedGeometrySink each have their own overload, so a receiver
        /// typed as one keeps that type in the result rather than being widened to the other.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IGeometrySink CreateRef(this IGeometrySink objectRef) { return (IGeometrySink)ObjectRefExtensions.CreateRef(objectRef, typeof(IGeometrySink)); }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IGradientBrush CreateRef(this IGradientBrush objectRef) { return (IGradientBrush)ObjectRefExtensions.CreateRef(objectRef, typeof(IGradientBrush)); }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IGradientMesh CreateRef(this IGradientMesh objectRef) { return (IGradientMesh)ObjectRefExtensions.CreateRef(objectRef, typeof(IGradientMesh)); }

        /// <summary>
        /// The extension needs a using for this namespace at the call site; without it,
        /// objectRef.CreateRef() on an IGradientStopCollection will not resolve to this overload.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IGradientStopCollection CreateRef(this IGradientStopCollection objectRef) { return (IGradientStopCollection)ObjectRefExtensions.CreateRef(objectRef, typeof(IGradientStopCollection)); }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IHwndDeviceContext CreateRef(this IHwndDeviceContext objectRef) { return (IHwndDeviceContext)ObjectRefExtensions.CreateRef(objectRef, typeof(IHwndDeviceContext)); }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IImageBrush CreateRef(this IImageBrush objectRef) { return (IImageBrush)ObjectRefExtensions.CreateRef(objectRef, typeof(IImageBrush)); }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ILinearGradientBrush CreateRef(this ILinearGradientBrush objectRef) { return (ILinearGradientBrush)ObjectRefExtensions.CreateRef(objectRef, typeof(ILinearGradientBrush)); }

        /// <summary>
        /// ILookupTable3D and ILookupTable3DFactory are separate overloads; calling on a factory
        /// variable returns a factory-typed reference, never a table.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ILookupTable3D CreateRef(this ILookupTable3D objectRef) { return (ILookupTable3D)ObjectRefExtensions.CreateRef(objectRef, typeof(ILookupTable3D)); }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ILookupTable3DFactory CreateRef(this ILookupTable3DFactory objectRef) { return (ILookupTable3DFactory)ObjectRefExtensions.CreateRef(objectRef, typeof(ILookupTable3DFactory)); }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IOffsetTransform CreateRef(this IOffsetTransform objectRef) { return (IOffsetTransform)ObjectRefExtensions.CreateRef(objectRef, typeof(IOffsetTransform)); }

        /// <summary>
        /// Example trace: pathGeometry.CreateRef() with pathGeometry typed IPathGeometry passes
        /// typeof(IPathGeometry) to the general method, then casts its object result back,
        /// returning IPathGeometry.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IPathGeometry CreateRef(this IPathGeometry objectRef) { return (IPathGeometry)ObjectRefExtensions.CreateRef(objectRef, typeof(IPathGeometry)); }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IRadialGradientBrush CreateRef(this IRadialGradientBrush objectRef) { return (IRadialGradientBrush)ObjectRefExtensions.CreateRef(objectRef, typeof(IRadialGradientBrush)); }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IRectangleGeometry CreateRef(this IRectangleGeometry objectRef) { return (IRectangleGeometry)ObjectRefExtensions.CreateRef(objectRef, typeof(IRectangleGeometry)); }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IRenderInfo CreateRef(this IRenderInfo objectRef) { return (IRenderInfo)ObjectRefExtensions.CreateRef(objectRef, typeof(IRenderInfo)); }

        /// <summary>
        /// IResourceTexture follows the same rule as the others: cast and typeof must agree, or the
        /// general method's result may not satisfy the cast.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IResourceTexture CreateRef(this IResourceTexture objectRef) { return (IResourceTexture)ObjectRefExtensions.CreateRef(objectRef, typeof(IResourceTexture)); }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IRoundedRectangleGeometry CreateRef(this IRoundedRectangleGeometry objectRef) { return (IRoundedRectangleGeometry)ObjectRefExtensions.CreateRef(objectRef, typeof(IRoundedRectangleGeometry)); }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ISimplifiedGeometrySink CreateRef(this ISimplifiedGeometrySink objectRef) { return (ISimplifiedGeometrySink)ObjectRefExtensions.CreateRef(objectRef, typeof(ISimplifiedGeometrySink)); }

        /// <summary>
        /// The AggressiveInlining attribute is only a request; the JIT may still emit a real call,
        /// and the result is the same either way.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ISolidColorBrush CreateRef(this ISolidColorBrush objectRef) { return (ISolidColorBrush)ObjectRefExtensions.CreateRef(objectRef, typeof(ISolidColorBrush)); }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ISourceTransform CreateRef(this ISourceTransform objectRef) { return (ISourceTransform)ObjectRefExtensions.CreateRef(objectRef, typeof(ISourceTransform)); }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ISpriteBatch CreateRef(this ISpriteBatch objectRef) { return (ISpriteBatch)ObjectRefExtensions.CreateRef(objectRef, typeof(ISpriteBatch)); }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IStrokeStyle CreateRef(this IStrokeStyle objectRef) { return (IStrokeStyle)ObjectRefExtensions.CreateRef(objectRef, typeof(IStrokeStyle)); }

        /// <summary>
        /// The SVG interfaces from here to ISvgStrokeDashArray use the same wrapper shape, relying
        /// on the using for the Svg namespace at the top.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ISvgAttribute CreateRef(this ISvgAttribute objectRef) { return (ISvgAttribute)ObjectRefExtensions.CreateRef(objectRef, typeof(ISvgAttribute)); }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ISvgDocument CreateRef(this ISvgDocument objectRef) { return (ISvgDocument)ObjectRefExtensions.CreateRef(objectRef, typeof(ISvgDocument)); }

        /// <summary>
        /// A receiver typed as ISvgElement binds to this overload even when another overload exists
        /// for some other interface the same object implements.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ISvgElement CreateRef(this ISvgElement objectRef) { return (ISvgElement)ObjectRefExtensions.CreateRef(objectRef, typeof(ISvgElement)); }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ISvgGlyphStyle CreateRef(this ISvgGlyphStyle objectRef) { return (ISvgGlyphStyle)ObjectRefExtensions.CreateRef(objectRef, typeof(ISvgGlyphStyle)); }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ISvgPaint CreateRef(this ISvgPaint objectRef) { return (ISvgPaint)ObjectRefExtensions.CreateRef(objectRef, typeof(ISvgPaint)); }

        /// <summary>
        /// The method is static and keeps no fields, so concurrent calls on different receivers
        /// share nothing in this class; any thread rules come only from the general method and the
        /// object.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ISvgPathData CreateRef(this ISvgPathData objectRef) { return (ISvgPathData)ObjectRefExtensions.CreateRef(objectRef, typeof(ISvgPathData)); }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ISvgPointCollection CreateRef(this ISvgPointCollection objectRef) { return (ISvgPointCollection)ObjectRefExtensions.CreateRef(objectRef, typeof(ISvgPointCollection)); }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ISvgStrokeDashArray CreateRef(this ISvgStrokeDashArray objectRef) { return (ISvgStrokeDashArray)ObjectRefExtensions.CreateRef(objectRef, typeof(ISvgStrokeDashArray)); }

        /// <summary>
        /// ITessellationSink has its own overload, so a tessellation sink keeps its own type in the
        /// result instead of being widened to another sink interface.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ITessellationSink CreateRef(this ITessellationSink objectRef) { return (ITessellationSink)ObjectRefExtensions.CreateRef(objectRef, typeof(ITessellationSink)); }

        /// <summary>
        /// ITransform sits before ITransformedGeometry in the case-insensitive order, since
        /// "ITransform" is a prefix of the longer names that follow it.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ITransform CreateRef(this ITransform objectRef) { return (ITransform)ObjectRefExtensions.CreateRef(objectRef, typeof(ITransform)); }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ITransformedGeometry CreateRef(this ITransformedGeometry objectRef) { return (ITransformedGeometry)ObjectRefExtensions.CreateRef(objectRef, typeof(ITransformedGeometry)); }

        /// <summary>
        /// ITransformGraph comes after ITransformedGeometry because lowercase e sorts before G once
        /// case is ignored, which confirms the ordering rule used throughout.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ITransformGraph CreateRef(this ITransformGraph objectRef) { return (ITransformGraph)ObjectRefExtensions.CreateRef(objectRef, typeof(ITransformGraph)); }

        /// <summary>
        /// Being last changes nothing about binding; overload choice depends only on the receiver's
        /// static type, never on where the method appears in the class.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ITransformNode CreateRef(this ITransformNode objectRef) { return (ITransformNode)ObjectRefExtensions.CreateRef(objectRef, typeof(ITransformNode)); }
    }
}
