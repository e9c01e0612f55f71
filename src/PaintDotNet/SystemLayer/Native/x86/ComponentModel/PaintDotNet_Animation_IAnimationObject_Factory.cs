/*
 * Turns a raw COM IUnknown pointer into a managed proxy or wrapper typed as one of eight animation
 * interfaces by handing each candidate type in turn to ComObjectRef's helpers. Both overrides walk
 * the same eight types in the same order, alphabetical by name, and stop at the first non-null
 * result. The class keeps no state, so its methods can be called in any order.
 */
namespace PaintDotNet.SystemLayer.Native.x86.ComponentModel
{
    public sealed class PaintDotNet_Animation_IAnimationObject_Factory
        : ComObjectRefFactory
    {
        /// <summary>
        /// Tries each animation interface against pUnknown, passing innerRef and proxyOptions
        /// through unchanged. Because of the ?? chain an earlier type wins: a pointer that yields a
        /// proxy for both IAnimationTransition and IAnimationVariable comes back as the
        /// IAnimationTransition proxy. If all eight calls return null, so does this method.
        /// </summary>
        public unsafe sealed override PaintDotNet.ComponentModel.IObjectRefProxy TryCreateProxy(PaintDotNet.ComponentModel.IObjectRef innerRef, global::TerraFX.Interop.Windows.IUnknown* pUnknown, System.Type interfaceType, PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
        {
            return ComObjectRef.TryCreateProxy2(innerRef, pUnknown, typeof(PaintDotNet.Animation.IAnimationInterpolator), proxyOptions)
                ?? ComObjectRef.TryCreateProxy2(innerRef, pUnknown, typeof(PaintDotNet.Animation.IAnimationManager), proxyOptions)
                ?? ComObjectRef.TryCreateProxy2(innerRef, pUnknown, typeof(PaintDotNet.Animation.IAnimationStoryboard), proxyOptions)
                ?? ComObjectRef.TryCreateProxy2(innerRef, pUnknown, typeof(PaintDotNet.Animation.IAnimationTimer), proxyOptions)
                ?? ComObjectRef.TryCreateProxy2(innerRef, pUnknown, typeof(PaintDotNet.Animation.IAnimationTransition), proxyOptions)
                ?? ComObjectRef.TryCreateProxy2(innerRef, pUnknown, typeof(PaintDotNet.Animation.IAnimationTransitionFactory), proxyOptions)
                ?? ComObjectRef.TryCreateProxy2(innerRef, pUnknown, typeof(PaintDotNet.Animation.IAnimationTransitionLibrary), proxyOptions)
                ?? ComObjectRef.TryCreateProxy2(innerRef, pUnknown, typeof(PaintDotNet.Animation.IAnimationVariable), proxyOptions);
        }

        /// <summary>
        /// Runs the same search as TryCreateProxy but asks for a wrapper from the pointer alone,
        /// with no inner reference or options. A type added to only one of the two chains could be
        /// reached only through that path.
        /// </summary>
        public unsafe sealed override PaintDotNet.ComponentModel.IObjectRef TryCreateWrapper(global::TerraFX.Interop.Windows.IUnknown* pUnknown, System.Type interfaceType)
        {
            return ComObjectRef.TryCreateWrapper2(pUnknown, typeof(PaintDotNet.Animation.IAnimationInterpolator))
                ?? ComObjectRef.TryCreateWrapper2(pUnknown, typeof(PaintDotNet.Animation.IAnimationManager))
                ?? ComObjectRef.TryCreateWrapper2(pUnknown, typeof(PaintDotNet.Animation.IAnimationStoryboard))
                ?? ComObjectRef.TryCreateWrapper2(pUnknown, typeof(PaintDotNet.Animation.IAnimationTimer))
                ?? ComObjectRef.TryCreateWrapper2(pUnknown, typeof(PaintDotNet.Animation.IAnimationTransition))
                ?? ComObjectRef.TryCreateWrapper2(pUnknown, typeof(PaintDotNet.Animation.IAnimationTransitionFactory))
                ?? ComObjectRef.TryCreateWrapper2(pUnknown, typeof(PaintDotNet.Animation.IAnimationTransitionLibrary))
                ?? ComObjectRef.TryCreateWrapper2(pUnknown, typeof(PaintDotNet.Animation.IAnimationVariable));
        }
    }
}
