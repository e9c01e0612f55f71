/*
 * Maps raw COM interface pointers to managed wrapper objects for Direct2D interfaces. Each sealed
 * class overrides the two hooks of ComObjectRefFactory. TryCreateWrapper casts the untyped pointer
 * to IUnknown* and forwards it to a static TryCreate on a wrapper class. TryCreateProxy forwards
 * an existing inner reference, the same pointer and the proxy options to that class's static
 * TryCreateProxy. Where several wrapper classes can back one interface, the candidates are chained
 * with ??, so the first non-null result is returned, and null comes back only when every candidate
 * returns null. None of the factories declares a field, so instances share no state.
 */
namespace Internal;

/// <summary>
/// Factory for D2D1GeometryRealization. The class is marked unsafe because both overrides take a
/// void* parameter, and C# allows pointer types only in an unsafe context.
/// </summary>
internal sealed unsafe class PaintDotNet_Direct2D1_IGeometryRealization_Factory
    : global::PaintDotNet.Interop.ComObjectRefFactory
{
    /// <summary>
    /// Reinterprets the untyped pointer as IUnknown* without checking it. Whether the object fits
    /// is decided inside D2D1GeometryRealization.TryCreate, and its result, null included, is
    /// returned unchanged.
    /// </summary>
    public override global::PaintDotNet.ComponentModel.IObjectRef? TryCreateWrapper(void* pUnknown, global::System.Type interfaceType)
        => global::PaintDotNet.Direct2D1.D2D1GeometryRealization.TryCreate((global::TerraFX.Interop.Windows.IUnknown*)pUnknown);

    /// <summary>
    /// Passes innerRef and proxyOptions through untouched, together with the same pointer cast, so
    /// the proxy is built by the wrapper class and not by this factory.
    /// </summary>
    public override global::PaintDotNet.ComponentModel.IObjectRefProxy? TryCreateProxy(global::PaintDotNet.ComponentModel.IObjectRef innerRef, void* pUnknown, global::System.Type interfaceType, global::PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
        => global::PaintDotNet.Direct2D1.D2D1GeometryRealization.TryCreateProxy(innerRef, (global::TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions);
}

/// <summary>
/// Factory for D2D1GeometrySink; both overrides forward to it alone. The ISimplifiedGeometrySink
/// factory also tries this wrapper, as its first candidate.
/// </summary>
internal sealed unsafe class PaintDotNet_Direct2D1_IGeometrySink_Factory
    : global::PaintDotNet.Interop.ComObjectRefFactory
{
    public override global::PaintDotNet.ComponentModel.IObjectRef? TryCreateWrapper(void* pUnknown, global::System.Type interfaceType)
        => global::PaintDotNet.Direct2D1.D2D1GeometrySink.TryCreate((global::TerraFX.Interop.Windows.IUnknown*)pUnknown);

    public override global::PaintDotNet.ComponentModel.IObjectRefProxy? TryCreateProxy(global::PaintDotNet.ComponentModel.IObjectRef innerRef, void* pUnknown, global::System.Type interfaceType, global::PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
        => global::PaintDotNet.Direct2D1.D2D1GeometrySink.TryCreateProxy(innerRef, (global::TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions);
}

/// <summary>
/// Factory for a brush interface that two Direct2D wrapper classes can satisfy, linear and radial
/// gradient brushes. Both methods try the linear wrapper first.
/// </summary>
internal sealed unsafe class PaintDotNet_Direct2D1_IGradientBrush_Factory
    : global::PaintDotNet.Interop.ComObjectRefFactory
{
    /// <summary>
    /// The first operand is cast to IObjectRef? so the whole ?? chain takes that type; the two
    /// wrapper classes are different types, and the cast gives the expression one they both convert
    /// to. The radial TryCreate runs only if the linear one returned null. If both return null, the
    /// method returns null.
    /// </summary>
    public override global::PaintDotNet.ComponentModel.IObjectRef? TryCreateWrapper(void* pUnknown, global::System.Type interfaceType)
        => ((global::PaintDotNet.ComponentModel.IObjectRef?)global::PaintDotNet.Direct2D1.D2D1LinearGradientBrush.TryCreate((global::TerraFX.Interop.Windows.IUnknown*)pUnknown))
            ?? global::PaintDotNet.Direct2D1.D2D1RadialGradientBrush.TryCreate((global::TerraFX.Interop.Windows.IUnknown*)pUnknown);

    /// <summary>
    /// Uses the same order as TryCreateWrapper, linear then radial, so wrapping and proxying settle
    /// on the same class for a given pointer. Keep the two chains in step when adding or reordering
    /// candidates.
    /// </summary>
    public override global::PaintDotNet.ComponentModel.IObjectRefProxy? TryCreateProxy(global::PaintDotNet.ComponentModel.IObjectRef innerRef, void* pUnknown, global::System.Type interfaceType, global::PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
        => global::PaintDotNet.Direct2D1.D2D1LinearGradientBrush.TryCreateProxy(innerRef, (global::TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions)
            ?? global::PaintDotNet.Direct2D1.D2D1RadialGradientBrush.TryCreateProxy(innerRef, (global::TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions);
}

/// <summary>
/// Factory for D2D1GradientMesh, a single candidate with no fallback.
/// </summary>
internal sealed unsafe class PaintDotNet_Direct2D1_IGradientMesh_Factory
    : global::PaintDotNet.Interop.ComObjectRefFactory
{
    public override global::PaintDotNet.ComponentModel.IObjectRef? TryCreateWrapper(void* pUnknown, global::System.Type interfaceType)
        => global::PaintDotNet.Direct2D1.D2D1GradientMesh.TryCreate((global::TerraFX.Interop.Windows.IUnknown*)pUnknown);

    public override global::PaintDotNet.ComponentModel.IObjectRefProxy? TryCreateProxy(global::PaintDotNet.ComponentModel.IObjectRef innerRef, void* pUnknown, global::System.Type interfaceType, global::PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
        => global::PaintDotNet.Direct2D1.D2D1GradientMesh.TryCreateProxy(innerRef, (global::TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions);
}

/// <summary>
/// Factory whose pointers go to D2D1GradientStopCollection1, for wrappers and proxies alike.
/// </summary>
internal sealed unsafe class PaintDotNet_Direct2D1_IGradientStopCollection_Factory
    : global::PaintDotNet.Interop.ComObjectRefFactory
{
    public override global::PaintDotNet.ComponentModel.IObjectRef? TryCreateWrapper(void* pUnknown, global::System.Type interfaceType)
        => global::PaintDotNet.Direct2D1.D2D1GradientStopCollection1.TryCreate((global::TerraFX.Interop.Windows.IUnknown*)pUnknown);

    public override global::PaintDotNet.ComponentModel.IObjectRefProxy? TryCreateProxy(global::PaintDotNet.ComponentModel.IObjectRef innerRef, void* pUnknown, global::System.Type interfaceType, global::PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
        => global::PaintDotNet.Direct2D1.D2D1GradientStopCollection1.TryCreateProxy(innerRef, (global::TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions);
}

/// <summary>
/// Factory that gives pointers to D2D1HwndRenderTarget, the wrapper the code selects for this
/// interface, in both the wrapper and the proxy path.
/// </summary>
internal sealed unsafe class PaintDotNet_Direct2D1_IHwndDeviceContext_Factory
    : global::PaintDotNet.Interop.ComObjectRefFactory
{
    public override global::PaintDotNet.ComponentModel.IObjectRef? TryCreateWrapper(void* pUnknown, global::System.Type interfaceType)
        => global::PaintDotNet.Direct2D1.D2D1HwndRenderTarget.TryCreate((global::TerraFX.Interop.Windows.IUnknown*)pUnknown);

    public override global::PaintDotNet.ComponentModel.IObjectRefProxy? TryCreateProxy(global::PaintDotNet.ComponentModel.IObjectRef innerRef, void* pUnknown, global::System.Type interfaceType, global::PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
        => global::PaintDotNet.Direct2D1.D2D1HwndRenderTarget.TryCreateProxy(innerRef, (global::TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions);
}

/// <summary>
/// Factory for D2D1ImageBrush, a single candidate.
/// </summary>
internal sealed unsafe class PaintDotNet_Direct2D1_IImageBrush_Factory
    : global::PaintDotNet.Interop.ComObjectRefFactory
{
    public override global::PaintDotNet.ComponentModel.IObjectRef? TryCreateWrapper(void* pUnknown, global::System.Type interfaceType)
        => global::PaintDotNet.Direct2D1.D2D1ImageBrush.TryCreate((global::TerraFX.Interop.Windows.IUnknown*)pUnknown);

    public override global::PaintDotNet.ComponentModel.IObjectRefProxy? TryCreateProxy(global::PaintDotNet.ComponentModel.IObjectRef innerRef, void* pUnknown, global::System.Type interfaceType, global::PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
        => global::PaintDotNet.Direct2D1.D2D1ImageBrush.TryCreateProxy(innerRef, (global::TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions);
}

/// <summary>
/// Factory for D2D1LinearGradientBrush alone. Unlike the IGradientBrush factory, it has no radial
/// fallback, so a pointer the linear wrapper rejects yields null here.
/// </summary>
internal sealed unsafe class PaintDotNet_Direct2D1_ILinearGradientBrush_Factory
    : global::PaintDotNet.Interop.ComObjectRefFactory
{
    public override global::PaintDotNet.ComponentModel.IObjectRef? TryCreateWrapper(void* pUnknown, global::System.Type interfaceType)
        => global::PaintDotNet.Direct2D1.D2D1LinearGradientBrush.TryCreate((global::TerraFX.Interop.Windows.IUnknown*)pUnknown);

    public override global::PaintDotNet.ComponentModel.IObjectRefProxy? TryCreateProxy(global::PaintDotNet.ComponentModel.IObjectRef innerRef, void* pUnknown, global::System.Type interfaceType, global::PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
        => global::PaintDotNet.Direct2D1.D2D1LinearGradientBrush.TryCreateProxy(innerRef, (global::TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions);
}

/// <summary>
/// Factory for D2D1LookupTable3D, a single candidate.
/// </summary>
internal sealed unsafe class PaintDotNet_Direct2D1_ILookupTable3D_Factory
    : global::PaintDotNet.Interop.ComObjectRefFactory
{
    public override global::PaintDotNet.ComponentModel.IObjectRef? TryCreateWrapper(void* pUnknown, global::System.Type interfaceType)
        => global::PaintDotNet.Direct2D1.D2D1LookupTable3D.TryCreate((global::TerraFX.Interop.Windows.IUnknown*)pUnknown);

    public override global::PaintDotNet.ComponentModel.IObjectRefProxy? TryCreateProxy(global::PaintDotNet.ComponentModel.IObjectRef innerRef, void* pUnknown, global::System.Type interfaceType, global::PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
        => global::PaintDotNet.Direct2D1.D2D1LookupTable3D.TryCreateProxy(innerRef, (global::TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions);
}

/// <summary>
/// Factory whose candidates are two different context wrappers, D2D1DeviceContext6 and
/// D2D1EffectContext2, tried in that order in both methods.
/// </summary>
internal sealed unsafe class PaintDotNet_Direct2D1_ILookupTable3DFactory_Factory
    : global::PaintDotNet.Interop.ComObjectRefFactory
{
    /// <summary>
    /// The device-context wrapper is tried first. The effect-context TryCreate runs only when that
    /// returns null, and null is returned if both reject the pointer. The cast to IObjectRef? gives
    /// the two unrelated wrapper types a common type for ??.
    /// </summary>
    public override global::PaintDotNet.ComponentModel.IObjectRef? TryCreateWrapper(void* pUnknown, global::System.Type interfaceType)
        => ((global::PaintDotNet.ComponentModel.IObjectRef?)global::PaintDotNet.Direct2D1.D2D1DeviceContext6.TryCreate((global::TerraFX.Interop.Windows.IUnknown*)pUnknown))
            ?? global::PaintDotNet.Direct2D1.D2D1EffectContext2.TryCreate((global::TerraFX.Interop.Windows.IUnknown*)pUnknown);

    /// <summary>
    /// Mirrors the wrapper order: D2D1DeviceContext6 first, then D2D1EffectContext2, passing
    /// innerRef and proxyOptions unchanged to whichever is tried.
    /// </summary>
    public override global::PaintDotNet.ComponentModel.IObjectRefProxy? TryCreateProxy(global::PaintDotNet.ComponentModel.IObjectRef innerRef, void* pUnknown, global::System.Type interfaceType, global::PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
        => global::PaintDotNet.Direct2D1.D2D1DeviceContext6.TryCreateProxy(innerRef, (global::TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions)
            ?? global::PaintDotNet.Direct2D1.D2D1EffectContext2.TryCreateProxy(innerRef, (global::TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions);
}

/// <summary>
/// Factory for D2D1OffsetTransform, a single candidate.
/// </summary>
internal sealed unsafe class PaintDotNet_Direct2D1_IOffsetTransform_Factory
    : global::PaintDotNet.Interop.ComObjectRefFactory
{
    public override global::PaintDotNet.ComponentModel.IObjectRef? TryCreateWrapper(void* pUnknown, global::System.Type interfaceType)
        => global::PaintDotNet.Direct2D1.D2D1OffsetTransform.TryCreate((global::TerraFX.Interop.Windows.IUnknown*)pUnknown);

    public override global::PaintDotNet.ComponentModel.IObjectRefProxy? TryCreateProxy(global::PaintDotNet.ComponentModel.IObjectRef innerRef, void* pUnknown, global::System.Type interfaceType, global::PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
        => global::PaintDotNet.Direct2D1.D2D1OffsetTransform.TryCreateProxy(innerRef, (global::TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions);
}

/// <summary>
/// Factory whose pointers go to D2D1PathGeometry1, for wrappers and proxies alike.
/// </summary>
internal sealed unsafe class PaintDotNet_Direct2D1_IPathGeometry_Factory
    : global::PaintDotNet.Interop.ComObjectRefFactory
{
    public override global::PaintDotNet.ComponentModel.IObjectRef? TryCreateWrapper(void* pUnknown, global::System.Type interfaceType)
        => global::PaintDotNet.Direct2D1.D2D1PathGeometry1.TryCreate((global::TerraFX.Interop.Windows.IUnknown*)pUnknown);

    public override global::PaintDotNet.ComponentModel.IObjectRefProxy? TryCreateProxy(global::PaintDotNet.ComponentModel.IObjectRef innerRef, void* pUnknown, global::System.Type interfaceType, global::PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
        => global::PaintDotNet.Direct2D1.D2D1PathGeometry1.TryCreateProxy(innerRef, (global::TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions);
}

/// <summary>
/// Factory for D2D1RadialGradientBrush alone, the second candidate in the IGradientBrush factory's
/// chain.
/// </summary>
internal sealed unsafe class PaintDotNet_Direct2D1_IRadialGradientBrush_Factory
    : global::PaintDotNet.Interop.ComObjectRefFactory
{
    public override global::PaintDotNet.ComponentModel.IObjectRef? TryCreateWrapper(void* pUnknown, global::System.Type interfaceType)
        => global::PaintDotNet.Direct2D1.D2D1RadialGradientBrush.TryCreate((global::TerraFX.Interop.Windows.IUnknown*)pUnknown);

    public override global::PaintDotNet.ComponentModel.IObjectRefProxy? TryCreateProxy(global::PaintDotNet.ComponentModel.IObjectRef innerRef, void* pUnknown, global::System.Type interfaceType, global::PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
        => global::PaintDotNet.Direct2D1.D2D1RadialGradientBrush.TryCreateProxy(innerRef, (global::TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions);
}

/// <summary>
/// Factory for D2D1RectangleGeometry, a single candidate.
/// </summary>
internal sealed unsafe class PaintDotNet_Direct2D1_IRectangleGeometry_Factory
    : global::PaintDotNet.Interop.ComObjectRefFactory
{
    public override global::PaintDotNet.ComponentModel.IObjectRef? TryCreateWrapper(void* pUnknown, global::System.Type interfaceType)
        => global::PaintDotNet.Direct2D1.D2D1RectangleGeometry.TryCreate((global::TerraFX.Interop.Windows.IUnknown*)pUnknown);

    public override global::PaintDotNet.ComponentModel.IObjectRefProxy? TryCreateProxy(global::PaintDotNet.ComponentModel.IObjectRef innerRef, void* pUnknown, global::System.Type interfaceType, global::PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
        => global::PaintDotNet.Direct2D1.D2D1RectangleGeometry.TryCreateProxy(innerRef, (global::TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions);
}

/// <summary>
/// Factory with three candidates. In Direct2D, ID2D1DrawInfo and ID2D1ComputeInfo both derive from
/// ID2D1RenderInfo, and the base wrapper comes last in both chains.
/// </summary>
internal sealed unsafe class PaintDotNet_Direct2D1_IRenderInfo_Factory
    : global::PaintDotNet.Interop.ComObjectRefFactory
{
    /// <summary>
    /// Tries D2D1DrawInfo, then D2D1ComputeInfo, then D2D1RenderInfo, stopping at the first
    /// non-null. Because the base wrapper is last, an object the draw-info wrapper accepts is
    /// wrapped as draw info rather than as plain render info. Moving D2D1RenderInfo earlier would
    /// stop the more specific wrappers from ever being reached for objects it accepts.
    /// </summary>
    public override global::PaintDotNet.ComponentModel.IObjectRef? TryCreateWrapper(void* pUnknown, global::System.Type interfaceType)
        => ((global::PaintDotNet.ComponentModel.IObjectRef?)global::PaintDotNet.Direct2D1.D2D1DrawInfo.TryCreate((global::TerraFX.Interop.Windows.IUnknown*)pUnknown))
            ?? global::PaintDotNet.Direct2D1.D2D1ComputeInfo.TryCreate((global::TerraFX.Interop.Windows.IUnknown*)pUnknown)
            ?? global::PaintDotNet.Direct2D1.D2D1RenderInfo.TryCreate((global::TerraFX.Interop.Windows.IUnknown*)pUnknown);

    /// <summary>
    /// Same three-step order as TryCreateWrapper, so a pointer that is wrapped as draw info is also
    /// proxied as draw info.
    /// </summary>
    public override global::PaintDotNet.ComponentModel.IObjectRefProxy? TryCreateProxy(global::PaintDotNet.ComponentModel.IObjectRef innerRef, void* pUnknown, global::System.Type interfaceType, global::PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
        => global::PaintDotNet.Direct2D1.D2D1DrawInfo.TryCreateProxy(innerRef, (global::TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions)
            ?? global::PaintDotNet.Direct2D1.D2D1ComputeInfo.TryCreateProxy(innerRef, (global::TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions)
            ?? global::PaintDotNet.Direct2D1.D2D1RenderInfo.TryCreateProxy(innerRef, (global::TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions);
}

/// <summary>
/// Factory for D2D1ResourceTexture, a single candidate.
/// </summary>
internal sealed unsafe class PaintDotNet_Direct2D1_IResourceTexture_Factory
    : global::PaintDotNet.Interop.ComObjectRefFactory
{
    public override global::PaintDotNet.ComponentModel.IObjectRef? TryCreateWrapper(void* pUnknown, global::System.Type interfaceType)
        => global::PaintDotNet.Direct2D1.D2D1ResourceTexture.TryCreate((global::TerraFX.Interop.Windows.IUnknown*)pUnknown);

    public override global::PaintDotNet.ComponentModel.IObjectRefProxy? TryCreateProxy(global::PaintDotNet.ComponentModel.IObjectRef innerRef, void* pUnknown, global::System.Type interfaceType, global::PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
        => global::PaintDotNet.Direct2D1.D2D1ResourceTexture.TryCreateProxy(innerRef, (global::TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions);
}

/// <summary>
/// Factory for D2D1RoundedRectangleGeometry, a single candidate.
/// </summary>
internal sealed unsafe class PaintDotNet_Direct2D1_IRoundedRectangleGeometry_Factory
    : global::PaintDotNet.Interop.ComObjectRefFactory
{
    public override global::PaintDotNet.ComponentModel.IObjectRef? TryCreateWrapper(void* pUnknown, global::System.Type interfaceType)
        => global::PaintDotNet.Direct2D1.D2D1RoundedRectangleGeometry.TryCreate((global::TerraFX.Interop.Windows.IUnknown*)pUnknown);

    public override global::PaintDotNet.ComponentModel.IObjectRefProxy? TryCreateProxy(global::PaintDotNet.ComponentModel.IObjectRef innerRef, void* pUnknown, global::System.Type interfaceType, global::PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
        => global::PaintDotNet.Direct2D1.D2D1RoundedRectangleGeometry.TryCreateProxy(innerRef, (global::TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions);
}

/// <summary>
/// Factory with two candidates. In Direct2D, ID2D1GeometrySink derives from
/// ID2D1SimplifiedGeometrySink, and the more derived wrapper is tried first.
/// </summary>
internal sealed unsafe class PaintDotNet_Direct2D1_ISimplifiedGeometrySink_Factory
    : global::PaintDotNet.Interop.ComObjectRefFactory
{
    /// <summary>
    /// D2D1GeometrySink is tried before D2D1SimplifiedGeometrySink, so a full sink that the first
    /// TryCreate accepts gets the richer wrapper. The simplified wrapper is used only after the
    /// first call returns null.
    /// </summary>
    public override global::PaintDotNet.ComponentModel.IObjectRef? TryCreateWrapper(void* pUnknown, global::System.Type interfaceType)
        => ((global::PaintDotNet.ComponentModel.IObjectRef?)global::PaintDotNet.Direct2D1.D2D1GeometrySink.TryCreate((global::TerraFX.Interop.Windows.IUnknown*)pUnknown))
            ?? global::PaintDotNet.Direct2D1.D2D1SimplifiedGeometrySink.TryCreate((global::TerraFX.Interop.Windows.IUnknown*)pUnknown);

    /// <summary>
    /// Keeps the wrapper method's order, full geometry sink first and then simplified sink, for the
    /// proxy lookup too.
    /// </summary>
    public override global::PaintDotNet.ComponentModel.IObjectRefProxy? TryCreateProxy(global::PaintDotNet.ComponentModel.IObjectRef innerRef, void* pUnknown, global::System.Type interfaceType, global::PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
        => global::PaintDotNet.Direct2D1.D2D1GeometrySink.TryCreateProxy(innerRef, (global::TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions)
            ?? global::PaintDotNet.Direct2D1.D2D1SimplifiedGeometrySink.TryCreateProxy(innerRef, (global::TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions);
}

/// <summary>
/// Factory for D2D1SolidColorBrush, a single candidate.
/// </summary>
internal sealed unsafe class PaintDotNet_Direct2D1_ISolidColorBrush_Factory
    : global::PaintDotNet.Interop.ComObjectRefFactory
{
    public override global::PaintDotNet.ComponentModel.IObjectRef? TryCreateWrapper(void* pUnknown, global::System.Type interfaceType)
        => global::PaintDotNet.Direct2D1.D2D1SolidColorBrush.TryCreate((global::TerraFX.Interop.Windows.IUnknown*)pUnknown);

    public override global::PaintDotNet.ComponentModel.IObjectRefProxy? TryCreateProxy(global::PaintDotNet.ComponentModel.IObjectRef innerRef, void* pUnknown, global::System.Type interfaceType, global::PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
        => global::PaintDotNet.Direct2D1.D2D1SolidColorBrush.TryCreateProxy(innerRef, (global::TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions);
}

/// <summary>
/// Factory for D2D1SpriteBatch, a single candidate.
/// </summary>
internal sealed unsafe class PaintDotNet_Direct2D1_ISpriteBatch_Factory
    : global::PaintDotNet.Interop.ComObjectRefFactory
{
    public override global::PaintDotNet.ComponentModel.IObjectRef? TryCreateWrapper(void* pUnknown, global::System.Type interfaceType)
        => global::PaintDotNet.Direct2D1.D2D1SpriteBatch.TryCreate((global::TerraFX.Interop.Windows.IUnknown*)pUnknown);

    public override global::PaintDotNet.ComponentModel.IObjectRefProxy? TryCreateProxy(global::PaintDotNet.ComponentModel.IObjectRef innerRef, void* pUnknown, global::System.Type interfaceType, global::PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
        => global::PaintDotNet.Direct2D1.D2D1SpriteBatch.TryCreateProxy(innerRef, (global::TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions);
}

/// <summary>
/// Factory whose pointers go to D2D1StrokeStyle1, for wrappers and proxies alike.
/// </summary>
internal sealed unsafe class PaintDotNet_Direct2D1_IStrokeStyle_Factory
    : global::PaintDotNet.Interop.ComObjectRefFactory
{
    public override global::PaintDotNet.ComponentModel.IObjectRef? TryCreateWrapper(void* pUnknown, global::System.Type interfaceType)
        => global::PaintDotNet.Direct2D1.D2D1StrokeStyle1.TryCreate((global::TerraFX.Interop.Windows.IUnknown*)pUnknown);

    public override global::PaintDotNet.ComponentModel.IObjectRefProxy? TryCreateProxy(global::PaintDotNet.ComponentModel.IObjectRef innerRef, void* pUnknown, global::System.Type interfaceType, global::PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
        => global::PaintDotNet.Direct2D1.D2D1StrokeStyle1.TryCreateProxy(innerRef, (global::TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions);
}

/// <summary>
/// Factory with five candidates. In Direct2D, ID2D1SvgPaint, ID2D1SvgPathData,
/// ID2D1SvgPointCollection and ID2D1SvgStrokeDashArray all derive from ID2D1SvgAttribute, which is
/// tried last.
/// </summary>
internal sealed unsafe class PaintDotNet_Direct2D1_ISvgAttribute_Factory
    : global::PaintDotNet.Interop.ComObjectRefFactory
{
    /// <summary>
    /// Walks paint, path data, point collection, stroke dash array and then the base attribute
    /// wrapper, returning the first non-null. For example, if the first three calls return null and
    /// D2D1SvgStrokeDashArray.TryCreate succeeds, the base wrapper is never called. The attribute
    /// wrapper is the final fallback, and null is returned only when all five return null.
    /// </summary>
    public override global::PaintDotNet.ComponentModel.IObjectRef? TryCreateWrapper(void* pUnknown, global::System.Type interfaceType)
        => ((global::PaintDotNet.ComponentModel.IObjectRef?)global::PaintDotNet.Direct2D1.D2D1SvgPaint.TryCreate((global::TerraFX.Interop.Windows.IUnknown*)pUnknown))
            ?? global::PaintDotNet.Direct2D1.D2D1SvgPathData.TryCreate((global::TerraFX.Interop.Windows.IUnknown*)pUnknown)
            ?? global::PaintDotNet.Direct2D1.D2D1SvgPointCollection.TryCreate((global::TerraFX.Interop.Windows.IUnknown*)pUnknown)
            ?? global::PaintDotNet.Direct2D1.D2D1SvgStrokeDashArray.TryCreate((global::TerraFX.Interop.Windows.IUnknown*)pUnknown)
            ?? global::PaintDotNet.Direct2D1.D2D1SvgAttribute.TryCreate((global::TerraFX.Interop.Windows.IUnknown*)pUnknown);

    /// <summary>
    /// Same five-step order as TryCreateWrapper, so a given attribute pointer is proxied through
    /// the same specific class it would be wrapped with.
    /// </summary>
    public override global::PaintDotNet.ComponentModel.IObjectRefProxy? TryCreateProxy(global::PaintDotNet.ComponentModel.IObjectRef innerRef, void* pUnknown, global::System.Type interfaceType, global::PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
        => global::PaintDotNet.Direct2D1.D2D1SvgPaint.TryCreateProxy(innerRef, (global::TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions)
            ?? global::PaintDotNet.Direct2D1.D2D1SvgPathData.TryCreateProxy(innerRef, (global::TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions)
            ?? global::PaintDotNet.Direct2D1.D2D1SvgPointCollection.TryCreateProxy(innerRef, (global::TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions)
            ?? global::PaintDotNet.Direct2D1.D2D1SvgStrokeDashArray.TryCreateProxy(innerRef, (global::TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions)
            ?? global::PaintDotNet.Direct2D1.D2D1SvgAttribute.TryCreateProxy(innerRef, (global::TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions);
}

/// <summary>
/// Factory for D2D1SvgDocument, a single candidate.
/// </summary>
internal sealed unsafe class PaintDotNet_Direct2D1_ISvgDocument_Factory
    : global::PaintDotNet.Interop.ComObjectRefFactory
{
    public override global::PaintDotNet.ComponentModel.IObjectRef? TryCreateWrapper(void* pUnknown, global::System.Type interfaceType)
        => global::PaintDotNet.Direct2D1.D2D1SvgDocument.TryCreate((global::TerraFX.Interop.Windows.IUnknown*)pUnknown);

    public override global::PaintDotNet.ComponentModel.IObjectRefProxy? TryCreateProxy(global::PaintDotNet.ComponentModel.IObjectRef innerRef, void* pUnknown, global::System.Type interfaceType, global::PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
        => global::PaintDotNet.Direct2D1.D2D1SvgDocument.TryCreateProxy(innerRef, (global::TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions);
}

/// <summary>
/// Factory for D2D1SvgElement, a single candidate.
/// </summary>
internal sealed unsafe class PaintDotNet_Direct2D1_ISvgElement_Factory
    : global::PaintDotNet.Interop.ComObjectRefFactory
{
    public override global::PaintDotNet.ComponentModel.IObjectRef? TryCreateWrapper(void* pUnknown, global::System.Type interfaceType)
        => global::PaintDotNet.Direct2D1.D2D1SvgElement.TryCreate((global::TerraFX.Interop.Windows.IUnknown*)pUnknown);

    public override global::PaintDotNet.ComponentModel.IObjectRefProxy? TryCreateProxy(global::PaintDotNet.ComponentModel.IObjectRef innerRef, void* pUnknown, global::System.Type interfaceType, global::PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
        => global::PaintDotNet.Direct2D1.D2D1SvgElement.TryCreateProxy(innerRef, (global::TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions);
}

/// <summary>
/// Factory for D2D1SvgGlyphStyle, a single candidate.
/// </summary>
internal sealed unsafe class PaintDotNet_Direct2D1_ISvgGlyphStyle_Factory
    : global::PaintDotNet.Interop.ComObjectRefFactory
{
    public override global::PaintDotNet.ComponentModel.IObjectRef? TryCreateWrapper(void* pUnknown, global::System.Type interfaceType)
        => global::PaintDotNet.Direct2D1.D2D1SvgGlyphStyle.TryCreate((global::TerraFX.Interop.Windows.IUnknown*)pUnknown);

    public override global::PaintDotNet.ComponentModel.IObjectRefProxy? TryCreateProxy(global::PaintDotNet.ComponentModel.IObjectRef innerRef, void* pUnknown, global::System.Type interfaceType, global::PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
        => global::PaintDotNet.Direct2D1.D2D1SvgGlyphStyle.TryCreateProxy(innerRef, (global::TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions);
}

/// <summary>
/// Factory for D2D1SvgPaint alone. The same wrapper is also the first candidate in the
/// ISvgAttribute factory, so both factories can produce it.
/// </summary>
internal sealed unsafe class PaintDotNet_Direct2D1_ISvgPaint_Factory
    : global::PaintDotNet.Interop.ComObjectRefFactory
{
    public override global::PaintDotNet.ComponentModel.IObjectRef? TryCreateWrapper(void* pUnknown, global::System.Type interfaceType)
        => global::PaintDotNet.Direct2D1.D2D1SvgPaint.TryCreate((global::TerraFX.Interop.Windows.IUnknown*)pUnknown);

    public override global::PaintDotNet.ComponentModel.IObjectRefProxy? TryCreateProxy(global::PaintDotNet.ComponentModel.IObjectRef innerRef, void* pUnknown, global::System.Type interfaceType, global::PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
        => global::PaintDotNet.Direct2D1.D2D1SvgPaint.TryCreateProxy(innerRef, (global::TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions);
}

/// <summary>
/// Factory for D2D1SvgPathData alone, the second candidate in the ISvgAttribute factory's chain.
/// </summary>
internal sealed unsafe class PaintDotNet_Direct2D1_ISvgPathData_Factory
    : global::PaintDotNet.Interop.ComObjectRefFactory
{
    public override global::PaintDotNet.ComponentModel.IObjectRef? TryCreateWrapper(void* pUnknown, global::System.Type interfaceType)
        => global::PaintDotNet.Direct2D1.D2D1SvgPathData.TryCreate((global::TerraFX.Interop.Windows.IUnknown*)pUnknown);

    public override global::PaintDotNet.ComponentModel.IObjectRefProxy? TryCreateProxy(global::PaintDotNet.ComponentModel.IObjectRef innerRef, void* pUnknown, global::System.Type interfaceType, global::PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
        => global::PaintDotNet.Direct2D1.D2D1SvgPathData.TryCreateProxy(innerRef, (global::TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions);
}
