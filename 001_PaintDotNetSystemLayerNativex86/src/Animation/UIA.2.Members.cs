using System;
using PaintDotNet.Animation;
using PaintDotNet.Interop;
using TerraFX.Interop.Windows;

namespace PaintDotNet.SystemLayer.Native.x86.Animation
{
    // The constructors and members of the transition wrappers declared in UIA.2.cs: each takes its
    // own reference on the native object (ComObjectRef) and keeps the typed pointer beside it.

    internal partial class UIAInterpolator
    {
        internal unsafe UIAInterpolator(IUIAnimationInterpolator* pInterpolator)
            : base((IUnknown*)pInterpolator)
        {
            m_pInterpolator = pInterpolator;
        }
    }

    internal partial class UIATransition
    {
        internal unsafe UIATransition(IUIAnimationTransition* pTransition)
            : base((IUnknown*)pTransition)
        {
            m_pTransition = pTransition;
        }

        public unsafe AnimationSeconds Duration
        {
            get
            {
                VerifyNotDisposed();
                double duration;
                NativeUtilities.ThrowOnError(m_pTransition->GetDuration(&duration));
                GC.KeepAlive(this);
                return new AnimationSeconds(duration);
            }
        }

        /// <summary>
        /// S_OK: known; S_FALSE: not known; a failure code throws.
        /// </summary>
        public unsafe bool IsDurationKnown
        {
            get
            {
                VerifyNotDisposed();
                int hr = m_pTransition->IsDurationKnown();
                GC.KeepAlive(this);
                NativeUtilities.ThrowOnError(hr);
                return hr == HRESULT.S_OK;
            }
        }

        /// <summary>
        /// A transition already in a storyboard answers IsDurationKnown with UI_E_STORYBOARD_ACTIVE.
        /// </summary>
        public unsafe bool IsStoryboardActive
        {
            get
            {
                VerifyNotDisposed();
                int hr = m_pTransition->IsDurationKnown();
                GC.KeepAlive(this);
                if (hr == HRESULT.UI_E_STORYBOARD_ACTIVE)
                {
                    return true;
                }

                NativeUtilities.ThrowOnError(hr);
                return false;
            }
        }

        public unsafe void SetInitialValue(double value)
        {
            VerifyNotDisposed();
            NativeUtilities.ThrowOnError(m_pTransition->SetInitialValue(value));
            GC.KeepAlive(this);
        }

        public unsafe void SetInitialVelocity(double velocity)
        {
            VerifyNotDisposed();
            NativeUtilities.ThrowOnError(m_pTransition->SetInitialVelocity(velocity));
            GC.KeepAlive(this);
        }
    }

    internal partial class UIATransitionFactory
    {
        internal unsafe UIATransitionFactory(IUIAnimationTransitionFactory* pTransitionFactory)
            : base((IUnknown*)pTransitionFactory)
        {
            m_pTransitionFactory = pTransitionFactory;
        }

        public unsafe IAnimationTransition CreateTransition(IAnimationInterpolator interpolator)
        {
            VerifyNotDisposed();
            IUIAnimationInterpolator* pInterpolator = null;
            IUIAnimationTransition* pTransition = null;
            try
            {
                NativeUtilities.ThrowOnError(interpolator.GetIUnknown<IUIAnimationInterpolator>(&pInterpolator));
                NativeUtilities.ThrowOnErrorOrNull(
                    m_pTransitionFactory->CreateTransition(pInterpolator, &pTransition),
                    null,
                    pTransition);
                // The wrapper takes a reference of its own; the one handed out here is released below.
                return new UIATransition(pTransition);
            }
            finally
            {
                if (pTransition != null)
                {
                    pTransition->Release();
                }

                if (pInterpolator != null)
                {
                    pInterpolator->Release();
                }

                GC.KeepAlive(this);
            }
        }
    }

    internal partial class UIATransitionLibrary
    {
        internal unsafe UIATransitionLibrary(IUIAnimationTransitionLibrary* pTransitionLibrary)
            : base((IUnknown*)pTransitionLibrary)
        {
            m_pTransitionLibrary = pTransitionLibrary;
        }
    }
}
