/*
 * Turns raw DirectComposition COM pointers into managed wrappers (IObjectRef), or into proxies
 * around an existing wrapper (IObjectRefProxy). There is one ComObjectRefFactory subclass per
 * requested interface. Factories for a broad interface try several concrete wrapper types in a
 * fixed order and return the first non-null result. Factories for a single interface hand the
 * pointer straight to one type. Within each factory, TryCreateWrapper and TryCreateProxy go
 * through the same candidates in the same order. When no candidate produces a result, null is
 * returned. None of the classes hold fields, so every call depends only on its arguments.
 */
using System;
using System.Runtime.InteropServices.Marshalling;
using PaintDotNet.ComponentModel;
using PaintDotNet.DirectComposition;
using PaintDotNet.Interop;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace Internal
{
    /// <summary>
    /// Serves requests for the general composition-effect interface by trying sixteen concrete
    /// wrapper types, from specific effects down to the generic DCompositionEffect.
    /// </summary>
    internal sealed unsafe class PaintDotNet_DirectComposition_ICompositionEffect_Factory
        : ComObjectRefFactory
    {
        /// <summary>
        /// Each candidate gets the same pointer reinterpreted as IUnknown*, and a null result moves
        /// on to the next one. Example: if only DCompositionBlendEffect.TryCreate returns a
        /// wrapper, EffectGroup, AffineTransform2D and ArithmeticComposite are called and return
        /// null. Blend's wrapper is then returned, and the remaining twelve candidates are never
        /// called.
        /// </summary>
        public sealed override IObjectRef? TryCreateWrapper(void* pUnknown, Type interfaceType)
        {
            IObjectRef? objectRef;

            // The effect group is tried before every individual effect. Because the first non-null
            // result wins, any candidate moved earlier in this list would capture the objects it
            // accepts before later candidates are asked.
            objectRef = DCompositionEffectGroup.TryCreate((IUnknown*)pUnknown);
            if (objectRef is not null) { return objectRef; }

            objectRef = DCompositionAffineTransform2DEffect.TryCreate((IUnknown*)pUnknown);
            if (objectRef is not null) { return objectRef; }

            objectRef = DCompositionArithmeticCompositeEffect.TryCreate((IUnknown*)pUnknown);
            if (objectRef is not null) { return objectRef; }

            objectRef = DCompositionBlendEffect.TryCreate((IUnknown*)pUnknown);
            if (objectRef is not null) { return objectRef; }

            objectRef = DCompositionBrightnessEffect.TryCreate((IUnknown*)pUnknown);
            if (objectRef is not null) { return objectRef; }

            objectRef = DCompositionColorMatrixEffect.TryCreate((IUnknown*)pUnknown);
            if (objectRef is not null) { return objectRef; }

            objectRef = DCompositionCompositeEffect.TryCreate((IUnknown*)pUnknown);
            if (objectRef is not null) { return objectRef; }

            objectRef = DCompositionGaussianBlurEffect.TryCreate((IUnknown*)pUnknown);
            if (objectRef is not null) { return objectRef; }

            objectRef = DCompositionHueRotationEffect.TryCreate((IUnknown*)pUnknown);
            if (objectRef is not null) { return objectRef; }

            objectRef = DCompositionLinearTransferEffect.TryCreate((IUnknown*)pUnknown);
            if (objectRef is not null) { return objectRef; }

            objectRef = DCompositionSaturationEffect.TryCreate((IUnknown*)pUnknown);
            if (objectRef is not null) { return objectRef; }

            objectRef = DCompositionShadowEffect.TryCreate((IUnknown*)pUnknown);
            if (objectRef is not null) { return objectRef; }

            objectRef = DCompositionTableTransferEffect.TryCreate((IUnknown*)pUnknown);
            if (objectRef is not null) { return objectRef; }

            objectRef = DCompositionTurbulenceEffect.TryCreate((IUnknown*)pUnknown);
            if (objectRef is not null) { return objectRef; }

            // DCompositionFilterEffect comes after all the specific filter types. Placing it
            // earlier would stop those more specific types from being reached for objects it also
            // accepts.
            objectRef = DCompositionFilterEffect.TryCreate((IUnknown*)pUnknown);
            if (objectRef is not null) { return objectRef; }

            // The generic effect wrapper is the final candidate. It is reached only after all
            // fifteen more specific types returned null.
            objectRef = DCompositionEffect.TryCreate((IUnknown*)pUnknown);
            if (objectRef is not null) { return objectRef; }

            // Reached only when all sixteen candidates returned null, so the caller gets no
            // wrapper for this pointer.
            objectRef = null;
            return objectRef;
        }

        /// <summary>
        /// Builds a proxy around innerRef instead of a new wrapper, using the same sixteen
        /// candidates as TryCreateWrapper.
        /// </summary>
        public sealed override IObjectRefProxy? TryCreateProxy(
            IObjectRef innerRef,
            void* pUnknown,
            Type interfaceType,
            ObjectRefProxyOptions proxyOptions)
        {
            // The null-coalescing chain stops at the first non-null proxy, and later
            // TryCreateProxy calls are not evaluated. Keep this order identical to
            // TryCreateWrapper so that proxies and wrappers for one object are resolved from the
            // same candidate sequence.
            return DCompositionEffectGroup.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions)
                ?? DCompositionAffineTransform2DEffect.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions)
                ?? DCompositionArithmeticCompositeEffect.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions)
                ?? DCompositionBlendEffect.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions)
                ?? DCompositionBrightnessEffect.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions)
                ?? DCompositionColorMatrixEffect.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions)
                ?? DCompositionCompositeEffect.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions)
                ?? DCompositionGaussianBlurEffect.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions)
                ?? DCompositionHueRotationEffect.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions)
                ?? DCompositionLinearTransferEffect.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions)
                ?? DCompositionSaturationEffect.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions)
                ?? DCompositionShadowEffect.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions)
                ?? DCompositionTableTransferEffect.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions)
                ?? DCompositionTurbulenceEffect.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions)
                ?? DCompositionFilterEffect.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions)
                ?? DCompositionEffect.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions);
        }
    }

    /// <summary>
    /// Serves requests for the filter-effect interface. It has the same candidates as the general
    /// effect factory except DCompositionEffectGroup and DCompositionEffect, giving fourteen types
    /// with DCompositionFilterEffect as the fallback.
    /// </summary>
    internal sealed unsafe class PaintDotNet_DirectComposition_ICompositionFilterEffect_Factory
        : ComObjectRefFactory
    {
        /// <summary>
        /// Goes through the fourteen candidates in order and returns the first wrapper produced. If
        /// none produces one, it returns null.
        /// </summary>
        public sealed override IObjectRef? TryCreateWrapper(void* pUnknown, Type interfaceType)
        {
            IObjectRef? objectRef = null;

            // The list starts at the affine transform effect because the effect group is not a
            // candidate for this interface.
            objectRef = DCompositionAffineTransform2DEffect.TryCreate((IUnknown*)pUnknown);
            if (objectRef is not null) { return objectRef; }

            objectRef = DCompositionArithmeticCompositeEffect.TryCreate((IUnknown*)pUnknown);
            if (objectRef is not null) { return objectRef; }

            objectRef = DCompositionBlendEffect.TryCreate((IUnknown*)pUnknown);
            if (objectRef is not null) { return objectRef; }

            objectRef = DCompositionBrightnessEffect.TryCreate((IUnknown*)pUnknown);
            if (objectRef is not null) { return objectRef; }

            objectRef = DCompositionColorMatrixEffect.TryCreate((IUnknown*)pUnknown);
            if (objectRef is not null) { return objectRef; }

            objectRef = DCompositionCompositeEffect.TryCreate((IUnknown*)pUnknown);
            if (objectRef is not null) { return objectRef; }

            objectRef = DCompositionGaussianBlurEffect.TryCreate((IUnknown*)pUnknown);
            if (objectRef is not null) { return objectRef; }

            objectRef = DCompositionHueRotationEffect.TryCreate((IUnknown*)pUnknown);
            if (objectRef is not null) { return objectRef; }

            objectRef = DCompositionLinearTransferEffect.TryCreate((IUnknown*)pUnknown);
            if (objectRef is not null) { return objectRef; }

            objectRef = DCompositionSaturationEffect.TryCreate((IUnknown*)pUnknown);
            if (objectRef is not null) { return objectRef; }

            objectRef = DCompositionShadowEffect.TryCreate((IUnknown*)pUnknown);
            if (objectRef is not null) { return objectRef; }

            objectRef = DCompositionTableTransferEffect.TryCreate((IUnknown*)pUnknown);
            if (objectRef is not null) { return objectRef; }

            objectRef = DCompositionTurbulenceEffect.TryCreate((IUnknown*)pUnknown);
            if (objectRef is not null) { return objectRef; }

            // The general filter wrapper is tried last, after the thirteen specific filter
            // effects, so that they take precedence for any object they accept.
            objectRef = DCompositionFilterEffect.TryCreate((IUnknown*)pUnknown);
            if (objectRef is not null) { return objectRef; }

            // Reached only when every candidate returned null.
            objectRef = null;
            return objectRef;
        }

        /// <summary>
        /// Mirrors TryCreateWrapper's fourteen candidates for proxies around innerRef. It returns
        /// null only if every TryCreateProxy call does.
        /// </summary>
        public sealed override IObjectRefProxy? TryCreateProxy(
            IObjectRef innerRef,
            void* pUnknown,
            Type interfaceType,
            ObjectRefProxyOptions proxyOptions)
        {
            // Keep this order in step with TryCreateWrapper above. The chain evaluates left to
            // right and stops at the first non-null proxy.
            return DCompositionAffineTransform2DEffect.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions)
                ?? DCompositionArithmeticCompositeEffect.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions)
                ?? DCompositionBlendEffect.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions)
                ?? DCompositionBrightnessEffect.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions)
                ?? DCompositionColorMatrixEffect.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions)
                ?? DCompositionCompositeEffect.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions)
                ?? DCompositionGaussianBlurEffect.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions)
                ?? DCompositionHueRotationEffect.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions)
                ?? DCompositionLinearTransferEffect.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions)
                ?? DCompositionSaturationEffect.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions)
                ?? DCompositionShadowEffect.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions)
                ?? DCompositionTableTransferEffect.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions)
                ?? DCompositionTurbulenceEffect.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions)
                ?? DCompositionFilterEffect.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions);
        }
    }

    /// <summary>
    /// Serves requests for the clip interface with two candidates: the rectangle clip first, then
    /// the general clip.
    /// </summary>
    internal sealed unsafe class PaintDotNet_DirectComposition_ICompositionClip_Factory
        : ComObjectRefFactory
    {
        /// <summary>
        /// Tries DCompositionRectangleClip and then DCompositionClip, returning the first non-null
        /// wrapper or null if both fail.
        /// </summary>
        public sealed override IObjectRef? TryCreateWrapper(void* pUnknown, Type interfaceType)
        {
            IObjectRef? objectRef;

            // The rectangle clip is asked first so that objects it accepts get the more specific
            // wrapper rather than the general DCompositionClip.
            objectRef = DCompositionRectangleClip.TryCreate((IUnknown*)pUnknown);
            if (objectRef is not null) { return objectRef; }

            objectRef = DCompositionClip.TryCreate((IUnknown*)pUnknown);
            if (objectRef is not null) { return objectRef; }

            // Reached when neither clip type produced a wrapper.
            objectRef = null;
            return objectRef;
        }

        /// <summary>
        /// Proxy counterpart of TryCreateWrapper, with the same two candidates in the same order.
        /// </summary>
        public sealed override IObjectRefProxy? TryCreateProxy(
            IObjectRef innerRef,
            void* pUnknown,
            Type interfaceType,
            ObjectRefProxyOptions proxyOptions)
        {
            // DCompositionClip.TryCreateProxy runs only when the rectangle-clip attempt yields
            // null.
            return DCompositionRectangleClip.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions)
                ?? DCompositionClip.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions);
        }
    }

    /// <summary>
    /// Serves requests for the base device interface through DCompositionDevice alone. Unlike the
    /// device2 factory, it does not try the newer device types.
    /// </summary>
    internal sealed unsafe class PaintDotNet_DirectComposition_ICompositionDevice_Factory
        : ComObjectRefFactory
    {
        /// <summary>
        /// Returns whatever DCompositionDevice.TryCreate yields for the pointer, including null,
        /// with no fallback candidate.
        /// </summary>
        public sealed override IObjectRef? TryCreateWrapper(void* pUnknown, Type interfaceType)
        {
            return DCompositionDevice.TryCreate((IUnknown*)pUnknown);
        }

        /// <summary>
        /// Builds a proxy around innerRef using DCompositionDevice only.
        /// </summary>
        public sealed override IObjectRefProxy? TryCreateProxy(
            IObjectRef innerRef,
            void* pUnknown,
            Type interfaceType,
            ObjectRefProxyOptions proxyOptions)
        {
            return DCompositionDevice.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions);
        }
    }

    /// <summary>
    /// Serves requests for the device2 interface. DCompositionDevice3 is tried before
    /// DCompositionDevice2, so a pointer that Device3 accepts receives the Device3 wrapper even
    /// though device2 was requested.
    /// </summary>
    internal sealed unsafe class PaintDotNet_DirectComposition_ICompositionDevice2_Factory
        : ComObjectRefFactory
    {
        /// <summary>
        /// Returns the first non-null result of the two TryCreate calls, or null if both fail.
        /// </summary>
        public sealed override IObjectRef? TryCreateWrapper(void* pUnknown, Type interfaceType)
        {
            // DCompositionDevice2.TryCreate is evaluated only when DCompositionDevice3.TryCreate
            // returns null.
            return DCompositionDevice3.TryCreate((IUnknown*)pUnknown)
                ?? DCompositionDevice2.TryCreate((IUnknown*)pUnknown);
        }

        /// <summary>
        /// Proxy version of the same two-step choice, keeping Device3 ahead of Device2 to match
        /// TryCreateWrapper.
        /// </summary>
        public sealed override IObjectRefProxy? TryCreateProxy(
            IObjectRef innerRef,
            void* pUnknown,
            Type interfaceType,
            ObjectRefProxyOptions proxyOptions)
        {
            // Keep this order in step with TryCreateWrapper so that a proxy and a wrapper for one
            // object are built from the same wrapper type.
            return DCompositionDevice3.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions)
                ?? DCompositionDevice2.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions);
        }
    }

    /// <summary>
    /// Serves requests for the device3 interface through DCompositionDevice3 alone, with no
    /// fallback to the older device types.
    /// </summary>
    internal sealed unsafe class PaintDotNet_DirectComposition_ICompositionDevice3_Factory
