/*
 * Supplies a strongly typed CreateRef extension for each composition interface. Each one calls the
 * general CreateRef(Type) on the reference with its own interface type and casts the result back
 * to that interface. The compiler picks the overload from the declared type of the argument, so
 * the interface requested follows how the caller's variable is declared, not the runtime object.
 * The nullable attribute on each return lets callers treat the result as non-null whenever the
 * argument is non-null, and aggressive inlining lets the JIT fold each wrapper into its caller.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.DirectComposition;

/// <summary>
/// Provides the <see cref="CreateRef"/> method for each <see cref="IObjectRef"/> interface.
/// </summary>
public static class DirectCompositionObjectRefExtensions
{
    /// <include file='Shared.xml' path='Member[@name="M:CreateRef(*)"]/node()'/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [return: NotNullIfNotNull(nameof(objectRef))]
    internal static ICompositionAffineTransform2DEffect? CreateRef(this ICompositionAffineTransform2DEffect? objectRef)
    {
        // Passes the exact interface type so the general call knows which interface the new
        // reference must expose; the cast restores the static type.
        return (ICompositionAffineTransform2DEffect?)objectRef.CreateRef(typeof(ICompositionAffineTransform2DEffect));
    }

    /// <include file='Shared.xml' path='Member[@name="M:CreateRef(*)"]/node()'/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [return: NotNullIfNotNull(nameof(objectRef))]
    internal static ICompositionAnimation? CreateRef(this ICompositionAnimation? objectRef)
    {
        // If the general call returns null, the interface cast yields null rather than throwing,
        // which matches the NotNullIfNotNull contract on the return.
        return (ICompositionAnimation?)objectRef.CreateRef(typeof(ICompositionAnimation));
    }

    /// <include file='Shared.xml' path='Member[@name="M:CreateRef(*)"]/node()'/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [return: NotNullIfNotNull(nameof(objectRef))]
    internal static ICompositionArithmeticCompositeEffect? CreateRef(this ICompositionArithmeticCompositeEffect? objectRef)
    {
        // If the returned object does not implement this interface, the explicit cast throws
        // InvalidCastException instead of quietly returning null.
        return (ICompositionArithmeticCompositeEffect?)objectRef.CreateRef(typeof(ICompositionArithmeticCompositeEffect));
    }

    /// <include file='Shared.xml' path='Member[@name="M:CreateRef(*)"]/node()'/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [return: NotNullIfNotNull(nameof(objectRef))]
    internal static ICompositionBlendEffect? CreateRef(this ICompositionBlendEffect? objectRef)
    {
        // The Type argument and the cast target must name the same interface, or the cast can fail
        // at run time.
        return (ICompositionBlendEffect?)objectRef.CreateRef(typeof(ICompositionBlendEffect));
    }

    /// <include file='Shared.xml' path='Member[@name="M:CreateRef(*)"]/node()'/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [return: NotNullIfNotNull(nameof(objectRef))]
    internal static ICompositionBrightnessEffect? CreateRef(this ICompositionBrightnessEffect? objectRef)
    {
        // Requests a reference typed as the brightness-effect interface; the cast only narrows the
        // type that the general overload declares it returns.
        return (ICompositionBrightnessEffect?)objectRef.CreateRef(typeof(ICompositionBrightnessEffect));
    }

    /// <include file='Shared.xml' path='Member[@name="M:CreateRef(*)"]/node()'/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [return: NotNullIfNotNull(nameof(objectRef))]
    internal static ICompositionClip? CreateRef(this ICompositionClip? objectRef)
    {
        // Chosen when the argument's declared type is ICompositionClip, so this type token is the
        // one requested for such variables.
        return (ICompositionClip?)objectRef.CreateRef(typeof(ICompositionClip));
    }

    /// <include file='Shared.xml' path='Member[@name="M:CreateRef(*)"]/node()'/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [return: NotNullIfNotNull(nameof(objectRef))]
    internal static ICompositionColorMatrixEffect? CreateRef(this ICompositionColorMatrixEffect? objectRef)
    {
        // Forwards to the Type-based CreateRef with the color-matrix-effect interface; nothing
        // else is checked or converted here.
        return (ICompositionColorMatrixEffect?)objectRef.CreateRef(typeof(ICompositionColorMatrixEffect));
    }

    /// <include file='Shared.xml' path='Member[@name="M:CreateRef(*)"]/node()'/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [return: NotNullIfNotNull(nameof(objectRef))]
    internal static ICompositionCompositeEffect? CreateRef(this ICompositionCompositeEffect? objectRef)
    {
        // The typeof operand is fixed at compile time, so this wrapper adds only the forwarded
        // call and one cast.
        return (ICompositionCompositeEffect?)objectRef.CreateRef(typeof(ICompositionCompositeEffect));
    }

    /// <include file='Shared.xml' path='Member[@name="M:CreateRef(*)"]/node()'/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [return: NotNullIfNotNull(nameof(objectRef))]
    internal static ICompositionDesktopDevice? CreateRef(this ICompositionDesktopDevice? objectRef)
    {
        // Because the nullable annotation names objectRef, a non-null desktop-device argument lets
        // callers skip null checks on the returned reference.
        return (ICompositionDesktopDevice?)objectRef.CreateRef(typeof(ICompositionDesktopDevice));
    }

    /// <include file='Shared.xml' path='Member[@name="M:CreateRef(*)"]/node()'/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [return: NotNullIfNotNull(nameof(objectRef))]
    internal static ICompositionDevice? CreateRef(this ICompositionDevice? objectRef)
    {
        // Chosen when the argument is declared as ICompositionDevice; a variable declared as a
        // numbered device interface resolves to that interface's own overload and type.
        return (ICompositionDevice?)objectRef.CreateRef(typeof(ICompositionDevice));
    }

    /// <include file='Shared.xml' path='Member[@name="M:CreateRef(*)"]/node()'/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [return: NotNullIfNotNull(nameof(objectRef))]
    internal static ICompositionDevice2? CreateRef(this ICompositionDevice2? objectRef)
    {
        // Requests ICompositionDevice2 specifically, so the resulting reference is typed to this
        // interface and not to ICompositionDevice.
        return (ICompositionDevice2?)objectRef.CreateRef(typeof(ICompositionDevice2));
    }

    /// <include file='Shared.xml' path='Member[@name="M:CreateRef(*)"]/node()'/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [return: NotNullIfNotNull(nameof(objectRef))]
    internal static ICompositionDevice3? CreateRef(this ICompositionDevice3? objectRef)
    {
        // Same forwarding as the other device overloads, with ICompositionDevice3 as both the
        // requested type and the cast target.
        return (ICompositionDevice3?)objectRef.CreateRef(typeof(ICompositionDevice3));
    }

    /// <include file='Shared.xml' path='Member[@name="M:CreateRef(*)"]/node()'/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [return: NotNullIfNotNull(nameof(objectRef))]
    internal static ICompositionDeviceDebug? CreateRef(this ICompositionDeviceDebug? objectRef)
    {
        // Debug-device overload; the requested Type and the cast target match, and that match
        // keeps the cast from failing.
        return (ICompositionDeviceDebug?)objectRef.CreateRef(typeof(ICompositionDeviceDebug));
    }

    /// <include file='Shared.xml' path='Member[@name="M:CreateRef(*)"]/node()'/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [return: NotNullIfNotNull(nameof(objectRef))]
    internal static ICompositionEffect? CreateRef(this ICompositionEffect? objectRef)
    {
        // Generic effect overload; a variable declared with a more specific effect interface that
        // has its own overload here resolves to that overload instead.
        return (ICompositionEffect?)objectRef.CreateRef(typeof(ICompositionEffect));
    }

    /// <include file='Shared.xml' path='Member[@name="M:CreateRef(*)"]/node()'/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [return: NotNullIfNotNull(nameof(objectRef))]
    internal static ICompositionEffectGroup? CreateRef(this ICompositionEffectGroup? objectRef)
    {
        // Effect-group overload, annotated so the compiler's null-state analysis treats the result
        // as non-null when objectRef is non-null.
        return (ICompositionEffectGroup?)objectRef.CreateRef(typeof(ICompositionEffectGroup));
    }

    /// <include file='Shared.xml' path='Member[@name="M:CreateRef(*)"]/node()'/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [return: NotNullIfNotNull(nameof(objectRef))]
    internal static ICompositionFilterEffect? CreateRef(this ICompositionFilterEffect? objectRef)
    {
        // Filter-effect overload; the cast is explicit, so a type mismatch surfaces as an
        // exception on this line rather than later, when the reference is used.
        return (ICompositionFilterEffect?)objectRef.CreateRef(typeof(ICompositionFilterEffect));
    }

    /// <include file='Shared.xml' path='Member[@name="M:CreateRef(*)"]/node()'/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [return: NotNullIfNotNull(nameof(objectRef))]
    internal static ICompositionGaussianBlurEffect? CreateRef(this ICompositionGaussianBlurEffect? objectRef)
    {
        // Gaussian-blur overload; it does no checking of its own beyond the cast.
        return (ICompositionGaussianBlurEffect?)objectRef.CreateRef(typeof(ICompositionGaussianBlurEffect));
    }

    /// <include file='Shared.xml' path='Member[@name="M:CreateRef(*)"]/node()'/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [return: NotNullIfNotNull(nameof(objectRef))]
    internal static ICompositionHueRotationEffect? CreateRef(this ICompositionHueRotationEffect? objectRef)
    {
        // Hue-rotation overload, forwarding its interface type and narrowing the result with a
        // cast.
        return (ICompositionHueRotationEffect?)objectRef.CreateRef(typeof(ICompositionHueRotationEffect));
    }

    /// <include file='Shared.xml' path='Member[@name="M:CreateRef(*)"]/node()'/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [return: NotNullIfNotNull(nameof(objectRef))]
    internal static ICompositionLinearTransferEffect? CreateRef(this ICompositionLinearTransferEffect? objectRef)
    {
        // Linear-transfer-effect overload; the type token and the cast target are kept identical.
        return (ICompositionLinearTransferEffect?)objectRef.CreateRef(typeof(ICompositionLinearTransferEffect));
    }

    /// <include file='Shared.xml' path='Member[@name="M:CreateRef(*)"]/node()'/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [return: NotNullIfNotNull(nameof(objectRef))]
    internal static ICompositionMatrixTransform? CreateRef(this ICompositionMatrixTransform? objectRef)
    {
        // 2D matrix-transform overload; the 3D variant below requests a different interface type.
        return (ICompositionMatrixTransform?)objectRef.CreateRef(typeof(ICompositionMatrixTransform));
    }

    /// <include file='Shared.xml' path='Member[@name="M:CreateRef(*)"]/node()'/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [return: NotNullIfNotNull(nameof(objectRef))]
    internal static ICompositionMatrixTransform3D? CreateRef(this ICompositionMatrixTransform3D? objectRef)
    {
        // 3D matrix-transform overload, requesting ICompositionMatrixTransform3D and casting to
        // it.
        return (ICompositionMatrixTransform3D?)objectRef.CreateRef(typeof(ICompositionMatrixTransform3D));
    }

    /// <include file='Shared.xml' path='Member[@name="M:CreateRef(*)"]/node()'/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [return: NotNullIfNotNull(nameof(objectRef))]
    internal static ICompositionRectangleClip? CreateRef(this ICompositionRectangleClip? objectRef)
    {
        // Rectangle-clip overload; a variable declared as ICompositionClip resolves to the clip
        // overload instead and requests that type.
        return (ICompositionRectangleClip?)objectRef.CreateRef(typeof(ICompositionRectangleClip));
    }

    /// <include file='Shared.xml' path='Member[@name="M:CreateRef(*)"]/node()'/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [return: NotNullIfNotNull(nameof(objectRef))]
    internal static ICompositionRotateTransform? CreateRef(this ICompositionRotateTransform? objectRef)
    {
        // Rotate-transform overload; forwarding routes this interface through the single
        // Type-based call.
        return (ICompositionRotateTransform?)objectRef.CreateRef(typeof(ICompositionRotateTransform));
    }

    /// <include file='Shared.xml' path='Member[@name="M:CreateRef(*)"]/node()'/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [return: NotNullIfNotNull(nameof(objectRef))]
    internal static ICompositionRotateTransform3D? CreateRef(this ICompositionRotateTransform3D? objectRef)
    {
        // 3D rotate-transform overload with its own interface token, separate from the 2D rotate
        // overload.
        return (ICompositionRotateTransform3D?)objectRef.CreateRef(typeof(ICompositionRotateTransform3D));
    }

    /// <include file='Shared.xml' path='Member[@name="M:CreateRef(*)"]/node()'/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [return: NotNullIfNotNull(nameof(objectRef))]
    internal static ICompositionSaturationEffect? CreateRef(this ICompositionSaturationEffect? objectRef)
    {
        // Saturation-effect overload; a null result from the general call passes through the cast
        // as null.
        return (ICompositionSaturationEffect?)objectRef.CreateRef(typeof(ICompositionSaturationEffect));
    }

    /// <include file='Shared.xml' path='Member[@name="M:CreateRef(*)"]/node()'/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [return: NotNullIfNotNull(nameof(objectRef))]
    internal static ICompositionScaleTransform? CreateRef(this ICompositionScaleTransform? objectRef)
    {
        // Scale-transform overload, narrowing the general result to ICompositionScaleTransform.
        return (ICompositionScaleTransform?)objectRef.CreateRef(typeof(ICompositionScaleTransform));
    }

    /// <include file='Shared.xml' path='Member[@name="M:CreateRef(*)"]/node()'/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [return: NotNullIfNotNull(nameof(objectRef))]
    internal static ICompositionScaleTransform3D? CreateRef(this ICompositionScaleTransform3D? objectRef)
    {
        // 3D scale-transform overload; the interface named in typeof must match the cast, or
        // callers get InvalidCastException.
        return (ICompositionScaleTransform3D?)objectRef.CreateRef(typeof(ICompositionScaleTransform3D));
    }

    /// <include file='Shared.xml' path='Member[@name="M:CreateRef(*)"]/node()'/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [return: NotNullIfNotNull(nameof(objectRef))]
    internal static ICompositionShadowEffect? CreateRef(this ICompositionShadowEffect? objectRef)
    {
        // Shadow-effect overload; when the JIT honors the inlining hint, the wrapper's own call
        // overhead disappears.
        return (ICompositionShadowEffect?)objectRef.CreateRef(typeof(ICompositionShadowEffect));
    }

    /// <include file='Shared.xml' path='Member[@name="M:CreateRef(*)"]/node()'/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [return: NotNullIfNotNull(nameof(objectRef))]
    internal static ICompositionSkewTransform? CreateRef(this ICompositionSkewTransform? objectRef)
    {
        // Skew-transform overload, requesting and casting to ICompositionSkewTransform.
        return (ICompositionSkewTransform?)objectRef.CreateRef(typeof(ICompositionSkewTransform));
    }

    /// <include file='Shared.xml' path='Member[@name="M:CreateRef(*)"]/node()'/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [return: NotNullIfNotNull(nameof(objectRef))]
    internal static ICompositionSurface? CreateRef(this ICompositionSurface? objectRef)
    {
        // Surface overload; a separate overload below handles the virtual-surface interface with
        // its own type token.
        return (ICompositionSurface?)objectRef.CreateRef(typeof(ICompositionSurface));
    }

    /// <include file='Shared.xml' path='Member[@name="M:CreateRef(*)"]/node()'/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [return: NotNullIfNotNull(nameof(objectRef))]
    internal static ICompositionSurfaceFactory? CreateRef(this ICompositionSurfaceFactory? objectRef)
    {
        // Surface-factory overload; the requested interface follows the declared type of the
        // variable passed in.
        return (ICompositionSurfaceFactory?)objectRef.CreateRef(typeof(ICompositionSurfaceFactory));
    }

    /// <include file='Shared.xml' path='Member[@name="M:CreateRef(*)"]/node()'/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [return: NotNullIfNotNull(nameof(objectRef))]
    internal static ICompositionTableTransferEffect? CreateRef(this ICompositionTableTransferEffect? objectRef)
    {
        // Table-transfer-effect overload, forwarding its interface type and casting back.
        return (ICompositionTableTransferEffect?)objectRef.CreateRef(typeof(ICompositionTableTransferEffect));
    }

    /// <include file='Shared.xml' path='Member[@name="M:CreateRef(*)"]/node()'/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [return: NotNullIfNotNull(nameof(objectRef))]
    internal static ICompositionTarget? CreateRef(this ICompositionTarget? objectRef)
    {
        // Target overload; as with the others, the result carries the requested interface as its
        // static type.
        return (ICompositionTarget?)objectRef.CreateRef(typeof(ICompositionTarget));
    }

    /// <include file='Shared.xml' path='Member[@name="M:CreateRef(*)"]/node()'/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [return: NotNullIfNotNull(nameof(objectRef))]
    internal static ICompositionTransform? CreateRef(this ICompositionTransform? objectRef)
    {
        // 2D transform overload; the 3D transform interface has its own overload and token.
        return (ICompositionTransform?)objectRef.CreateRef(typeof(ICompositionTransform));
    }

    /// <include file='Shared.xml' path='Member[@name="M:CreateRef(*)"]/node()'/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [return: NotNullIfNotNull(nameof(objectRef))]
    internal static ICompositionTransform3D? CreateRef(this ICompositionTransform3D? objectRef)
    {
        // 3D transform overload, requesting ICompositionTransform3D and casting to it.
        return (ICompositionTransform3D?)objectRef.CreateRef(typeof(ICompositionTransform3D));
    }

    /// <include file='Shared.xml' path='Member[@name="M:CreateRef(*)"]/node()'/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [return: NotNullIfNotNull(nameof(objectRef))]
    internal static ICompositionTranslateTransform? CreateRef(this ICompositionTranslateTransform? objectRef)
    {
        // Translate-transform overload; the cast narrows the general return type to this
        // interface.
        return (ICompositionTranslateTransform?)objectRef.CreateRef(typeof(ICompositionTranslateTransform));
    }

    /// <include file='Shared.xml' path='Member[@name="M:CreateRef(*)"]/node()'/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [return: NotNullIfNotNull(nameof(objectRef))]
    internal static ICompositionTranslateTransform3D? CreateRef(this ICompositionTranslateTransform3D? objectRef)
    {
        // 3D translate-transform overload with a matching type token and cast.
        return (ICompositionTranslateTransform3D?)objectRef.CreateRef(typeof(ICompositionTranslateTransform3D));
    }

    /// <include file='Shared.xml' path='Member[@name="M:CreateRef(*)"]/node()'/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [return: NotNullIfNotNull(nameof(objectRef))]
    internal static ICompositionTurbulenceEffect? CreateRef(this ICompositionTurbulenceEffect? objectRef)
    {
        // Turbulence-effect overload, forwarding and casting with no further work.
        return (ICompositionTurbulenceEffect?)objectRef.CreateRef(typeof(ICompositionTurbulenceEffect));
    }

    /// <include file='Shared.xml' path='Member[@name="M:CreateRef(*)"]/node()'/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [return: NotNullIfNotNull(nameof(objectRef))]
    internal static ICompositionVirtualSurface? CreateRef(this ICompositionVirtualSurface? objectRef)
    {
        // Virtual-surface overload; a variable declared as ICompositionSurface gets the surface
        // overload and type instead.
        return (ICompositionVirtualSurface?)objectRef.CreateRef(typeof(ICompositionVirtualSurface));
    }

    /// <include file='Shared.xml' path='Member[@name="M:CreateRef(*)"]/node()'/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [return: NotNullIfNotNull(nameof(objectRef))]
    internal static ICompositionVisual? CreateRef(this ICompositionVisual? objectRef)
    {
        // Visual overload; the numbered visual interfaces below each request their own type.
        return (ICompositionVisual?)objectRef.CreateRef(typeof(ICompositionVisual));
    }

    /// <include file='Shared.xml' path='Member[@name="M:CreateRef(*)"]/node()'/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [return: NotNullIfNotNull(nameof(objectRef))]
    internal static ICompositionVisual2? CreateRef(this ICompositionVisual2? objectRef)
    {
        // Requests ICompositionVisual2, so the result is typed to it rather than to
        // ICompositionVisual.
        return (ICompositionVisual2?)objectRef.CreateRef(typeof(ICompositionVisual2));
    }

    /// <include file='Shared.xml' path='Member[@name="M:CreateRef(*)"]/node()'/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [return: NotNullIfNotNull(nameof(objectRef))]
    internal static ICompositionVisual3? CreateRef(this ICompositionVisual3? objectRef)
    {
        // ICompositionVisual3 overload, with the same forwarding and its own type token.
        return (ICompositionVisual3?)objectRef.CreateRef(typeof(ICompositionVisual3));
    }

    /// <include file='Shared.xml' path='Member[@name="M:CreateRef(*)"]/node()'/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [return: NotNullIfNotNull(nameof(objectRef))]
    internal static ICompositionVisualDebug? CreateRef(this ICompositionVisualDebug? objectRef)
    {
        // Visual-debug overload; a new interface in this set needs one more method of exactly this
        // shape.
        return (ICompositionVisualDebug?)objectRef.CreateRef(typeof(ICompositionVisualDebug));
    }
}
