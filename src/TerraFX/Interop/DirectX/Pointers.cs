/*
 * Wraps raw COM interface pointers for Direct2D, Direct3D 11, DirectComposition, DirectWrite and
 * DXGI in CastPtr values whose type arguments name the interface and then each interface above it,
 * ending with IUnknown. Every __cast overload takes the pointer by value, takes the address of
 * that local copy, reads it back as the matching CastPtr instantiation and returns that, so the
 * result holds the same bits as the input. None of these methods reads the COM object, calls
 * AddRef or Release, or checks for null, so ownership and reference counts stay with the caller.
 * The overload is chosen by the static pointer type the caller holds, and that type decides which
 * chain of type arguments the result carries.
 */
using System.Runtime.CompilerServices;
using PointerToolkit;

namespace TerraFX.Interop.DirectX;

/// <summary>
/// Holds only static overloads with no fields, so there is no shared state and no required call
/// order. Overload resolution goes by the exact pointer type of the argument. For example, an
/// ID2D1Image* selects the three-argument chain ID2D1Image, ID2D1Resource, IUnknown, while an
/// ID2D1ImageSource* selects the four-argument chain that puts ID2D1ImageSource first. Each
/// reinterpretation reads as many bytes as the CastPtr instantiation occupies, starting at the
/// address of a pointer-sized parameter, so that struct must be no larger than one pointer.
/// </summary>
public static class Pointers
{
    /// <summary>
    /// Returns a five-argument chain: ID2D1Bitmap1, ID2D1Bitmap, ID2D1Image, ID2D1Resource,
    /// IUnknown. Because &amp;a is the address of the parameter itself, the dereference copies the
    /// pointer value and never touches the bitmap object; a null input comes back as a null-valued
    /// result.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<ID2D1Bitmap1, ID2D1Bitmap, ID2D1Image, ID2D1Resource, TerraFX.Interop.Windows.IUnknown> __cast(ID2D1Bitmap1* a) => *((CastPtr<ID2D1Bitmap1, ID2D1Bitmap, ID2D1Image, ID2D1Resource, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Follows the brush branch with five arguments: ID2D1BitmapBrush1, ID2D1BitmapBrush,
    /// ID2D1Brush, ID2D1Resource, IUnknown. The inlining hint lets the JIT reduce the call to a
    /// plain register or stack move.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<ID2D1BitmapBrush1, ID2D1BitmapBrush, ID2D1Brush, ID2D1Resource, TerraFX.Interop.Windows.IUnknown> __cast(ID2D1BitmapBrush1* a) => *((CastPtr<ID2D1BitmapBrush1, ID2D1BitmapBrush, ID2D1Brush, ID2D1Resource, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// The chain passes through ID2D1ConcreteTransform and ID2D1TransformNode to IUnknown and
    /// contains no ID2D1Resource, for four type arguments in total.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<ID2D1BlendTransform, ID2D1ConcreteTransform, ID2D1TransformNode, TerraFX.Interop.Windows.IUnknown> __cast(ID2D1BlendTransform* a) => *((CastPtr<ID2D1BlendTransform, ID2D1ConcreteTransform, ID2D1TransformNode, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Has the same four-argument transform shape as the blend overload, with ID2D1BorderTransform
    /// first and ID2D1ConcreteTransform second.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<ID2D1BorderTransform, ID2D1ConcreteTransform, ID2D1TransformNode, TerraFX.Interop.Windows.IUnknown> __cast(ID2D1BorderTransform* a) => *((CastPtr<ID2D1BorderTransform, ID2D1ConcreteTransform, ID2D1TransformNode, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Lists only three type arguments, going straight from ID2D1BoundsAdjustmentTransform to
    /// ID2D1TransformNode with no ID2D1ConcreteTransform in between.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<ID2D1BoundsAdjustmentTransform, ID2D1TransformNode, TerraFX.Interop.Windows.IUnknown> __cast(ID2D1BoundsAdjustmentTransform* a) => *((CastPtr<ID2D1BoundsAdjustmentTransform, ID2D1TransformNode, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Is the base brush overload with three arguments. A derived brush pointer such as
    /// ID2D1SolidColorBrush* selects its own longer overload, not this one.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<ID2D1Brush, ID2D1Resource, TerraFX.Interop.Windows.IUnknown> __cast(ID2D1Brush* a) => *((CastPtr<ID2D1Brush, ID2D1Resource, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Returns four type arguments, from ID2D1ColorContext1 through ID2D1ColorContext and
    /// ID2D1Resource to IUnknown.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<ID2D1ColorContext1, ID2D1ColorContext, ID2D1Resource, TerraFX.Interop.Windows.IUnknown> __cast(ID2D1ColorContext1* a) => *((CastPtr<ID2D1ColorContext1, ID2D1ColorContext, ID2D1Resource, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Places ID2D1CommandList on the image branch: ID2D1CommandList, ID2D1Image, ID2D1Resource,
    /// IUnknown.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<ID2D1CommandList, ID2D1Image, ID2D1Resource, TerraFX.Interop.Windows.IUnknown> __cast(ID2D1CommandList* a) => *((CastPtr<ID2D1CommandList, ID2D1Image, ID2D1Resource, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Lists seven type arguments, from ID2D1CommandSink5 down through sinks 4, 3, 2, 1 and the
    /// unnumbered sink to IUnknown. There is no ID2D1Resource in this chain.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<ID2D1CommandSink5, ID2D1CommandSink4, ID2D1CommandSink3, ID2D1CommandSink2, ID2D1CommandSink1, ID2D1CommandSink, TerraFX.Interop.Windows.IUnknown> __cast(ID2D1CommandSink5* a) => *((CastPtr<ID2D1CommandSink5, ID2D1CommandSink4, ID2D1CommandSink3, ID2D1CommandSink2, ID2D1CommandSink1, ID2D1CommandSink, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Is the three-argument overload for ID2D1ConcreteTransform itself. The blend and border
    /// transform pointers pick their own four-argument overloads.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<ID2D1ConcreteTransform, ID2D1TransformNode, TerraFX.Interop.Windows.IUnknown> __cast(ID2D1ConcreteTransform* a) => *((CastPtr<ID2D1ConcreteTransform, ID2D1TransformNode, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Lists nine type arguments: ID2D1Device6 down to ID2D1Device, then ID2D1Resource and
    /// IUnknown. The extra length changes only the static type; the copied value is still the
    /// single pointer in a.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<ID2D1Device6, ID2D1Device5, ID2D1Device4, ID2D1Device3, ID2D1Device2, ID2D1Device1, ID2D1Device, ID2D1Resource, TerraFX.Interop.Windows.IUnknown> __cast(ID2D1Device6* a) => *((CastPtr<ID2D1Device6, ID2D1Device5, ID2D1Device4, ID2D1Device3, ID2D1Device2, ID2D1Device1, ID2D1Device, ID2D1Resource, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Has the longest Direct2D chain here, with ten type arguments: the six numbered device
    /// contexts, ID2D1DeviceContext, ID2D1RenderTarget, ID2D1Resource, IUnknown.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<ID2D1DeviceContext6, ID2D1DeviceContext5, ID2D1DeviceContext4, ID2D1DeviceContext3, ID2D1DeviceContext2, ID2D1DeviceContext1, ID2D1DeviceContext, ID2D1RenderTarget, ID2D1Resource, TerraFX.Interop.Windows.IUnknown> __cast(ID2D1DeviceContext6* a) => *((CastPtr<ID2D1DeviceContext6, ID2D1DeviceContext5, ID2D1DeviceContext4, ID2D1DeviceContext3, ID2D1DeviceContext2, ID2D1DeviceContext1, ID2D1DeviceContext, ID2D1RenderTarget, ID2D1Resource, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Gives three type arguments, ID2D1DrawInfo, ID2D1RenderInfo, IUnknown. An ID2D1RenderInfo*
    /// argument selects the two-argument overload further down instead.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<ID2D1DrawInfo, ID2D1RenderInfo, TerraFX.Interop.Windows.IUnknown> __cast(ID2D1DrawInfo* a) => *((CastPtr<ID2D1DrawInfo, ID2D1RenderInfo, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Returns four type arguments, from ID2D1DrawingStateBlock1 through ID2D1DrawingStateBlock and
    /// ID2D1Resource to IUnknown.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<ID2D1DrawingStateBlock1, ID2D1DrawingStateBlock, ID2D1Resource, TerraFX.Interop.Windows.IUnknown> __cast(ID2D1DrawingStateBlock1* a) => *((CastPtr<ID2D1DrawingStateBlock1, ID2D1DrawingStateBlock, ID2D1Resource, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Chains ID2D1Effect to ID2D1Properties and then IUnknown, so the result names ID2D1Properties
    /// rather than ID2D1Resource as the middle step.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<ID2D1Effect, ID2D1Properties, TerraFX.Interop.Windows.IUnknown> __cast(ID2D1Effect* a) => *((CastPtr<ID2D1Effect, ID2D1Properties, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Lists four type arguments, ID2D1EffectContext2, ID2D1EffectContext1, ID2D1EffectContext,
    /// IUnknown, with no resource interface between them.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<ID2D1EffectContext2, ID2D1EffectContext1, ID2D1EffectContext, TerraFX.Interop.Windows.IUnknown> __cast(ID2D1EffectContext2* a) => *((CastPtr<ID2D1EffectContext2, ID2D1EffectContext1, ID2D1EffectContext, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Puts the ellipse on the geometry branch with four arguments: ID2D1EllipseGeometry,
    /// ID2D1Geometry, ID2D1Resource, IUnknown.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<ID2D1EllipseGeometry, ID2D1Geometry, ID2D1Resource, TerraFX.Interop.Windows.IUnknown> __cast(ID2D1EllipseGeometry* a) => *((CastPtr<ID2D1EllipseGeometry, ID2D1Geometry, ID2D1Resource, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Lists nine type arguments, from ID2D1Factory7 through the numbered and unnumbered factories
    /// straight to IUnknown, with no ID2D1Resource.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<ID2D1Factory7, ID2D1Factory6, ID2D1Factory5, ID2D1Factory4, ID2D1Factory3, ID2D1Factory2, ID2D1Factory1, ID2D1Factory, TerraFX.Interop.Windows.IUnknown> __cast(ID2D1Factory7* a) => *((CastPtr<ID2D1Factory7, ID2D1Factory6, ID2D1Factory5, ID2D1Factory4, ID2D1Factory3, ID2D1Factory2, ID2D1Factory1, ID2D1Factory, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Returns four type arguments, ID2D1GdiMetafile1, ID2D1GdiMetafile, ID2D1Resource, IUnknown.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<ID2D1GdiMetafile1, ID2D1GdiMetafile, ID2D1Resource, TerraFX.Interop.Windows.IUnknown> __cast(ID2D1GdiMetafile1* a) => *((CastPtr<ID2D1GdiMetafile1, ID2D1GdiMetafile, ID2D1Resource, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Is the base geometry overload with three arguments. Each specific geometry pointer type,
    /// such as ID2D1PathGeometry*, binds to its own longer overload.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<ID2D1Geometry, ID2D1Resource, TerraFX.Interop.Windows.IUnknown> __cast(ID2D1Geometry* a) => *((CastPtr<ID2D1Geometry, ID2D1Resource, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Returns four type arguments, with ID2D1GeometryGroup placed over ID2D1Geometry,
    /// ID2D1Resource and IUnknown.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<ID2D1GeometryGroup, ID2D1Geometry, ID2D1Resource, TerraFX.Interop.Windows.IUnknown> __cast(ID2D1GeometryGroup* a) => *((CastPtr<ID2D1GeometryGroup, ID2D1Geometry, ID2D1Resource, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Uses three arguments, ID2D1GeometryRealization, ID2D1Resource, IUnknown, which puts it
    /// beside the geometries rather than under ID2D1Geometry.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<ID2D1GeometryRealization, ID2D1Resource, TerraFX.Interop.Windows.IUnknown> __cast(ID2D1GeometryRealization* a) => *((CastPtr<ID2D1GeometryRealization, ID2D1Resource, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Gives three type arguments, ID2D1GeometrySink, ID2D1SimplifiedGeometrySink, IUnknown. The
    /// sink chain contains no resource interface.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<ID2D1GeometrySink, ID2D1SimplifiedGeometrySink, TerraFX.Interop.Windows.IUnknown> __cast(ID2D1GeometrySink* a) => *((CastPtr<ID2D1GeometrySink, ID2D1SimplifiedGeometrySink, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Returns three type arguments, from ID2D1GradientMesh through ID2D1Resource to IUnknown.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<ID2D1GradientMesh, ID2D1Resource, TerraFX.Interop.Windows.IUnknown> __cast(ID2D1GradientMesh* a) => *((CastPtr<ID2D1GradientMesh, ID2D1Resource, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Returns four type arguments, ID2D1GradientStopCollection1, ID2D1GradientStopCollection,
    /// ID2D1Resource, IUnknown.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<ID2D1GradientStopCollection1, ID2D1GradientStopCollection, ID2D1Resource, TerraFX.Interop.Windows.IUnknown> __cast(ID2D1GradientStopCollection1* a) => *((CastPtr<ID2D1GradientStopCollection1, ID2D1GradientStopCollection, ID2D1Resource, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Is the base image overload with three arguments. Bitmap, command list and image source
    /// pointers each pick a longer overload that also names ID2D1Image.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<ID2D1Image, ID2D1Resource, TerraFX.Interop.Windows.IUnknown> __cast(ID2D1Image* a) => *((CastPtr<ID2D1Image, ID2D1Resource, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Returns four type arguments on the brush branch: ID2D1ImageBrush, ID2D1Brush, ID2D1Resource,
    /// IUnknown.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<ID2D1ImageBrush, ID2D1Brush, ID2D1Resource, TerraFX.Interop.Windows.IUnknown> __cast(ID2D1ImageBrush* a) => *((CastPtr<ID2D1ImageBrush, ID2D1Brush, ID2D1Resource, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Returns four type arguments, with ID2D1ImageSource placed over ID2D1Image, ID2D1Resource and
    /// IUnknown.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<ID2D1ImageSource, ID2D1Image, ID2D1Resource, TerraFX.Interop.Windows.IUnknown> __cast(ID2D1ImageSource* a) => *((CastPtr<ID2D1ImageSource, ID2D1Image, ID2D1Resource, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Lists five type arguments, adding ID2D1ImageSourceFromWic on top of the image source chain.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<ID2D1ImageSourceFromWic, ID2D1ImageSource, ID2D1Image, ID2D1Resource, TerraFX.Interop.Windows.IUnknown> __cast(ID2D1ImageSourceFromWic* a) => *((CastPtr<ID2D1ImageSourceFromWic, ID2D1ImageSource, ID2D1Image, ID2D1Resource, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Returns three type arguments, ID2D1Ink, ID2D1Resource, IUnknown.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<ID2D1Ink, ID2D1Resource, TerraFX.Interop.Windows.IUnknown> __cast(ID2D1Ink* a) => *((CastPtr<ID2D1Ink, ID2D1Resource, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Returns three type arguments, ID2D1InkStyle, ID2D1Resource, IUnknown, the same shape as the
    /// ink overload above it.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<ID2D1InkStyle, ID2D1Resource, TerraFX.Interop.Windows.IUnknown> __cast(ID2D1InkStyle* a) => *((CastPtr<ID2D1InkStyle, ID2D1Resource, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Returns three type arguments, ID2D1Layer, ID2D1Resource, IUnknown.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<ID2D1Layer, ID2D1Resource, TerraFX.Interop.Windows.IUnknown> __cast(ID2D1Layer* a) => *((CastPtr<ID2D1Layer, ID2D1Resource, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Returns four type arguments on the brush branch, with ID2D1LinearGradientBrush first.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<ID2D1LinearGradientBrush, ID2D1Brush, ID2D1Resource, TerraFX.Interop.Windows.IUnknown> __cast(ID2D1LinearGradientBrush* a) => *((CastPtr<ID2D1LinearGradientBrush, ID2D1Brush, ID2D1Resource, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Returns three type arguments, ID2D1LookupTable3D, ID2D1Resource, IUnknown.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<ID2D1LookupTable3D, ID2D1Resource, TerraFX.Interop.Windows.IUnknown> __cast(ID2D1LookupTable3D* a) => *((CastPtr<ID2D1LookupTable3D, ID2D1Resource, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Returns three type arguments, ID2D1Mesh, ID2D1Resource, IUnknown.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<ID2D1Mesh, ID2D1Resource, TerraFX.Interop.Windows.IUnknown> __cast(ID2D1Mesh* a) => *((CastPtr<ID2D1Mesh, ID2D1Resource, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Is one of the two-argument overloads, with ID2D1Multithread followed directly by IUnknown.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<ID2D1Multithread, TerraFX.Interop.Windows.IUnknown> __cast(ID2D1Multithread* a) => *((CastPtr<ID2D1Multithread, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Gives three type arguments, ID2D1OffsetTransform, ID2D1TransformNode, IUnknown, without
    /// ID2D1ConcreteTransform.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<ID2D1OffsetTransform, ID2D1TransformNode, TerraFX.Interop.Windows.IUnknown> __cast(ID2D1OffsetTransform* a) => *((CastPtr<ID2D1OffsetTransform, ID2D1TransformNode, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Returns four type arguments: ID2D1PathGeometry, ID2D1Geometry, ID2D1Resource, IUnknown.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<ID2D1PathGeometry, ID2D1Geometry, ID2D1Resource, TerraFX.Interop.Windows.IUnknown> __cast(ID2D1PathGeometry* a) => *((CastPtr<ID2D1PathGeometry, ID2D1Geometry, ID2D1Resource, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Lists five type arguments, inserting ID2D1PathGeometry1 above the four used by the
    /// ID2D1PathGeometry overload.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<ID2D1PathGeometry1, ID2D1PathGeometry, ID2D1Geometry, ID2D1Resource, TerraFX.Interop.Windows.IUnknown> __cast(ID2D1PathGeometry1* a) => *((CastPtr<ID2D1PathGeometry1, ID2D1PathGeometry, ID2D1Geometry, ID2D1Resource, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Uses two type arguments, ID2D1Properties then IUnknown. ID2D1Effect* arguments bind to the
    /// three-argument overload instead.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<ID2D1Properties, TerraFX.Interop.Windows.IUnknown> __cast(ID2D1Properties* a) => *((CastPtr<ID2D1Properties, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Returns four type arguments on the brush branch, with ID2D1RadialGradientBrush first.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<ID2D1RadialGradientBrush, ID2D1Brush, ID2D1Resource, TerraFX.Interop.Windows.IUnknown> __cast(ID2D1RadialGradientBrush* a) => *((CastPtr<ID2D1RadialGradientBrush, ID2D1Brush, ID2D1Resource, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Returns four type arguments on the geometry branch, with ID2D1RectangleGeometry first.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<ID2D1RectangleGeometry, ID2D1Geometry, ID2D1Resource, TerraFX.Interop.Windows.IUnknown> __cast(ID2D1RectangleGeometry* a) => *((CastPtr<ID2D1RectangleGeometry, ID2D1Geometry, ID2D1Resource, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Uses two type arguments, ID2D1RenderInfo, IUnknown.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<ID2D1RenderInfo, TerraFX.Interop.Windows.IUnknown> __cast(ID2D1RenderInfo* a) => *((CastPtr<ID2D1RenderInfo, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Uses two type arguments, ID2D1Resource, IUnknown. A pointer statically typed as
    /// ID2D1Resource* reaches this overload whatever object it actually points to, because
    /// selection is by static type only.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<ID2D1Resource, TerraFX.Interop.Windows.IUnknown> __cast(ID2D1Resource* a) => *((CastPtr<ID2D1Resource, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Uses two type arguments, ID2D1ResourceTexture, IUnknown. Despite the name, the chain does
    /// not include ID2D1Resource.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<ID2D1ResourceTexture, TerraFX.Interop.Windows.IUnknown> __cast(ID2D1ResourceTexture* a) => *((CastPtr<ID2D1ResourceTexture, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Returns four type arguments on the geometry branch, with ID2D1RoundedRectangleGeometry
    /// first.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<ID2D1RoundedRectangleGeometry, ID2D1Geometry, ID2D1Resource, TerraFX.Interop.Windows.IUnknown> __cast(ID2D1RoundedRectangleGeometry* a) => *((CastPtr<ID2D1RoundedRectangleGeometry, ID2D1Geometry, ID2D1Resource, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Uses two type arguments, ID2D1SimplifiedGeometrySink, IUnknown. It is the base of the
    /// three-argument geometry sink chain.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<ID2D1SimplifiedGeometrySink, TerraFX.Interop.Windows.IUnknown> __cast(ID2D1SimplifiedGeometrySink* a) => *((CastPtr<ID2D1SimplifiedGeometrySink, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Returns four type arguments on the brush branch, with ID2D1SolidColorBrush first.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<ID2D1SolidColorBrush, ID2D1Brush, ID2D1Resource, TerraFX.Interop.Windows.IUnknown> __cast(ID2D1SolidColorBrush* a) => *((CastPtr<ID2D1SolidColorBrush, ID2D1Brush, ID2D1Resource, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Returns three type arguments, ID2D1SpriteBatch, ID2D1Resource, IUnknown.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<ID2D1SpriteBatch, ID2D1Resource, TerraFX.Interop.Windows.IUnknown> __cast(ID2D1SpriteBatch* a) => *((CastPtr<ID2D1SpriteBatch, ID2D1Resource, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Returns four type arguments, ID2D1StrokeStyle1, ID2D1StrokeStyle, ID2D1Resource, IUnknown.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<ID2D1StrokeStyle1, ID2D1StrokeStyle, ID2D1Resource, TerraFX.Interop.Windows.IUnknown> __cast(ID2D1StrokeStyle1* a) => *((CastPtr<ID2D1StrokeStyle1, ID2D1StrokeStyle, ID2D1Resource, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Returns three type arguments, ID2D1SvgAttribute, ID2D1Resource, IUnknown. The paint, path
    /// data, point collection and dash array overloads each add one level above this chain.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<ID2D1SvgAttribute, ID2D1Resource, TerraFX.Interop.Windows.IUnknown> __cast(ID2D1SvgAttribute* a) => *((CastPtr<ID2D1SvgAttribute, ID2D1Resource, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Returns three type arguments, ID2D1SvgDocument, ID2D1Resource, IUnknown.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<ID2D1SvgDocument, ID2D1Resource, TerraFX.Interop.Windows.IUnknown> __cast(ID2D1SvgDocument* a) => *((CastPtr<ID2D1SvgDocument, ID2D1Resource, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Returns three type arguments, ID2D1SvgElement, ID2D1Resource, IUnknown.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<ID2D1SvgElement, ID2D1Resource, TerraFX.Interop.Windows.IUnknown> __cast(ID2D1SvgElement* a) => *((CastPtr<ID2D1SvgElement, ID2D1Resource, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Returns three type arguments, ID2D1SvgGlyphStyle, ID2D1Resource, IUnknown.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<ID2D1SvgGlyphStyle, ID2D1Resource, TerraFX.Interop.Windows.IUnknown> __cast(ID2D1SvgGlyphStyle* a) => *((CastPtr<ID2D1SvgGlyphStyle, ID2D1Resource, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Returns four type arguments, ID2D1SvgPaint, ID2D1SvgAttribute, ID2D1Resource, IUnknown.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<ID2D1SvgPaint, ID2D1SvgAttribute, ID2D1Resource, TerraFX.Interop.Windows.IUnknown> __cast(ID2D1SvgPaint* a) => *((CastPtr<ID2D1SvgPaint, ID2D1SvgAttribute, ID2D1Resource, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Returns four type arguments, with ID2D1SvgPathData placed over the SVG attribute chain.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<ID2D1SvgPathData, ID2D1SvgAttribute, ID2D1Resource, TerraFX.Interop.Windows.IUnknown> __cast(ID2D1SvgPathData* a) => *((CastPtr<ID2D1SvgPathData, ID2D1SvgAttribute, ID2D1Resource, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Returns four type arguments, with ID2D1SvgPointCollection placed over the SVG attribute
    /// chain.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<ID2D1SvgPointCollection, ID2D1SvgAttribute, ID2D1Resource, TerraFX.Interop.Windows.IUnknown> __cast(ID2D1SvgPointCollection* a) => *((CastPtr<ID2D1SvgPointCollection, ID2D1SvgAttribute, ID2D1Resource, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Returns four type arguments, with ID2D1SvgStrokeDashArray placed over the SVG attribute
    /// chain.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<ID2D1SvgStrokeDashArray, ID2D1SvgAttribute, ID2D1Resource, TerraFX.Interop.Windows.IUnknown> __cast(ID2D1SvgStrokeDashArray* a) => *((CastPtr<ID2D1SvgStrokeDashArray, ID2D1SvgAttribute, ID2D1Resource, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Uses two type arguments, ID2D1TessellationSink, IUnknown. It is unrelated to the geometry
    /// sink chain.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<ID2D1TessellationSink, TerraFX.Interop.Windows.IUnknown> __cast(ID2D1TessellationSink* a) => *((CastPtr<ID2D1TessellationSink, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Returns three type arguments, ID2D1Transform, ID2D1TransformNode, IUnknown.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<ID2D1Transform, ID2D1TransformNode, TerraFX.Interop.Windows.IUnknown> __cast(ID2D1Transform* a) => *((CastPtr<ID2D1Transform, ID2D1TransformNode, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Returns four type arguments on the geometry branch, with ID2D1TransformedGeometry first.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<ID2D1TransformedGeometry, ID2D1Geometry, ID2D1Resource, TerraFX.Interop.Windows.IUnknown> __cast(ID2D1TransformedGeometry* a) => *((CastPtr<ID2D1TransformedGeometry, ID2D1Geometry, ID2D1Resource, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Returns four type arguments on the image branch: ID2D1TransformedImageSource, ID2D1Image,
    /// ID2D1Resource, IUnknown. ID2D1ImageSource is not part of this chain.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<ID2D1TransformedImageSource, ID2D1Image, ID2D1Resource, TerraFX.Interop.Windows.IUnknown> __cast(ID2D1TransformedImageSource* a) => *((CastPtr<ID2D1TransformedImageSource, ID2D1Image, ID2D1Resource, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Uses two type arguments, ID2D1TransformGraph, IUnknown. ID2D1TransformNode does not appear
    /// in this chain.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<ID2D1TransformGraph, TerraFX.Interop.Windows.IUnknown> __cast(ID2D1TransformGraph* a) => *((CastPtr<ID2D1TransformGraph, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Uses two type arguments, ID2D1TransformNode, IUnknown, the root that the transform overloads
    /// above chain up to.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<ID2D1TransformNode, TerraFX.Interop.Windows.IUnknown> __cast(ID2D1TransformNode* a) => *((CastPtr<ID2D1TransformNode, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Begins the Direct3D 11 group with two type arguments, ID3D11Device, IUnknown.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<ID3D11Device, TerraFX.Interop.Windows.IUnknown> __cast(ID3D11Device* a) => *((CastPtr<ID3D11Device, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Returns three type arguments, ID3D11Device1, ID3D11Device, IUnknown.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<ID3D11Device1, ID3D11Device, TerraFX.Interop.Windows.IUnknown> __cast(ID3D11Device1* a) => *((CastPtr<ID3D11Device1, ID3D11Device, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Returns four type arguments, from ID3D11Device2 through ID3D11Device1 and ID3D11Device to
    /// IUnknown.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<ID3D11Device2, ID3D11Device1, ID3D11Device, TerraFX.Interop.Windows.IUnknown> __cast(ID3D11Device2* a) => *((CastPtr<ID3D11Device2, ID3D11Device1, ID3D11Device, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Returns five type arguments. For example, passing an ID3D11Device3* yields a result whose
    /// second argument is ID3D11Device2.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<ID3D11Device3, ID3D11Device2, ID3D11Device1, ID3D11Device, TerraFX.Interop.Windows.IUnknown> __cast(ID3D11Device3* a) => *((CastPtr<ID3D11Device3, ID3D11Device2, ID3D11Device1, ID3D11Device, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Returns six type arguments, starting at ID3D11Device4 and stepping down one number at a
    /// time.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<ID3D11Device4, ID3D11Device3, ID3D11Device2, ID3D11Device1, ID3D11Device, TerraFX.Interop.Windows.IUnknown> __cast(ID3D11Device4* a) => *((CastPtr<ID3D11Device4, ID3D11Device3, ID3D11Device2, ID3D11Device1, ID3D11Device, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Returns seven type arguments, starting at ID3D11Device5, the longest Direct3D chain here.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<ID3D11Device5, ID3D11Device4, ID3D11Device3, ID3D11Device2, ID3D11Device1, ID3D11Device, TerraFX.Interop.Windows.IUnknown> __cast(ID3D11Device5* a) => *((CastPtr<ID3D11Device5, ID3D11Device4, ID3D11Device3, ID3D11Device2, ID3D11Device1, ID3D11Device, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Uses two type arguments, ID3D11DeviceChild, IUnknown. The context and resource overloads
    /// below both pass through it.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<ID3D11DeviceChild, TerraFX.Interop.Windows.IUnknown> __cast(ID3D11DeviceChild* a) => *((CastPtr<ID3D11DeviceChild, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Returns three type arguments, ID3D11DeviceContext, ID3D11DeviceChild, IUnknown. Unlike the
    /// devices, the context chain goes through the device child interface.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<ID3D11DeviceContext, ID3D11DeviceChild, TerraFX.Interop.Windows.IUnknown> __cast(ID3D11DeviceContext* a) => *((CastPtr<ID3D11DeviceContext, ID3D11DeviceChild, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Returns four type arguments, with ID3D11DeviceContext1 placed over the context chain.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<ID3D11DeviceContext1, ID3D11DeviceContext, ID3D11DeviceChild, TerraFX.Interop.Windows.IUnknown> __cast(ID3D11DeviceContext1* a) => *((CastPtr<ID3D11DeviceContext1, ID3D11DeviceContext, ID3D11DeviceChild, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Uses two type arguments, ID3D11Multithread, IUnknown, the same shape as the Direct2D
    /// multithread overload.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<ID3D11Multithread, TerraFX.Interop.Windows.IUnknown> __cast(ID3D11Multithread* a) => *((CastPtr<ID3D11Multithread, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Returns three type arguments, ID3D11Resource, ID3D11DeviceChild, IUnknown.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<ID3D11Resource, ID3D11DeviceChild, TerraFX.Interop.Windows.IUnknown> __cast(ID3D11Resource* a) => *((CastPtr<ID3D11Resource, ID3D11DeviceChild, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Begins the DirectComposition group. It returns four type arguments, with the affine
    /// transform effect placed over IDCompositionFilterEffect, IDCompositionEffect and IUnknown.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<IDCompositionAffineTransform2DEffect, IDCompositionFilterEffect, IDCompositionEffect, TerraFX.Interop.Windows.IUnknown> __cast(IDCompositionAffineTransform2DEffect* a) => *((CastPtr<IDCompositionAffineTransform2DEffect, IDCompositionFilterEffect, IDCompositionEffect, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Uses two type arguments, IDCompositionAnimation, IUnknown.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<IDCompositionAnimation, TerraFX.Interop.Windows.IUnknown> __cast(IDCompositionAnimation* a) => *((CastPtr<IDCompositionAnimation, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Returns four type arguments through the filter effect chain, with the arithmetic composite
    /// effect first.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<IDCompositionArithmeticCompositeEffect, IDCompositionFilterEffect, IDCompositionEffect, TerraFX.Interop.Windows.IUnknown> __cast(IDCompositionArithmeticCompositeEffect* a) => *((CastPtr<IDCompositionArithmeticCompositeEffect, IDCompositionFilterEffect, IDCompositionEffect, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Returns four type arguments through the filter effect chain, with IDCompositionBlendEffect
    /// first.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<IDCompositionBlendEffect, IDCompositionFilterEffect, IDCompositionEffect, TerraFX.Interop.Windows.IUnknown> __cast(IDCompositionBlendEffect* a) => *((CastPtr<IDCompositionBlendEffect, IDCompositionFilterEffect, IDCompositionEffect, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Returns four type arguments through the filter effect chain, with
    /// IDCompositionBrightnessEffect first.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<IDCompositionBrightnessEffect, IDCompositionFilterEffect, IDCompositionEffect, TerraFX.Interop.Windows.IUnknown> __cast(IDCompositionBrightnessEffect* a) => *((CastPtr<IDCompositionBrightnessEffect, IDCompositionFilterEffect, IDCompositionEffect, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Uses two type arguments, IDCompositionClip, IUnknown.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<IDCompositionClip, TerraFX.Interop.Windows.IUnknown> __cast(IDCompositionClip* a) => *((CastPtr<IDCompositionClip, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Returns four type arguments through the filter effect chain, with
    /// IDCompositionColorMatrixEffect first.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<IDCompositionColorMatrixEffect, IDCompositionFilterEffect, IDCompositionEffect, TerraFX.Interop.Windows.IUnknown> __cast(IDCompositionColorMatrixEffect* a) => *((CastPtr<IDCompositionColorMatrixEffect, IDCompositionFilterEffect, IDCompositionEffect, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Returns four type arguments through the filter effect chain, with
    /// IDCompositionCompositeEffect first.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<IDCompositionCompositeEffect, IDCompositionFilterEffect, IDCompositionEffect, TerraFX.Interop.Windows.IUnknown> __cast(IDCompositionCompositeEffect* a) => *((CastPtr<IDCompositionCompositeEffect, IDCompositionFilterEffect, IDCompositionEffect, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Returns three type arguments, IDCompositionDesktopDevice, IDCompositionDevice2, IUnknown.
    /// IDCompositionDevice is not in this chain.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<IDCompositionDesktopDevice, IDCompositionDevice2, TerraFX.Interop.Windows.IUnknown> __cast(IDCompositionDesktopDevice* a) => *((CastPtr<IDCompositionDesktopDevice, IDCompositionDevice2, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Uses two type arguments, IDCompositionDevice, IUnknown.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<IDCompositionDevice, TerraFX.Interop.Windows.IUnknown> __cast(IDCompositionDevice* a) => *((CastPtr<IDCompositionDevice, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Uses two type arguments, IDCompositionDevice2, IUnknown. It does not chain to
    /// IDCompositionDevice.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<IDCompositionDevice2, TerraFX.Interop.Windows.IUnknown> __cast(IDCompositionDevice2* a) => *((CastPtr<IDCompositionDevice2, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Returns three type arguments, IDCompositionDevice3, IDCompositionDevice2, IUnknown.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<IDCompositionDevice3, IDCompositionDevice2, TerraFX.Interop.Windows.IUnknown> __cast(IDCompositionDevice3* a) => *((CastPtr<IDCompositionDevice3, IDCompositionDevice2, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Uses two type arguments, IDCompositionDeviceDebug, IUnknown.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<IDCompositionDeviceDebug, TerraFX.Interop.Windows.IUnknown> __cast(IDCompositionDeviceDebug* a) => *((CastPtr<IDCompositionDeviceDebug, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Uses two type arguments, IDCompositionEffect, IUnknown, the root shared by the effect and
    /// transform overloads here.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<IDCompositionEffect, TerraFX.Interop.Windows.IUnknown> __cast(IDCompositionEffect* a) => *((CastPtr<IDCompositionEffect, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Returns three type arguments, IDCompositionEffectGroup, IDCompositionEffect, IUnknown.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<IDCompositionEffectGroup, IDCompositionEffect, TerraFX.Interop.Windows.IUnknown> __cast(IDCompositionEffectGroup* a) => *((CastPtr<IDCompositionEffectGroup, IDCompositionEffect, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Returns three type arguments, IDCompositionFilterEffect, IDCompositionEffect, IUnknown. The
    /// named filter effects each add one level above it.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<IDCompositionFilterEffect, IDCompositionEffect, TerraFX.Interop.Windows.IUnknown> __cast(IDCompositionFilterEffect* a) => *((CastPtr<IDCompositionFilterEffect, IDCompositionEffect, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Returns four type arguments through the filter effect chain, with
    /// IDCompositionGaussianBlurEffect first.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<IDCompositionGaussianBlurEffect, IDCompositionFilterEffect, IDCompositionEffect, TerraFX.Interop.Windows.IUnknown> __cast(IDCompositionGaussianBlurEffect* a) => *((CastPtr<IDCompositionGaussianBlurEffect, IDCompositionFilterEffect, IDCompositionEffect, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Returns four type arguments through the filter effect chain, with
    /// IDCompositionHueRotationEffect first.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<IDCompositionHueRotationEffect, IDCompositionFilterEffect, IDCompositionEffect, TerraFX.Interop.Windows.IUnknown> __cast(IDCompositionHueRotationEffect* a) => *((CastPtr<IDCompositionHueRotationEffect, IDCompositionFilterEffect, IDCompositionEffect, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Returns four type arguments through the filter effect chain, with
    /// IDCompositionLinearTransferEffect first.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<IDCompositionLinearTransferEffect, IDCompositionFilterEffect, IDCompositionEffect, TerraFX.Interop.Windows.IUnknown> __cast(IDCompositionLinearTransferEffect* a) => *((CastPtr<IDCompositionLinearTransferEffect, IDCompositionFilterEffect, IDCompositionEffect, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Returns five type arguments: IDCompositionMatrixTransform, IDCompositionTransform,
    /// IDCompositionTransform3D, IDCompositionEffect, IUnknown. The 2D transform chain passes
    /// through the 3D one.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<IDCompositionMatrixTransform, IDCompositionTransform, IDCompositionTransform3D, IDCompositionEffect, TerraFX.Interop.Windows.IUnknown> __cast(IDCompositionMatrixTransform* a) => *((CastPtr<IDCompositionMatrixTransform, IDCompositionTransform, IDCompositionTransform3D, IDCompositionEffect, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Returns four type arguments, IDCompositionMatrixTransform3D, IDCompositionTransform3D,
    /// IDCompositionEffect, IUnknown, skipping IDCompositionTransform.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<IDCompositionMatrixTransform3D, IDCompositionTransform3D, IDCompositionEffect, TerraFX.Interop.Windows.IUnknown> __cast(IDCompositionMatrixTransform3D* a) => *((CastPtr<IDCompositionMatrixTransform3D, IDCompositionTransform3D, IDCompositionEffect, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Returns three type arguments, IDCompositionRectangleClip, IDCompositionClip, IUnknown.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<IDCompositionRectangleClip, IDCompositionClip, TerraFX.Interop.Windows.IUnknown> __cast(IDCompositionRectangleClip* a) => *((CastPtr<IDCompositionRectangleClip, IDCompositionClip, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Returns five type arguments, with IDCompositionRotateTransform placed over the 2D-then-3D
    /// transform chain.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<IDCompositionRotateTransform, IDCompositionTransform, IDCompositionTransform3D, IDCompositionEffect, TerraFX.Interop.Windows.IUnknown> __cast(IDCompositionRotateTransform* a) => *((CastPtr<IDCompositionRotateTransform, IDCompositionTransform, IDCompositionTransform3D, IDCompositionEffect, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Returns four type arguments, with IDCompositionRotateTransform3D placed over
    /// IDCompositionTransform3D only.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<IDCompositionRotateTransform3D, IDCompositionTransform3D, IDCompositionEffect, TerraFX.Interop.Windows.IUnknown> __cast(IDCompositionRotateTransform3D* a) => *((CastPtr<IDCompositionRotateTransform3D, IDCompositionTransform3D, IDCompositionEffect, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Returns four type arguments through the filter effect chain, with
    /// IDCompositionSaturationEffect first.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<IDCompositionSaturationEffect, IDCompositionFilterEffect, IDCompositionEffect, TerraFX.Interop.Windows.IUnknown> __cast(IDCompositionSaturationEffect* a) => *((CastPtr<IDCompositionSaturationEffect, IDCompositionFilterEffect, IDCompositionEffect, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Returns five type arguments, with IDCompositionScaleTransform placed over the 2D-then-3D
    /// transform chain.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<IDCompositionScaleTransform, IDCompositionTransform, IDCompositionTransform3D, IDCompositionEffect, TerraFX.Interop.Windows.IUnknown> __cast(IDCompositionScaleTransform* a) => *((CastPtr<IDCompositionScaleTransform, IDCompositionTransform, IDCompositionTransform3D, IDCompositionEffect, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Returns four type arguments, with IDCompositionScaleTransform3D placed over
    /// IDCompositionTransform3D only.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<IDCompositionScaleTransform3D, IDCompositionTransform3D, IDCompositionEffect, TerraFX.Interop.Windows.IUnknown> __cast(IDCompositionScaleTransform3D* a) => *((CastPtr<IDCompositionScaleTransform3D, IDCompositionTransform3D, IDCompositionEffect, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Returns four type arguments through the filter effect chain, with IDCompositionShadowEffect
    /// first.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<IDCompositionShadowEffect, IDCompositionFilterEffect, IDCompositionEffect, TerraFX.Interop.Windows.IUnknown> __cast(IDCompositionShadowEffect* a) => *((CastPtr<IDCompositionShadowEffect, IDCompositionFilterEffect, IDCompositionEffect, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Returns five type arguments, with IDCompositionSkewTransform placed over the 2D-then-3D
    /// transform chain.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<IDCompositionSkewTransform, IDCompositionTransform, IDCompositionTransform3D, IDCompositionEffect, TerraFX.Interop.Windows.IUnknown> __cast(IDCompositionSkewTransform* a) => *((CastPtr<IDCompositionSkewTransform, IDCompositionTransform, IDCompositionTransform3D, IDCompositionEffect, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Uses two type arguments, IDCompositionSurface, IUnknown.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<IDCompositionSurface, TerraFX.Interop.Windows.IUnknown> __cast(IDCompositionSurface* a) => *((CastPtr<IDCompositionSurface, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Uses two type arguments, IDCompositionSurfaceFactory, IUnknown.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<IDCompositionSurfaceFactory, TerraFX.Interop.Windows.IUnknown> __cast(IDCompositionSurfaceFactory* a) => *((CastPtr<IDCompositionSurfaceFactory, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Returns four type arguments through the filter effect chain, with
    /// IDCompositionTableTransferEffect first.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<IDCompositionTableTransferEffect, IDCompositionFilterEffect, IDCompositionEffect, TerraFX.Interop.Windows.IUnknown> __cast(IDCompositionTableTransferEffect* a) => *((CastPtr<IDCompositionTableTransferEffect, IDCompositionFilterEffect, IDCompositionEffect, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Uses two type arguments, IDCompositionTarget, IUnknown.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<IDCompositionTarget, TerraFX.Interop.Windows.IUnknown> __cast(IDCompositionTarget* a) => *((CastPtr<IDCompositionTarget, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Returns four type arguments, IDCompositionTransform, IDCompositionTransform3D,
    /// IDCompositionEffect, IUnknown.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<IDCompositionTransform, IDCompositionTransform3D, IDCompositionEffect, TerraFX.Interop.Windows.IUnknown> __cast(IDCompositionTransform* a) => *((CastPtr<IDCompositionTransform, IDCompositionTransform3D, IDCompositionEffect, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Returns three type arguments, IDCompositionTransform3D, IDCompositionEffect, IUnknown.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<IDCompositionTransform3D, IDCompositionEffect, TerraFX.Interop.Windows.IUnknown> __cast(IDCompositionTransform3D* a) => *((CastPtr<IDCompositionTransform3D, IDCompositionEffect, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Returns five type arguments, with IDCompositionTranslateTransform placed over the 2D-then-3D
    /// transform chain.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<IDCompositionTranslateTransform, IDCompositionTransform, IDCompositionTransform3D, IDCompositionEffect, TerraFX.Interop.Windows.IUnknown> __cast(IDCompositionTranslateTransform* a) => *((CastPtr<IDCompositionTranslateTransform, IDCompositionTransform, IDCompositionTransform3D, IDCompositionEffect, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Returns four type arguments, with IDCompositionTranslateTransform3D placed over
    /// IDCompositionTransform3D only.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<IDCompositionTranslateTransform3D, IDCompositionTransform3D, IDCompositionEffect, TerraFX.Interop.Windows.IUnknown> __cast(IDCompositionTranslateTransform3D* a) => *((CastPtr<IDCompositionTranslateTransform3D, IDCompositionTransform3D, IDCompositionEffect, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Returns four type arguments through the filter effect chain, with
    /// IDCompositionTurbulenceEffect first.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<IDCompositionTurbulenceEffect, IDCompositionFilterEffect, IDCompositionEffect, TerraFX.Interop.Windows.IUnknown> __cast(IDCompositionTurbulenceEffect* a) => *((CastPtr<IDCompositionTurbulenceEffect, IDCompositionFilterEffect, IDCompositionEffect, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Returns three type arguments, IDCompositionVirtualSurface, IDCompositionSurface, IUnknown.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<IDCompositionVirtualSurface, IDCompositionSurface, TerraFX.Interop.Windows.IUnknown> __cast(IDCompositionVirtualSurface* a) => *((CastPtr<IDCompositionVirtualSurface, IDCompositionSurface, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Uses two type arguments, IDCompositionVisual, IUnknown.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<IDCompositionVisual, TerraFX.Interop.Windows.IUnknown> __cast(IDCompositionVisual* a) => *((CastPtr<IDCompositionVisual, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Returns three type arguments, IDCompositionVisual2, IDCompositionVisual, IUnknown.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<IDCompositionVisual2, IDCompositionVisual, TerraFX.Interop.Windows.IUnknown> __cast(IDCompositionVisual2* a) => *((CastPtr<IDCompositionVisual2, IDCompositionVisual, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Returns five type arguments, with IDCompositionVisualDebug placed between
    /// IDCompositionVisual3 and IDCompositionVisual2.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<IDCompositionVisual3, IDCompositionVisualDebug, IDCompositionVisual2, IDCompositionVisual, TerraFX.Interop.Windows.IUnknown> __cast(IDCompositionVisual3* a) => *((CastPtr<IDCompositionVisual3, IDCompositionVisualDebug, IDCompositionVisual2, IDCompositionVisual, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Returns four type arguments, IDCompositionVisualDebug, IDCompositionVisual2,
    /// IDCompositionVisual, IUnknown.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<IDCompositionVisualDebug, IDCompositionVisual2, IDCompositionVisual, TerraFX.Interop.Windows.IUnknown> __cast(IDCompositionVisualDebug* a) => *((CastPtr<IDCompositionVisualDebug, IDCompositionVisual2, IDCompositionVisual, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Begins the DirectWrite group. It returns nine type arguments, from IDWriteFactory7 down
    /// through every numbered factory to IDWriteFactory and then IUnknown.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<IDWriteFactory7, IDWriteFactory6, IDWriteFactory5, IDWriteFactory4, IDWriteFactory3, IDWriteFactory2, IDWriteFactory1, IDWriteFactory, TerraFX.Interop.Windows.IUnknown> __cast(IDWriteFactory7* a) => *((CastPtr<IDWriteFactory7, IDWriteFactory6, IDWriteFactory5, IDWriteFactory4, IDWriteFactory3, IDWriteFactory2, IDWriteFactory1, IDWriteFactory, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Uses two type arguments, IDWriteFont, IUnknown.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<IDWriteFont, TerraFX.Interop.Windows.IUnknown> __cast(IDWriteFont* a) => *((CastPtr<IDWriteFont, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Uses two type arguments, IDWriteFontCollection, IUnknown.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<IDWriteFontCollection, TerraFX.Interop.Windows.IUnknown> __cast(IDWriteFontCollection* a) => *((CastPtr<IDWriteFontCollection, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Returns eight type arguments, from IDWriteFontFace6 down to IDWriteFontFace and then
    /// IUnknown.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<IDWriteFontFace6, IDWriteFontFace5, IDWriteFontFace4, IDWriteFontFace3, IDWriteFontFace2, IDWriteFontFace1, IDWriteFontFace, TerraFX.Interop.Windows.IUnknown> __cast(IDWriteFontFace6* a) => *((CastPtr<IDWriteFontFace6, IDWriteFontFace5, IDWriteFontFace4, IDWriteFontFace3, IDWriteFontFace2, IDWriteFontFace1, IDWriteFontFace, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Returns three type arguments, IDWriteFontFamily, IDWriteFontList, IUnknown.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<IDWriteFontFamily, IDWriteFontList, TerraFX.Interop.Windows.IUnknown> __cast(IDWriteFontFamily* a) => *((CastPtr<IDWriteFontFamily, IDWriteFontList, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Uses two type arguments, IDWriteFontList, IUnknown.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<IDWriteFontList, TerraFX.Interop.Windows.IUnknown> __cast(IDWriteFontList* a) => *((CastPtr<IDWriteFontList, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Uses two type arguments, IDWriteGdiInterop, IUnknown.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<IDWriteGdiInterop, TerraFX.Interop.Windows.IUnknown> __cast(IDWriteGdiInterop* a) => *((CastPtr<IDWriteGdiInterop, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Uses two type arguments, IDWriteInlineObject, IUnknown.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<IDWriteInlineObject, TerraFX.Interop.Windows.IUnknown> __cast(IDWriteInlineObject* a) => *((CastPtr<IDWriteInlineObject, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Uses two type arguments, IDWriteLocalizedStrings, IUnknown.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<IDWriteLocalizedStrings, TerraFX.Interop.Windows.IUnknown> __cast(IDWriteLocalizedStrings* a) => *((CastPtr<IDWriteLocalizedStrings, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Returns five type arguments, from IDWriteRenderingParams3 down to IDWriteRenderingParams and
    /// then IUnknown.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<IDWriteRenderingParams3, IDWriteRenderingParams2, IDWriteRenderingParams1, IDWriteRenderingParams, TerraFX.Interop.Windows.IUnknown> __cast(IDWriteRenderingParams3* a) => *((CastPtr<IDWriteRenderingParams3, IDWriteRenderingParams2, IDWriteRenderingParams1, IDWriteRenderingParams, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Returns five type arguments, from IDWriteTextFormat3 down to IDWriteTextFormat and then
    /// IUnknown.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<IDWriteTextFormat3, IDWriteTextFormat2, IDWriteTextFormat1, IDWriteTextFormat, TerraFX.Interop.Windows.IUnknown> __cast(IDWriteTextFormat3* a) => *((CastPtr<IDWriteTextFormat3, IDWriteTextFormat2, IDWriteTextFormat1, IDWriteTextFormat, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Uses two type arguments, IDWriteTypography, IUnknown.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<IDWriteTypography, TerraFX.Interop.Windows.IUnknown> __cast(IDWriteTypography* a) => *((CastPtr<IDWriteTypography, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Begins the DXGI group. It returns three type arguments, IDXGIAdapter, IDXGIObject, IUnknown,
    /// and every DXGI chain below passes through IDXGIObject.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<IDXGIAdapter, IDXGIObject, TerraFX.Interop.Windows.IUnknown> __cast(IDXGIAdapter* a) => *((CastPtr<IDXGIAdapter, IDXGIObject, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Returns four type arguments, IDXGIAdapter1, IDXGIAdapter, IDXGIObject, IUnknown.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<IDXGIAdapter1, IDXGIAdapter, IDXGIObject, TerraFX.Interop.Windows.IUnknown> __cast(IDXGIAdapter1* a) => *((CastPtr<IDXGIAdapter1, IDXGIAdapter, IDXGIObject, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Returns five type arguments, starting at IDXGIAdapter2.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<IDXGIAdapter2, IDXGIAdapter1, IDXGIAdapter, IDXGIObject, TerraFX.Interop.Windows.IUnknown> __cast(IDXGIAdapter2* a) => *((CastPtr<IDXGIAdapter2, IDXGIAdapter1, IDXGIAdapter, IDXGIObject, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Returns six type arguments, starting at IDXGIAdapter3.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<IDXGIAdapter3, IDXGIAdapter2, IDXGIAdapter1, IDXGIAdapter, IDXGIObject, TerraFX.Interop.Windows.IUnknown> __cast(IDXGIAdapter3* a) => *((CastPtr<IDXGIAdapter3, IDXGIAdapter2, IDXGIAdapter1, IDXGIAdapter, IDXGIObject, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Returns seven type arguments, starting at IDXGIAdapter4. Each numbered adapter adds exactly
    /// one level to the chain.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<IDXGIAdapter4, IDXGIAdapter3, IDXGIAdapter2, IDXGIAdapter1, IDXGIAdapter, IDXGIObject, TerraFX.Interop.Windows.IUnknown> __cast(IDXGIAdapter4* a) => *((CastPtr<IDXGIAdapter4, IDXGIAdapter3, IDXGIAdapter2, IDXGIAdapter1, IDXGIAdapter, IDXGIObject, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Returns three type arguments, IDXGIDevice, IDXGIObject, IUnknown.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<IDXGIDevice, IDXGIObject, TerraFX.Interop.Windows.IUnknown> __cast(IDXGIDevice* a) => *((CastPtr<IDXGIDevice, IDXGIObject, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Returns four type arguments, starting at IDXGIDevice1.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<IDXGIDevice1, IDXGIDevice, IDXGIObject, TerraFX.Interop.Windows.IUnknown> __cast(IDXGIDevice1* a) => *((CastPtr<IDXGIDevice1, IDXGIDevice, IDXGIObject, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Returns five type arguments, starting at IDXGIDevice2.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<IDXGIDevice2, IDXGIDevice1, IDXGIDevice, IDXGIObject, TerraFX.Interop.Windows.IUnknown> __cast(IDXGIDevice2* a) => *((CastPtr<IDXGIDevice2, IDXGIDevice1, IDXGIDevice, IDXGIObject, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Returns six type arguments, starting at IDXGIDevice3.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<IDXGIDevice3, IDXGIDevice2, IDXGIDevice1, IDXGIDevice, IDXGIObject, TerraFX.Interop.Windows.IUnknown> __cast(IDXGIDevice3* a) => *((CastPtr<IDXGIDevice3, IDXGIDevice2, IDXGIDevice1, IDXGIDevice, IDXGIObject, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Returns seven type arguments, starting at IDXGIDevice4.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<IDXGIDevice4, IDXGIDevice3, IDXGIDevice2, IDXGIDevice1, IDXGIDevice, IDXGIObject, TerraFX.Interop.Windows.IUnknown> __cast(IDXGIDevice4* a) => *((CastPtr<IDXGIDevice4, IDXGIDevice3, IDXGIDevice2, IDXGIDevice1, IDXGIDevice, IDXGIObject, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Returns three type arguments, IDXGIDeviceSubObject, IDXGIObject, IUnknown. The surface and
    /// swap chain overloads pass through it.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<IDXGIDeviceSubObject, IDXGIObject, TerraFX.Interop.Windows.IUnknown> __cast(IDXGIDeviceSubObject* a) => *((CastPtr<IDXGIDeviceSubObject, IDXGIObject, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Returns three type arguments, IDXGIFactory, IDXGIObject, IUnknown.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<IDXGIFactory, IDXGIObject, TerraFX.Interop.Windows.IUnknown> __cast(IDXGIFactory* a) => *((CastPtr<IDXGIFactory, IDXGIObject, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Returns four type arguments, starting at IDXGIFactory1.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<IDXGIFactory1, IDXGIFactory, IDXGIObject, TerraFX.Interop.Windows.IUnknown> __cast(IDXGIFactory1* a) => *((CastPtr<IDXGIFactory1, IDXGIFactory, IDXGIObject, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Returns five type arguments, starting at IDXGIFactory2.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<IDXGIFactory2, IDXGIFactory1, IDXGIFactory, IDXGIObject, TerraFX.Interop.Windows.IUnknown> __cast(IDXGIFactory2* a) => *((CastPtr<IDXGIFactory2, IDXGIFactory1, IDXGIFactory, IDXGIObject, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Returns six type arguments, starting at IDXGIFactory3.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<IDXGIFactory3, IDXGIFactory2, IDXGIFactory1, IDXGIFactory, IDXGIObject, TerraFX.Interop.Windows.IUnknown> __cast(IDXGIFactory3* a) => *((CastPtr<IDXGIFactory3, IDXGIFactory2, IDXGIFactory1, IDXGIFactory, IDXGIObject, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Returns seven type arguments, starting at IDXGIFactory4.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<IDXGIFactory4, IDXGIFactory3, IDXGIFactory2, IDXGIFactory1, IDXGIFactory, IDXGIObject, TerraFX.Interop.Windows.IUnknown> __cast(IDXGIFactory4* a) => *((CastPtr<IDXGIFactory4, IDXGIFactory3, IDXGIFactory2, IDXGIFactory1, IDXGIFactory, IDXGIObject, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Returns eight type arguments, starting at IDXGIFactory5.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<IDXGIFactory5, IDXGIFactory4, IDXGIFactory3, IDXGIFactory2, IDXGIFactory1, IDXGIFactory, IDXGIObject, TerraFX.Interop.Windows.IUnknown> __cast(IDXGIFactory5* a) => *((CastPtr<IDXGIFactory5, IDXGIFactory4, IDXGIFactory3, IDXGIFactory2, IDXGIFactory1, IDXGIFactory, IDXGIObject, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Returns nine type arguments, starting at IDXGIFactory6.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<IDXGIFactory6, IDXGIFactory5, IDXGIFactory4, IDXGIFactory3, IDXGIFactory2, IDXGIFactory1, IDXGIFactory, IDXGIObject, TerraFX.Interop.Windows.IUnknown> __cast(IDXGIFactory6* a) => *((CastPtr<IDXGIFactory6, IDXGIFactory5, IDXGIFactory4, IDXGIFactory3, IDXGIFactory2, IDXGIFactory1, IDXGIFactory, IDXGIObject, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Returns ten type arguments, from IDXGIFactory7 through the seven lower factories,
    /// IDXGIObject and IUnknown, tied with the Direct2D device context for the longest chain here.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<IDXGIFactory7, IDXGIFactory6, IDXGIFactory5, IDXGIFactory4, IDXGIFactory3, IDXGIFactory2, IDXGIFactory1, IDXGIFactory, IDXGIObject, TerraFX.Interop.Windows.IUnknown> __cast(IDXGIFactory7* a) => *((CastPtr<IDXGIFactory7, IDXGIFactory6, IDXGIFactory5, IDXGIFactory4, IDXGIFactory3, IDXGIFactory2, IDXGIFactory1, IDXGIFactory, IDXGIObject, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Uses two type arguments, IDXGIObject, IUnknown, the root for this group.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<IDXGIObject, TerraFX.Interop.Windows.IUnknown> __cast(IDXGIObject* a) => *((CastPtr<IDXGIObject, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Returns three type arguments, IDXGIOutput, IDXGIObject, IUnknown.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<IDXGIOutput, IDXGIObject, TerraFX.Interop.Windows.IUnknown> __cast(IDXGIOutput* a) => *((CastPtr<IDXGIOutput, IDXGIObject, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Returns four type arguments, starting at IDXGIOutput1.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<IDXGIOutput1, IDXGIOutput, IDXGIObject, TerraFX.Interop.Windows.IUnknown> __cast(IDXGIOutput1* a) => *((CastPtr<IDXGIOutput1, IDXGIOutput, IDXGIObject, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Returns five type arguments, starting at IDXGIOutput2.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<IDXGIOutput2, IDXGIOutput1, IDXGIOutput, IDXGIObject, TerraFX.Interop.Windows.IUnknown> __cast(IDXGIOutput2* a) => *((CastPtr<IDXGIOutput2, IDXGIOutput1, IDXGIOutput, IDXGIObject, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Returns six type arguments, starting at IDXGIOutput3.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<IDXGIOutput3, IDXGIOutput2, IDXGIOutput1, IDXGIOutput, IDXGIObject, TerraFX.Interop.Windows.IUnknown> __cast(IDXGIOutput3* a) => *((CastPtr<IDXGIOutput3, IDXGIOutput2, IDXGIOutput1, IDXGIOutput, IDXGIObject, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Returns seven type arguments, starting at IDXGIOutput4.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<IDXGIOutput4, IDXGIOutput3, IDXGIOutput2, IDXGIOutput1, IDXGIOutput, IDXGIObject, TerraFX.Interop.Windows.IUnknown> __cast(IDXGIOutput4* a) => *((CastPtr<IDXGIOutput4, IDXGIOutput3, IDXGIOutput2, IDXGIOutput1, IDXGIOutput, IDXGIObject, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Returns eight type arguments, starting at IDXGIOutput5.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<IDXGIOutput5, IDXGIOutput4, IDXGIOutput3, IDXGIOutput2, IDXGIOutput1, IDXGIOutput, IDXGIObject, TerraFX.Interop.Windows.IUnknown> __cast(IDXGIOutput5* a) => *((CastPtr<IDXGIOutput5, IDXGIOutput4, IDXGIOutput3, IDXGIOutput2, IDXGIOutput1, IDXGIOutput, IDXGIObject, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Returns nine type arguments, starting at IDXGIOutput6 and running down through the
    /// unnumbered output to IDXGIObject and IUnknown.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<IDXGIOutput6, IDXGIOutput5, IDXGIOutput4, IDXGIOutput3, IDXGIOutput2, IDXGIOutput1, IDXGIOutput, IDXGIObject, TerraFX.Interop.Windows.IUnknown> __cast(IDXGIOutput6* a) => *((CastPtr<IDXGIOutput6, IDXGIOutput5, IDXGIOutput4, IDXGIOutput3, IDXGIOutput2, IDXGIOutput1, IDXGIOutput, IDXGIObject, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Returns four type arguments, IDXGISurface, IDXGIDeviceSubObject, IDXGIObject, IUnknown.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<IDXGISurface, IDXGIDeviceSubObject, IDXGIObject, TerraFX.Interop.Windows.IUnknown> __cast(IDXGISurface* a) => *((CastPtr<IDXGISurface, IDXGIDeviceSubObject, IDXGIObject, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Returns four type arguments, IDXGISwapChain, IDXGIDeviceSubObject, IDXGIObject, IUnknown.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<IDXGISwapChain, IDXGIDeviceSubObject, IDXGIObject, TerraFX.Interop.Windows.IUnknown> __cast(IDXGISwapChain* a) => *((CastPtr<IDXGISwapChain, IDXGIDeviceSubObject, IDXGIObject, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Returns five type arguments, starting at IDXGISwapChain1.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<IDXGISwapChain1, IDXGISwapChain, IDXGIDeviceSubObject, IDXGIObject, TerraFX.Interop.Windows.IUnknown> __cast(IDXGISwapChain1* a) => *((CastPtr<IDXGISwapChain1, IDXGISwapChain, IDXGIDeviceSubObject, IDXGIObject, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Returns six type arguments, starting at IDXGISwapChain2.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<IDXGISwapChain2, IDXGISwapChain1, IDXGISwapChain, IDXGIDeviceSubObject, IDXGIObject, TerraFX.Interop.Windows.IUnknown> __cast(IDXGISwapChain2* a) => *((CastPtr<IDXGISwapChain2, IDXGISwapChain1, IDXGISwapChain, IDXGIDeviceSubObject, IDXGIObject, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Returns seven type arguments, starting at IDXGISwapChain3.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<IDXGISwapChain3, IDXGISwapChain2, IDXGISwapChain1, IDXGISwapChain, IDXGIDeviceSubObject, IDXGIObject, TerraFX.Interop.Windows.IUnknown> __cast(IDXGISwapChain3* a) => *((CastPtr<IDXGISwapChain3, IDXGISwapChain2, IDXGISwapChain1, IDXGISwapChain, IDXGIDeviceSubObject, IDXGIObject, TerraFX.Interop.Windows.IUnknown>*) (&a));
    /// <summary>
    /// Returns eight type arguments, from IDXGISwapChain4 down to IUnknown. Like every overload
    /// here, it only reinterprets the pointer value, so the swap chain's reference count is left
    /// unchanged.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe CastPtr<IDXGISwapChain4, IDXGISwapChain3, IDXGISwapChain2, IDXGISwapChain1, IDXGISwapChain, IDXGIDeviceSubObject, IDXGIObject, TerraFX.Interop.Windows.IUnknown> __cast(IDXGISwapChain4* a) => *((CastPtr<IDXGISwapChain4, IDXGISwapChain3, IDXGISwapChain2, IDXGISwapChain1, IDXGISwapChain, IDXGIDeviceSubObject, IDXGIObject, TerraFX.Interop.Windows.IUnknown>*) (&a));
}