: ComObjectRefFactory
    {
        /// <summary>
        /// A null result from DCompositionDevice3.TryCreate is passed straight back to the caller.
        /// </summary>
        public sealed override IObjectRef? TryCreateWrapper(void* pUnknown, Type interfaceType)
        {
            return DCompositionDevice3.TryCreate((IUnknown*)pUnknown);
        }

        /// <summary>
        /// Builds a proxy around innerRef using DCompositionDevice3 only.
        /// </summary>
        public sealed override IObjectRefProxy? TryCreateProxy(
            IObjectRef innerRef,
            void* pUnknown,
            Type interfaceType,
            ObjectRefProxyOptions proxyOptions)
        {
            return DCompositionDevice3.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions);
        }
    }

    /// <summary>
    /// Serves direct requests for the affine transform effect interface with one candidate. The
    /// general effect and filter-effect factories list the same type as one of their choices.
    /// </summary>
    internal sealed unsafe class PaintDotNet_DirectComposition_ICompositionAffineTransform2DEffect_Factory
        : ComObjectRefFactory
    {
        public sealed override IObjectRef? TryCreateWrapper(void* pUnknown, Type interfaceType)
        {
            // The pointer is handed to DCompositionAffineTransform2DEffect alone, and its result,
            // null or not, is returned unchanged.
            return DCompositionAffineTransform2DEffect.TryCreate((IUnknown*)pUnknown);
        }

        public sealed override IObjectRefProxy? TryCreateProxy(
            IObjectRef innerRef,
            void* pUnknown,
            Type interfaceType,
            ObjectRefProxyOptions proxyOptions)
        {
            return DCompositionAffineTransform2DEffect.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions);
        }
    }

    /// <summary>
    /// Serves direct requests for the arithmetic composite effect interface with
    /// DCompositionArithmeticCompositeEffect as the only candidate.
    /// </summary>
    internal sealed unsafe class PaintDotNet_DirectComposition_ICompositionArithmeticCompositeEffect_Factory
        : ComObjectRefFactory
    {
        public sealed override IObjectRef? TryCreateWrapper(void* pUnknown, Type interfaceType)
        {
            // No fallback to DCompositionFilterEffect or DCompositionEffect is tried here, unlike
            // in the broad effect factories.
            return DCompositionArithmeticCompositeEffect.TryCreate((IUnknown*)pUnknown);
        }

        public sealed override IObjectRefProxy? TryCreateProxy(
            IObjectRef innerRef,
            void* pUnknown,
            Type interfaceType,
            ObjectRefProxyOptions proxyOptions)
        {
            return DCompositionArithmeticCompositeEffect.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions);
        }
    }

    /// <summary>
    /// Serves direct requests for the blend effect interface with one candidate,
    /// DCompositionBlendEffect.
    /// </summary>
    internal sealed unsafe class PaintDotNet_DirectComposition_ICompositionBlendEffect_Factory
        : ComObjectRefFactory
    {
        public sealed override IObjectRef? TryCreateWrapper(void* pUnknown, Type interfaceType)
        {
            return DCompositionBlendEffect.TryCreate((IUnknown*)pUnknown);
        }

        public sealed override IObjectRefProxy? TryCreateProxy(
            IObjectRef innerRef,
            void* pUnknown,
            Type interfaceType,
            ObjectRefProxyOptions proxyOptions)
        {
            return DCompositionBlendEffect.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions);
        }
    }

    /// <summary>
    /// Serves direct requests for the brightness effect interface with DCompositionBrightnessEffect
    /// as the only candidate.
    /// </summary>
    internal sealed unsafe class PaintDotNet_DirectComposition_ICompositionBrightnessEffect_Factory
        : ComObjectRefFactory
    {
        public sealed override IObjectRef? TryCreateWrapper(void* pUnknown, Type interfaceType)
        {
            return DCompositionBrightnessEffect.TryCreate((IUnknown*)pUnknown);
        }

        public sealed override IObjectRefProxy? TryCreateProxy(
            IObjectRef innerRef,
            void* pUnknown,
            Type interfaceType,
            ObjectRefProxyOptions proxyOptions)
        {
            return DCompositionBrightnessEffect.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions);
        }
    }

    /// <summary>
    /// Serves direct requests for the color matrix effect interface with
    /// DCompositionColorMatrixEffect as the only candidate.
    /// </summary>
    internal sealed unsafe class PaintDotNet_DirectComposition_ICompositionColorMatrixEffect_Factory
        : ComObjectRefFactory
    {
        public sealed override IObjectRef? TryCreateWrapper(void* pUnknown, Type interfaceType)
        {
            return DCompositionColorMatrixEffect.TryCreate((IUnknown*)pUnknown);
        }

        public sealed override IObjectRefProxy? TryCreateProxy(
            IObjectRef innerRef,
            void* pUnknown,
            Type interfaceType,
            ObjectRefProxyOptions proxyOptions)
        {
            return DCompositionColorMatrixEffect.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions);
        }
    }

    /// <summary>
    /// Serves direct requests for the composite effect interface with DCompositionCompositeEffect
    /// as the only candidate.
    /// </summary>
    internal sealed unsafe class PaintDotNet_DirectComposition_ICompositionCompositeEffect_Factory
        : ComObjectRefFactory
    {
        public sealed override IObjectRef? TryCreateWrapper(void* pUnknown, Type interfaceType)
        {
            return DCompositionCompositeEffect.TryCreate((IUnknown*)pUnknown);
        }

        public sealed override IObjectRefProxy? TryCreateProxy(
            IObjectRef innerRef,
            void* pUnknown,
            Type interfaceType,
            ObjectRefProxyOptions proxyOptions)
        {
            return DCompositionCompositeEffect.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions);
        }
    }

    /// <summary>
    /// Serves requests for the desktop device interface. None of the multi-candidate factories
    /// lists DCompositionDesktopDevice, so it is tried only here.
    /// </summary>
    internal sealed unsafe class PaintDotNet_DirectComposition_ICompositionDesktopDevice_Factory
        : ComObjectRefFactory
    {
        public sealed override IObjectRef? TryCreateWrapper(void* pUnknown, Type interfaceType)
        {
            // Returns DCompositionDesktopDevice.TryCreate's result directly, so the caller
            // receives null if that type produces no wrapper.
            return DCompositionDesktopDevice.TryCreate((IUnknown*)pUnknown);
        }

        public sealed override IObjectRefProxy? TryCreateProxy(
            IObjectRef innerRef,
            void* pUnknown,
            Type interfaceType,
            ObjectRefProxyOptions proxyOptions)
        {
            return DCompositionDesktopDevice.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions);
        }
    }

    /// <summary>
    /// Serves requests for the device debug interface with DCompositionDeviceDebug as the only
    /// candidate, outside both device fallback chains.
    /// </summary>
    internal sealed unsafe class PaintDotNet_DirectComposition_ICompositionDeviceDebug_Factory
        : ComObjectRefFactory
    {
        public sealed override IObjectRef? TryCreateWrapper(void* pUnknown, Type interfaceType)
        {
            return DCompositionDeviceDebug.TryCreate((IUnknown*)pUnknown);
        }

        public sealed override IObjectRefProxy? TryCreateProxy(
            IObjectRef innerRef,
            void* pUnknown,
            Type interfaceType,
            ObjectRefProxyOptions proxyOptions)
        {
            return DCompositionDeviceDebug.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions);
        }
    }

    /// <summary>
    /// Serves direct requests for the effect group interface. Only the general effect factory also
    /// lists DCompositionEffectGroup; the filter-effect factory does not.
    /// </summary>
    internal sealed unsafe class PaintDotNet_DirectComposition_ICompositionEffectGroup_Factory
        : ComObjectRefFactory
    {
        public sealed override IObjectRef? TryCreateWrapper(void* pUnknown, Type interfaceType)
        {
            return DCompositionEffectGroup.TryCreate((IUnknown*)pUnknown);
        }

        public sealed override IObjectRefProxy? TryCreateProxy(
            IObjectRef innerRef,
            void* pUnknown,
            Type interfaceType,
            ObjectRefProxyOptions proxyOptions)
        {
            return DCompositionEffectGroup.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions);
        }
    }

    /// <summary>
    /// Serves requests for the animation interface with DCompositionAnimation as the only
    /// candidate.
    /// </summary>
    internal sealed unsafe class PaintDotNet_DirectComposition_ICompositionAnimation_Factory
        : ComObjectRefFactory
    {
        public sealed override IObjectRef? TryCreateWrapper(void* pUnknown, Type interfaceType)
        {
            // No other wrapper type is attempted, so a null from DCompositionAnimation.TryCreate
            // is the final answer.
            return DCompositionAnimation.TryCreate((IUnknown*)pUnknown);
        }

        public sealed override IObjectRefProxy? TryCreateProxy(
            IObjectRef innerRef,
            void* pUnknown,
            Type interfaceType,
            ObjectRefProxyOptions proxyOptions)
        {
            return DCompositionAnimation.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions);
        }
    }

    /// <summary>
    /// Serves direct requests for the Gaussian blur effect interface with
    /// DCompositionGaussianBlurEffect as the only candidate.
    /// </summary>
    internal sealed unsafe class PaintDotNet_DirectComposition_ICompositionGaussianBlurEffect_Factory
        : ComObjectRefFactory
    {
        public sealed override IObjectRef? TryCreateWrapper(void* pUnknown, Type interfaceType)
        {
            return DCompositionGaussianBlurEffect.TryCreate((IUnknown*)pUnknown);
        }

        public sealed override IObjectRefProxy? TryCreateProxy(
            IObjectRef innerRef,
            void* pUnknown,
            Type interfaceType,
            ObjectRefProxyOptions proxyOptions)
        {
            return DCompositionGaussianBlurEffect.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions);
        }
    }

    /// <summary>
    /// Serves direct requests for the hue rotation effect interface with
    /// DCompositionHueRotationEffect as the only candidate.
    /// </summary>
    internal sealed unsafe class PaintDotNet_DirectComposition_ICompositionHueRotationEffect_Factory
        : ComObjectRefFactory
    {
        public sealed override IObjectRef? TryCreateWrapper(void* pUnknown, Type interfaceType)
        {
            return DCompositionHueRotationEffect.TryCreate((IUnknown*)pUnknown);
        }

        /// <summary>
        /// Builds a proxy around innerRef using DCompositionHueRotationEffect only, matching
        /// TryCreateWrapper above.
        /// </summary>
        public sealed override IObjectRefProxy? TryCreateProxy(
            IObjectRef innerRef,
            void* pUnknown,
            Type interfaceType,
            ObjectRefProxyOptions proxyOptions)
        {
            return DCompositionHueRotationEffect.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions);
        }
    }
}
