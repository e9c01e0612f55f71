/*
 * Lets code hold an ICompositionVisualDebug through a proxy that checks its own disposal before
 * every call. ICompositionVisualDebugProxyFactory builds the proxy from a general IObjectRef by
 * casting it, and ICompositionVisualDebugProxy keeps the wrapped object in its ObjectRefProxy base
 * as InnerRef. Each public member first calls VerifyNotDisposed(this) and then forwards its
 * arguments unchanged to InnerRef. The proxy keeps no state of its own.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;

namespace PaintDotNet.DirectComposition.Proxies
{
    /// <summary>
    /// A factory without state whose only job is to turn an IObjectRef into an
    /// ICompositionVisualDebugProxy that carries the given options.
    /// </summary>
    internal sealed class ICompositionVisualDebugProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            // The cast throws InvalidCastException for an object that does not implement
            // ICompositionVisualDebug, so callers must only hand the factory such objects; a null
            // reference passes the cast and goes on to the constructor.
            return new ICompositionVisualDebugProxy((ICompositionVisualDebug)objectRef, proxyOptions);
        }
    }

    /// <summary>
    /// Implements ICompositionVisualDebug only, so unlike the visual3 proxy it has no depth, Z
    /// offset, opacity or 4x4 transform members.
    /// </summary>
    internal sealed class ICompositionVisualDebugProxy
        : ObjectRefProxy<ICompositionVisualDebug>,
          ICompositionVisualDebug
    {
        /// <summary>
        /// The base constructor stores objectRef first, and the check then tests objectRef itself
        /// rather than this.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ICompositionVisualDebugProxy(ICompositionVisualDebug objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            IsDisposedExtensions.VerifyNotDisposed(objectRef);
        }

        /// <summary>
        /// Each member below verifies the proxy's own disposed state before touching InnerRef, then
        /// passes the arguments on unchanged with no extra checks.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DisableHeatMap()
        {
            IsDisposedExtensions.VerifyNotDisposed(this);
            InnerRef.DisableHeatMap();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DisableRedrawRegions()
        {
            IsDisposedExtensions.VerifyNotDisposed(this);
            InnerRef.DisableRedrawRegions();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void EnableHeatMap(ColorRgba128Float color)
        {
            IsDisposedExtensions.VerifyNotDisposed(this);
            InnerRef.EnableHeatMap(color);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void EnableRedrawRegions()
        {
            IsDisposedExtensions.VerifyNotDisposed(this);
            InnerRef.EnableRedrawRegions();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetBackFaceVisibility(CompositionBackFaceVisibility visibility)
        {
            IsDisposedExtensions.VerifyNotDisposed(this);
            InnerRef.SetBackFaceVisibility(visibility);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetOpacityMode(CompositionOpacityMode mode)
        {
            IsDisposedExtensions.VerifyNotDisposed(this);
            InnerRef.SetOpacityMode(mode);
        }

        /// <summary>
        /// referenceVisual and insertAbove reach InnerRef as given, and InnerRef decides how a null
        /// reference visual is handled.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void AddVisual(ICompositionVisual visual, bool insertAbove, ICompositionVisual referenceVisual)
        {
            IsDisposedExtensions.VerifyNotDisposed(this);
            InnerRef.AddVisual(visual, insertAbove, referenceVisual);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void RemoveAllVisuals()
        {
            IsDisposedExtensions.VerifyNotDisposed(this);
            InnerRef.RemoveAllVisuals();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void RemoveVisual(ICompositionVisual visual)
        {
            IsDisposedExtensions.VerifyNotDisposed(this);
            InnerRef.RemoveVisual(visual);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetBitmapInterpolationMode(CompositionBitmapInterpolationMode interpolationMode)
        {
            IsDisposedExtensions.VerifyNotDisposed(this);
            InnerRef.SetBitmapInterpolationMode(interpolationMode);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetBorderMode(CompositionBorderMode borderMode)
        {
            IsDisposedExtensions.VerifyNotDisposed(this);
            InnerRef.SetBorderMode(borderMode);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetClip(ICompositionClip clip)
        {
            IsDisposedExtensions.VerifyNotDisposed(this);
            InnerRef.SetClip(clip);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetClip(RectFloat rect)
        {
            IsDisposedExtensions.VerifyNotDisposed(this);
            InnerRef.SetClip(rect);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetCompositeMode(CompositionCompositeMode compositeMode)
        {
            IsDisposedExtensions.VerifyNotDisposed(this);
            InnerRef.SetCompositeMode(compositeMode);
        }

        /// <summary>
        /// Accepts any IObjectRef as content; InnerRef decides which kinds are allowed.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetContent(IObjectRef content)
        {
            IsDisposedExtensions.VerifyNotDisposed(this);
            InnerRef.SetContent(content);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetEffect(ICompositionEffect effect)
        {
            IsDisposedExtensions.VerifyNotDisposed(this);
            InnerRef.SetEffect(effect);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetOffsetX(ICompositionAnimation animation)
        {
            IsDisposedExtensions.VerifyNotDisposed(this);
            InnerRef.SetOffsetX(animation);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetOffsetX(float offsetX)
        {
            IsDisposedExtensions.VerifyNotDisposed(this);
            InnerRef.SetOffsetX(offsetX);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetOffsetY(ICompositionAnimation animation)
        {
            IsDisposedExtensions.VerifyNotDisposed(this);
            InnerRef.SetOffsetY(animation);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetOffsetY(float offsetY)
        {
            IsDisposedExtensions.VerifyNotDisposed(this);
            InnerRef.SetOffsetY(offsetY);
        }

        /// <summary>
        /// Like the visual3 proxy, this passes the transform on as ICompositionTransform without
        /// casting it to a 3D transform.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetTransform(ICompositionTransform transform)
        {
            IsDisposedExtensions.VerifyNotDisposed(this);
            InnerRef.SetTransform(transform);
        }

        /// <summary>
        /// The matrix comes in by readonly reference and is forwarded with in, so it is not copied
        /// at either step.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetTransform(in Matrix3x2Float matrix)
        {
            IsDisposedExtensions.VerifyNotDisposed(this);
            InnerRef.SetTransform(in matrix);
        }

        /// <summary>
        /// The parent visual is forwarded without being unwrapped or checked for disposal.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetTransformParent(ICompositionVisual visual)
        {
            IsDisposedExtensions.VerifyNotDisposed(this);
            InnerRef.SetTransformParent(visual);
        }

        /// <summary>
        /// Explicit ICompositionVisual implementation that routes interface callers to the public
        /// overload, so they also go through the disposal check.
        /// </summary>
        void ICompositionVisual.SetTransform(in Matrix3x2Float matrix) => SetTransform(in matrix);

    }

}
