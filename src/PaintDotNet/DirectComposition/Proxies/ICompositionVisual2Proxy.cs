#nullable enable

using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;
using System.Runtime.CompilerServices;

namespace PaintDotNet.DirectComposition.Proxies
{
    /// <summary>
    /// Represents a <see cref="ICompositionVisual2"/> that is also a proxy for
    ///  another underlying value.
    /// </summary>
    internal sealed class ICompositionVisual2Proxy
        : ObjectRefProxy<ICompositionVisual2>,
          ICompositionVisual2
    {
        /// <summary>
        /// Covers the ICompositionVisual2 members and the inherited ICompositionVisual members,
        /// each checking the proxy before forwarding.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ICompositionVisual2Proxy(
            ICompositionVisual2 objectRef,
            ObjectRefProxyOptions proxyOptions) : base(objectRef, proxyOptions)
        {
            // Refuses to wrap a visual that has already been released.
            objectRef.VerifyNotDisposed();

        }

        /// <summary>
        /// Provides a proxy for the ICompositionVisual2:SetBackFaceVisibility method.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetBackFaceVisibility(CompositionBackFaceVisibility visibility)
        {
            // Checks that the proxy has not been released before back-face visibility is set.
            this.VerifyNotDisposed();

            // The enum value is passed on without a range check.
            this.InnerRef.SetBackFaceVisibility(visibility);
        }

        /// <summary>
        /// Provides a proxy for the ICompositionVisual2:SetOpacityMode method.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetOpacityMode(CompositionOpacityMode mode)
        {
            // Checks that the proxy has not been released before the opacity mode is set.
            this.VerifyNotDisposed();

            // The enum value is passed on without a range check.
            this.InnerRef.SetOpacityMode(mode);
        }

        /// <summary>
        /// Provides a proxy for the ICompositionVisual:AddVisual method.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void AddVisual(ICompositionVisual visual, bool insertAbove, ICompositionVisual referenceVisual)
        {
            // The inherited members cast the wrapped reference to ICompositionVisual, the
            // interface that declares them.
            this.VerifyNotDisposed();

            InnerRef.AddVisual(visual, insertAbove, referenceVisual);
        }

        /// <summary>
        /// Provides a proxy for the ICompositionVisual:RemoveAllVisuals method.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void RemoveAllVisuals()
        {
            // Checks that the proxy has not been released before all child visuals are removed.
            this.VerifyNotDisposed();

            InnerRef.RemoveAllVisuals();
        }

        /// <summary>
        /// Provides a proxy for the ICompositionVisual:RemoveVisual method.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void RemoveVisual(ICompositionVisual visual)
        {
            // Checks that the proxy has not been released before the child visual is removed.
            this.VerifyNotDisposed();

            InnerRef.RemoveVisual(visual);
        }

        /// <summary>
        /// Provides a proxy for the ICompositionVisual:SetBitmapInterpolationMode method.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetBitmapInterpolationMode(CompositionBitmapInterpolationMode interpolationMode)
        {
            // Checks that the proxy has not been released before the interpolation mode is set.
            this.VerifyNotDisposed();

            InnerRef.SetBitmapInterpolationMode(interpolationMode);
        }

        /// <summary>
        /// Provides a proxy for the ICompositionVisual:SetBorderMode method.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetBorderMode(CompositionBorderMode borderMode)
        {
            // Checks that the proxy has not been released before the border mode is set.
            this.VerifyNotDisposed();

            InnerRef.SetBorderMode(borderMode);
        }

        /// <summary>
        /// Provides a proxy for the ICompositionVisual:SetClip method.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetClip(ICompositionClip clip)
        {
            // The clip-object overload; the rectangle overload follows.
            this.VerifyNotDisposed();

            InnerRef.SetClip(clip);
        }

        /// <summary>
        /// Provides a proxy for the ICompositionVisual:SetClip method.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetClip(RectFloat rect)
        {
            // The rectangle overload; it is checked the same way as the clip-object overload.
            this.VerifyNotDisposed();

            InnerRef.SetClip(rect);
        }

        /// <summary>
        /// Provides a proxy for the ICompositionVisual:SetCompositeMode method.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetCompositeMode(CompositionCompositeMode compositeMode)
        {
            // Checks that the proxy has not been released before the composite mode is set.
            this.VerifyNotDisposed();

            InnerRef.SetCompositeMode(compositeMode);
        }

        /// <summary>
        /// Provides a proxy for the ICompositionVisual:SetContent method.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetContent(IObjectRef content)
        {
            // Content is typed as IObjectRef, so the wrapped visual decides what it accepts.
            this.VerifyNotDisposed();

            InnerRef.SetContent(content);
        }

        /// <summary>
        /// Provides a proxy for the ICompositionVisual:SetEffect method.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetEffect(ICompositionEffect effect)
        {
            // Checks that the proxy has not been released before the effect is set.
            this.VerifyNotDisposed();

            InnerRef.SetEffect(effect);
        }

        /// <summary>
        /// Provides a proxy for the ICompositionVisual:SetOffsetX method.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetOffsetX(ICompositionAnimation animation)
        {
            // The animated overload for the X offset.
            this.VerifyNotDisposed();

            InnerRef.SetOffsetX(animation);
        }

        /// <summary>
        /// Provides a proxy for the ICompositionVisual:SetOffsetX method.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetOffsetX(float offsetX)
        {
            // The fixed overload for the X offset; the float is passed on unchecked.
            this.VerifyNotDisposed();

            InnerRef.SetOffsetX(offsetX);
        }

        /// <summary>
        /// Provides a proxy for the ICompositionVisual:SetOffsetY method.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetOffsetY(ICompositionAnimation animation)
        {
            // The animated overload for the Y offset.
            this.VerifyNotDisposed();

            InnerRef.SetOffsetY(animation);
        }

        /// <summary>
        /// Provides a proxy for the ICompositionVisual:SetOffsetY method.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetOffsetY(float offsetY)
        {
            // The fixed overload for the Y offset; the float is passed on unchecked.
            this.VerifyNotDisposed();

            InnerRef.SetOffsetY(offsetY);
        }

        /// <summary>
        /// Provides a proxy for the ICompositionVisual:SetTransform method.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetTransform(ICompositionTransform transform)
        {
            // The transform-object overload.
            this.VerifyNotDisposed();

            InnerRef.SetTransform(transform);
        }

        /// <summary>
        /// Provides a proxy for the ICompositionVisual:SetTransform method.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetTransform(in Matrix3x2Float matrix)
        {
            // The matrix is passed by reference both into and out of this method.
            this.VerifyNotDisposed();

            InnerRef.SetTransform(in matrix);
        }

        /// <summary>
        /// Provides a proxy for the ICompositionVisual:SetTransformParent method.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetTransformParent(ICompositionVisual visual)
        {
            // Checks that the proxy has not been released before the transform parent is set.
            this.VerifyNotDisposed();

            InnerRef.SetTransformParent(visual);
        }
        /// <summary>
        /// Calls through ICompositionVisual land on the public overload and its released-proxy
        /// check.
        /// </summary>
        void ICompositionVisual.SetTransform(in Matrix3x2Float matrix)
        {
            // This is an explicit interface implementation, so just
            // delegate to the non-explicit variant.
            this.SetTransform(
                matrix);
        }
    }
}
