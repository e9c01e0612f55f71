#nullable enable

using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;
using System.Runtime.CompilerServices;

namespace PaintDotNet.DirectComposition.Proxies
{
    /// <summary>
    /// Represents a <see cref="ICompositionVisual"/> that is also a proxy for
    ///  another underlying value.
    /// </summary>
    internal sealed class ICompositionVisualProxy
        : ObjectRefProxy<ICompositionVisual>,
          ICompositionVisual
    {
        /// <summary>
        /// The constructor checks the wrapped visual; each forwarding method checks the proxy
        /// itself.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ICompositionVisualProxy(
            ICompositionVisual objectRef,
            ObjectRefProxyOptions proxyOptions) : base(objectRef, proxyOptions)
        {
            // Refuses to wrap a visual that has already been released.
            objectRef.VerifyNotDisposed();

        }

        /// <summary>
        /// Provides a proxy for the ICompositionVisual:AddVisual method.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void AddVisual(ICompositionVisual visual, bool insertAbove, ICompositionVisual referenceVisual)
        {
            // The child and reference visuals are passed as they are; they are not unwrapped or
            // checked here.
            this.VerifyNotDisposed();

            // insertAbove and referenceVisual together choose where the child goes, and both are
            // passed on untouched.
            this.InnerRef.AddVisual(visual, insertAbove, referenceVisual);
        }

        /// <summary>
        /// Provides a proxy for the ICompositionVisual:RemoveAllVisuals method.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void RemoveAllVisuals()
        {
            // Checks that the proxy has not been released before all child visuals are removed
            // from the wrapped visual.
            this.VerifyNotDisposed();

            // Forwards with no local tracking of children, so the proxy keeps no state to fall out
            // of sync.
            this.InnerRef.RemoveAllVisuals();
        }

        /// <summary>
        /// Provides a proxy for the ICompositionVisual:RemoveVisual method.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void RemoveVisual(ICompositionVisual visual)
        {
            // Checks that the proxy has not been released before the argument reaches the wrapped
            // visual.
            this.VerifyNotDisposed();

            // The visual argument is passed on as it is, so the wrapped visual decides what
            // happens when it is not a child.
            this.InnerRef.RemoveVisual(visual);
        }

        /// <summary>
        /// Provides a proxy for the ICompositionVisual:SetBitmapInterpolationMode method.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetBitmapInterpolationMode(CompositionBitmapInterpolationMode interpolationMode)
        {
            // Checks that the proxy has not been released before the interpolation mode is set.
            this.VerifyNotDisposed();

            // The enum value is passed on without a range check.
            this.InnerRef.SetBitmapInterpolationMode(interpolationMode);
        }

        /// <summary>
        /// Provides a proxy for the ICompositionVisual:SetBorderMode method.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetBorderMode(CompositionBorderMode borderMode)
        {
            // Checks that the proxy has not been released before the border mode is set.
            this.VerifyNotDisposed();

            // The enum value is passed on without a range check.
            this.InnerRef.SetBorderMode(borderMode);
        }

        /// <summary>
        /// Provides a proxy for the ICompositionVisual:SetClip method.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetClip(ICompositionClip clip)
        {
            // The clip-object overload; the rectangle overload below forwards the same way.
            this.VerifyNotDisposed();

            // The clip object is passed on as it is.
            this.InnerRef.SetClip(clip);
        }

        /// <summary>
        /// Provides a proxy for the ICompositionVisual:SetClip method.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetClip(RectFloat rect)
        {
            // The rectangle overload; it is checked the same way as the clip-object overload.
            this.VerifyNotDisposed();

            // The rectangle is passed by value with no normalisation.
            this.InnerRef.SetClip(rect);
        }

        /// <summary>
        /// Provides a proxy for the ICompositionVisual:SetCompositeMode method.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetCompositeMode(CompositionCompositeMode compositeMode)
        {
            // Checks that the proxy has not been released before the composite mode is set.
            this.VerifyNotDisposed();

            // The enum value is passed on without a range check.
            this.InnerRef.SetCompositeMode(compositeMode);
        }

        /// <summary>
        /// Provides a proxy for the ICompositionVisual:SetContent method.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetContent(IObjectRef content)
        {
            // Checks that the proxy has not been released before the content reaches the wrapped
            // visual.
            this.VerifyNotDisposed();

            // Content is typed as IObjectRef, so any object reference compiles here and the
            // wrapped visual decides what it accepts.
            this.InnerRef.SetContent(content);
        }

        /// <summary>
        /// Provides a proxy for the ICompositionVisual:SetEffect method.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetEffect(ICompositionEffect effect)
        {
            // Checks that the proxy has not been released before the effect is set.
            this.VerifyNotDisposed();

            // The effect object is passed on as it is.
            this.InnerRef.SetEffect(effect);
        }

        /// <summary>
        /// Provides a proxy for the ICompositionVisual:SetOffsetX method.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetOffsetX(ICompositionAnimation animation)
        {
            // The animated overload; the float overload below sets a fixed value instead.
            this.VerifyNotDisposed();

            // The animation object is passed on as it is.
            this.InnerRef.SetOffsetX(animation);
        }

        /// <summary>
        /// Provides a proxy for the ICompositionVisual:SetOffsetX method.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetOffsetX(float offsetX)
        {
            // Checks that the proxy has not been released before the fixed X offset is set.
            this.VerifyNotDisposed();

            // The float is passed on as it is, with no check for NaN or infinity.
            this.InnerRef.SetOffsetX(offsetX);
        }

        /// <summary>
        /// Provides a proxy for the ICompositionVisual:SetOffsetY method.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetOffsetY(ICompositionAnimation animation)
        {
            // The animated overload; the float overload below sets a fixed value instead.
            this.VerifyNotDisposed();

            // The animation object is passed on as it is.
            this.InnerRef.SetOffsetY(animation);
        }

        /// <summary>
        /// Provides a proxy for the ICompositionVisual:SetOffsetY method.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetOffsetY(float offsetY)
        {
            // Checks that the proxy has not been released before the fixed Y offset is set.
            this.VerifyNotDisposed();

            // The float is passed on as it is, with no check for NaN or infinity.
            this.InnerRef.SetOffsetY(offsetY);
        }

        /// <summary>
        /// Provides a proxy for the ICompositionVisual:SetTransform method.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetTransform(ICompositionTransform transform)
        {
            // The transform-object overload; the matrix overload below forwards by reference.
            this.VerifyNotDisposed();

            // The transform object is passed on as it is.
            this.InnerRef.SetTransform(transform);
        }

        /// <summary>
        /// Provides a proxy for the ICompositionVisual:SetTransform method.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetTransform(in Matrix3x2Float matrix)
        {
            // The matrix arrives as an in parameter so the struct is not copied on the way
            // through.
            this.VerifyNotDisposed();

            // Keeps in so the matrix is forwarded by reference to the wrapped visual.
            this.InnerRef.SetTransform(in matrix);
        }

        /// <summary>
        /// Provides a proxy for the ICompositionVisual:SetTransformParent method.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetTransformParent(ICompositionVisual visual)
        {
            // Checks that the proxy has not been released before the transform parent is set.
            this.VerifyNotDisposed();

            // The visual argument is passed on as it is.
            this.InnerRef.SetTransformParent(visual);
        }
        /// <summary>
        /// Sends interface calls to the public overload so they also get the released-proxy check.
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
