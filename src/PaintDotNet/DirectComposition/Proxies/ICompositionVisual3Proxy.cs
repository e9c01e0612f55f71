/*
 * Forwards every ICompositionVisual3 call to a wrapped visual, with each call gated on the proxy's
 * own disposed state. The ObjectRefProxy base holds the wrapped object and exposes it as InnerRef.
 * The constructor checks the incoming object, and from then on each public method calls
 * VerifyNotDisposed(this) before passing its arguments unchanged to InnerRef. No state is kept
 * here, so nothing is cached or validated beyond that check. Two explicit interface members route
 * interface-typed matrix SetTransform calls into the public overloads.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;

namespace PaintDotNet.DirectComposition.Proxies
{
    /// <summary>
    /// Declares no fields of its own; the wrapped visual lives in the ObjectRefProxy base and is
    /// reached only through InnerRef, typed as ICompositionVisual3.
    /// </summary>
    internal sealed class ICompositionVisual3Proxy
        : ObjectRefProxy<ICompositionVisual3>,
          ICompositionVisual3
    {
        /// <summary>
        /// The base constructor runs first and stores objectRef; the check then tests objectRef
        /// itself rather than this.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ICompositionVisual3Proxy(ICompositionVisual3 objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            IsDisposedExtensions.VerifyNotDisposed(objectRef);
        }

        /// <summary>
        /// Every member below takes the same two steps: VerifyNotDisposed(this) tests the proxy
        /// rather than InnerRef, and only after it returns are the arguments passed on to InnerRef
        /// unchanged, with no range or null checks of their own.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetDepthMode(CompositionDepthMode mode)
        {
            IsDisposedExtensions.VerifyNotDisposed(this);
            InnerRef.SetDepthMode(mode);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetOffsetZ(ICompositionAnimation animation)
        {
            IsDisposedExtensions.VerifyNotDisposed(this);
            InnerRef.SetOffsetZ(animation);
        }

        /// <summary>
        /// The value named offsetY is forwarded as is to InnerRef.SetOffsetZ; the overload above
        /// takes an ICompositionAnimation instead of a fixed value.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetOffsetZ(float offsetY)
        {
            IsDisposedExtensions.VerifyNotDisposed(this);
            InnerRef.SetOffsetZ(offsetY);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetOpacity(ICompositionAnimation animation)
        {
            IsDisposedExtensions.VerifyNotDisposed(this);
            InnerRef.SetOpacity(animation);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetOpacity(float opacity)
        {
            IsDisposedExtensions.VerifyNotDisposed(this);
            InnerRef.SetOpacity(opacity);
        }

        /// <summary>
        /// Takes the 3D transform object; the ICompositionTransform overload further down goes to
        /// ICompositionVisual's member instead.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetTransform(ICompositionTransform3D transform)
        {
            IsDisposedExtensions.VerifyNotDisposed(this);
            InnerRef.SetTransform(transform);
        }

        /// <summary>
        /// The matrix arrives by readonly reference through in, so this call does not copy the
        /// struct; it is then handed to InnerRef without the in modifier.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetTransform(in Matrix4x4Float matrix)
        {
            IsDisposedExtensions.VerifyNotDisposed(this);
            InnerRef.SetTransform(matrix);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetVisible(bool visible)
        {
            IsDisposedExtensions.VerifyNotDisposed(this);
            InnerRef.SetVisible(visible);
        }

        /// <summary>
        /// The four debug overlay calls follow: EnableHeatMap takes a ColorRgba128Float and the
        /// other three take nothing, and each only forwards after the disposal check.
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
        /// insertAbove and referenceVisual are forwarded as given, so InnerRef, not this proxy,
        /// decides how a null referenceVisual is handled.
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
        /// Content is typed as the general IObjectRef, so any reference is accepted here, and only
        /// InnerRef decides what it will take.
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
        /// The 2D transform is passed to the ICompositionVisual SetTransform overload by
        /// casting InnerRef.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetTransform(ICompositionTransform transform)
        {
            // The cast only changes which interface's members overload resolution considers; the
            // InnerRef object and the transform argument stay the same.
            IsDisposedExtensions.VerifyNotDisposed(this);
            ((ICompositionVisual)InnerRef).SetTransform(transform);
        }

        /// <summary>
        /// This is the 2D matrix counterpart of the Matrix4x4Float overload, and it keeps in on the
        /// forwarded call as well.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetTransform(in Matrix3x2Float matrix)
        {
            IsDisposedExtensions.VerifyNotDisposed(this);
            InnerRef.SetTransform(in matrix);
        }

        /// <summary>
        /// The parent visual is forwarded as is; this proxy neither unwraps it nor checks it for
        /// disposal.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetTransformParent(ICompositionVisual visual)
        {
            IsDisposedExtensions.VerifyNotDisposed(this);
            InnerRef.SetTransformParent(visual);
        }

        /// <summary>
        /// Explicit implementation so that code holding an ICompositionVisual3 reaches the public
        /// overload, which runs the disposal check; in keeps the matrix passed by reference at both
        /// steps.
        /// </summary>
        void ICompositionVisual3.SetTransform(in Matrix4x4Float matrix) => SetTransform(in matrix);
        /// <summary>
        /// Does the same routing for callers typed as ICompositionVisual that pass a 3x2 matrix.
        /// </summary>
        void ICompositionVisual.SetTransform(in Matrix3x2Float matrix) => SetTransform(in matrix);
    }
}
