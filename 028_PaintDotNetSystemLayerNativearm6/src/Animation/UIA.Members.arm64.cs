using System;
using PaintDotNet.Animation;
using PaintDotNet.Interop;
using TerraFX.Interop.Windows;

namespace PaintDotNet.SystemLayer.Native.arm64.Animation
{
    // The constructors and the interface members of the arm64 animation wrappers whose event halves
    // stand in UIAManager/UIAStoryboard/UIATimer/UIAVariable*.cs: each takes its own reference on
    // the native object (ComObjectRef) and keeps the typed pointer beside it; every member calls the
    // native interface it wraps.

    internal partial class UIAManager
    {
        internal unsafe UIAManager(IUIAnimationManager* pManager)
            : base((IUnknown*)pManager)
        {
            m_sync = new object();
            m_pManager = pManager;
        }

        /// <summary>
        /// A native animation manager starts in the system default mode until TrySetAnimationMode
        /// changes it.
        /// </summary>
        public AnimationMode InitialServiceMode => AnimationMode.SystemDefault;

        public unsafe AnimationManagerStatus Status
        {
            get
            {
                VerifyNotDisposed();
                UI_ANIMATION_MANAGER_STATUS status;
                NativeUtilities.ThrowOnError(m_pManager->GetStatus(&status));
                GC.KeepAlive(this);
                return (AnimationManagerStatus)status;
            }
        }

        public unsafe void SetManagerEventHandler(IAnimationManagerEventHandler handler)
        {
            VerifyNotDisposed();
            IUIAnimationManagerEventHandler* pHandler = null;
            try
            {
                // A null handler clears the native one.
                if (handler is not null)
                {
                    NativeUtilities.ThrowOnError(ComObject.GetIUnknown<IUIAnimationManagerEventHandler>(handler, &pHandler));
                }

                NativeUtilities.ThrowOnError(m_pManager->SetManagerEventHandler(pHandler));
            }
            finally
            {
                // The manager keeps a reference of its own.
                if (pHandler != null)
                {
                    pHandler->Release();
                }

                GC.KeepAlive(this);
            }
        }

        public unsafe InteropErrorInfo TryAbandonAllStoryboards()
        {
            VerifyNotDisposed();
            int hr = m_pManager->AbandonAllStoryboards();
            GC.KeepAlive(this);
            return NativeUtilities.CreateErrorInfo(hr);
        }

        public unsafe InteropErrorInfo TryCreateAnimationVariable(double initialValue, out IAnimationVariable variable)
        {
            VerifyNotDisposed();
            IUIAnimationVariable* pVariable = null;
            try
            {
                int hr = m_pManager->CreateAnimationVariable(initialValue, &pVariable);
                // The wrapper takes a reference of its own; the one handed out here is released below.
                variable = (hr >= 0 && pVariable != null) ? new UIAVariable(pVariable) : null!;
                return NativeUtilities.CreateErrorInfo(hr);
            }
            finally
            {
                if (pVariable != null)
                {
                    pVariable->Release();
                }

                GC.KeepAlive(this);
            }
        }

        public unsafe InteropErrorInfo TryCreateStoryboard(out IAnimationStoryboard storyboard)
        {
            VerifyNotDisposed();
            IUIAnimationStoryboard* pStoryboard = null;
            try
            {
                int hr = m_pManager->CreateStoryboard(&pStoryboard);
                storyboard = (hr >= 0 && pStoryboard != null) ? new UIAStoryboard(pStoryboard) : null!;
                return NativeUtilities.CreateErrorInfo(hr);
            }
            finally
            {
                if (pStoryboard != null)
                {
                    pStoryboard->Release();
                }

                GC.KeepAlive(this);
            }
        }

        public unsafe InteropErrorInfo TryFinishAllStoryboards(AnimationSeconds completionDeadline)
        {
            VerifyNotDisposed();
            int hr = m_pManager->FinishAllStoryboards((double)completionDeadline);
            GC.KeepAlive(this);
            return NativeUtilities.CreateErrorInfo(hr);
        }

        public unsafe InteropErrorInfo TryPause()
        {
            VerifyNotDisposed();
            int hr = m_pManager->Pause();
            GC.KeepAlive(this);
            return NativeUtilities.CreateErrorInfo(hr);
        }

        public unsafe InteropErrorInfo TryResume()
        {
            VerifyNotDisposed();
            int hr = m_pManager->Resume();
            GC.KeepAlive(this);
            return NativeUtilities.CreateErrorInfo(hr);
        }

        public unsafe InteropErrorInfo TryScheduleTransition(IAnimationVariable variable, IAnimationTransition transition, AnimationSeconds timeNow)
        {
            VerifyNotDisposed();
            IUIAnimationVariable* pVariable = null;
            IUIAnimationTransition* pTransition = null;
            try
            {
                int hr = variable.GetIUnknown<IUIAnimationVariable>(&pVariable);
                if (hr >= 0)
                {
                    hr = transition.GetIUnknown<IUIAnimationTransition>(&pTransition);
                }

                if (hr >= 0)
                {
                    hr = m_pManager->ScheduleTransition(pVariable, pTransition, (double)timeNow);
                }

                return NativeUtilities.CreateErrorInfo(hr);
            }
            finally
            {
                if (pTransition != null)
                {
                    pTransition->Release();
                }

                if (pVariable != null)
                {
                    pVariable->Release();
                }

                GC.KeepAlive(this);
            }
        }

        public unsafe InteropErrorInfo TrySetAnimationMode(AnimationMode mode)
        {
            VerifyNotDisposed();
            // AnimationMode has the values of UI_ANIMATION_MODE.
            int hr = m_pManager->SetAnimationMode((UI_ANIMATION_MODE)mode);
            GC.KeepAlive(this);
            return NativeUtilities.CreateErrorInfo(hr);
        }

        public unsafe InteropErrorInfo TryShutdown()
        {
            VerifyNotDisposed();
            int hr = m_pManager->Shutdown();
            GC.KeepAlive(this);
            return NativeUtilities.CreateErrorInfo(hr);
        }

        public unsafe InteropErrorInfo TryUpdate(AnimationSeconds timeNow, out AnimationUpdateResult result)
        {
            VerifyNotDisposed();
            UI_ANIMATION_UPDATE_RESULT updateResult = default;
            int hr = m_pManager->Update((double)timeNow, &updateResult);
            GC.KeepAlive(this);
            result = (AnimationUpdateResult)updateResult;
            return NativeUtilities.CreateErrorInfo(hr);
        }
    }

    internal partial class UIAStoryboard
    {
        internal unsafe UIAStoryboard(IUIAnimationStoryboard* pStoryboard)
            : base((IUnknown*)pStoryboard)
        {
            m_sync = new object();
            m_pStoryboard = pStoryboard;
        }

        public unsafe AnimationSeconds ElapsedTime
        {
            get
            {
                VerifyNotDisposed();
                double elapsedTime;
                NativeUtilities.ThrowOnError(m_pStoryboard->GetElapsedTime(&elapsedTime));
                GC.KeepAlive(this);
                return new AnimationSeconds(elapsedTime);
            }
        }

        public unsafe AnimationStoryboardStatus Status
        {
            get
            {
                VerifyNotDisposed();
                UI_ANIMATION_STORYBOARD_STATUS status;
                NativeUtilities.ThrowOnError(m_pStoryboard->GetStatus(&status));
                GC.KeepAlive(this);
                return (AnimationStoryboardStatus)status;
            }
        }

        public unsafe AnimationKeyFrame AddKeyFrameAfterTransition(IAnimationTransition transition)
        {
            VerifyNotDisposed();
            IUIAnimationTransition* pTransition = null;
            try
            {
                NativeUtilities.ThrowOnError(transition.GetIUnknown<IUIAnimationTransition>(&pTransition));
                __MIDL___MIDL_itf_UIAnimation_0000_0002_0003* keyFrame = null;
                NativeUtilities.ThrowOnError(m_pStoryboard->AddKeyframeAfterTransition(pTransition, &keyFrame));
                return FromNative(keyFrame);
            }
            finally
            {
                if (pTransition != null)
                {
                    pTransition->Release();
                }

                GC.KeepAlive(this);
            }
        }

        public unsafe AnimationKeyFrame AddKeyFrameAtOffset(AnimationKeyFrame existingKeyFrame, AnimationSeconds offset)
        {
            VerifyNotDisposed();
            __MIDL___MIDL_itf_UIAnimation_0000_0002_0003* keyFrame = null;
            NativeUtilities.ThrowOnError(m_pStoryboard->AddKeyframeAtOffset(ToNative(existingKeyFrame), (double)offset, &keyFrame));
            GC.KeepAlive(this);
            return FromNative(keyFrame);
        }

        public unsafe void AddTransition(IAnimationVariable variable, IAnimationTransition transition)
        {
            VerifyNotDisposed();
            IUIAnimationVariable* pVariable = null;
            IUIAnimationTransition* pTransition = null;
            try
            {
                GetNativeObjects(variable, transition, &pVariable, &pTransition);
                NativeUtilities.ThrowOnError(m_pStoryboard->AddTransition(pVariable, pTransition));
            }
            finally
            {
                ReleaseNativeObjects(pVariable, pTransition);
                GC.KeepAlive(this);
            }
        }

        public unsafe void AddTransitionAtKeyFrame(IAnimationVariable variable, IAnimationTransition transition, AnimationKeyFrame startKeyFrame)
        {
            VerifyNotDisposed();
            IUIAnimationVariable* pVariable = null;
            IUIAnimationTransition* pTransition = null;
            try
            {
                GetNativeObjects(variable, transition, &pVariable, &pTransition);
                NativeUtilities.ThrowOnError(m_pStoryboard->AddTransitionAtKeyframe(pVariable, pTransition, ToNative(startKeyFrame)));
            }
            finally
            {
                ReleaseNativeObjects(pVariable, pTransition);
                GC.KeepAlive(this);
            }
        }

        public unsafe void AddTransitionBetweenKeyFrames(IAnimationVariable variable, IAnimationTransition transition, AnimationKeyFrame startKeyFrame, AnimationKeyFrame endKeyFrame)
        {
            VerifyNotDisposed();
            IUIAnimationVariable* pVariable = null;
            IUIAnimationTransition* pTransition = null;
            try
            {
                GetNativeObjects(variable, transition, &pVariable, &pTransition);
                NativeUtilities.ThrowOnError(m_pStoryboard->AddTransitionBetweenKeyframes(pVariable, pTransition, ToNative(startKeyFrame), ToNative(endKeyFrame)));
            }
            finally
            {
                ReleaseNativeObjects(pVariable, pTransition);
                GC.KeepAlive(this);
            }
        }

        public unsafe void HoldVariable(IAnimationVariable variable)
        {
            VerifyNotDisposed();
            IUIAnimationVariable* pVariable = null;
            try
            {
                NativeUtilities.ThrowOnError(variable.GetIUnknown<IUIAnimationVariable>(&pVariable));
                NativeUtilities.ThrowOnError(m_pStoryboard->HoldVariable(pVariable));
            }
            finally
            {
                ReleaseNativeObjects(pVariable, null);
                GC.KeepAlive(this);
            }
        }

        public unsafe void RepeatBetweenKeyFrames(AnimationKeyFrame startKeyFrame, AnimationKeyFrame endKeyFrame, int repetitionCount)
        {
            VerifyNotDisposed();
            NativeUtilities.ThrowOnError(m_pStoryboard->RepeatBetweenKeyframes(ToNative(startKeyFrame), ToNative(endKeyFrame), repetitionCount));
            GC.KeepAlive(this);
        }

        public unsafe void SetStoryboardEventHandler(IAnimationStoryboardEventHandler handler)
        {
            VerifyNotDisposed();
            IUIAnimationStoryboardEventHandler* pHandler = null;
            try
            {
                // A null handler clears the native one.
                if (handler is not null)
                {
                    NativeUtilities.ThrowOnError(ComObject.GetIUnknown<IUIAnimationStoryboardEventHandler>(handler, &pHandler));
                }

                NativeUtilities.ThrowOnError(m_pStoryboard->SetStoryboardEventHandler(pHandler));
            }
            finally
            {
                // The storyboard keeps a reference of its own.
                if (pHandler != null)
                {
                    pHandler->Release();
                }

                GC.KeepAlive(this);
            }
        }

        public unsafe InteropErrorInfo TryAbandon()
        {
            VerifyNotDisposed();
            int hr = m_pStoryboard->Abandon();
            GC.KeepAlive(this);
            return NativeUtilities.CreateErrorInfo(hr);
        }

        public unsafe InteropErrorInfo TryConclude()
        {
            VerifyNotDisposed();
            int hr = m_pStoryboard->Conclude();
            GC.KeepAlive(this);
            return NativeUtilities.CreateErrorInfo(hr);
        }

        public unsafe InteropErrorInfo TryFinish(AnimationSeconds completionDeadline)
        {
            VerifyNotDisposed();
            int hr = m_pStoryboard->Finish((double)completionDeadline);
            GC.KeepAlive(this);
            return NativeUtilities.CreateErrorInfo(hr);
        }

        public unsafe InteropErrorInfo TrySchedule(AnimationSeconds timeNow, out AnimationSchedulingResult result)
        {
            VerifyNotDisposed();
            UI_ANIMATION_SCHEDULING_RESULT schedulingResult = default;
            int hr = m_pStoryboard->Schedule((double)timeNow, &schedulingResult);
            GC.KeepAlive(this);
            // AnimationSchedulingResult has the values of UI_ANIMATION_SCHEDULING_RESULT.
            result = (AnimationSchedulingResult)schedulingResult;
            return NativeUtilities.CreateErrorInfo(hr);
        }

        /// <summary>
        /// A key frame is the native UI_ANIMATION_KEYFRAME handle itself (pointer-sized, -1 for the
        /// storyboard start), so the two convert bit for bit.
        /// </summary>
        private static unsafe __MIDL___MIDL_itf_UIAnimation_0000_0002_0003* ToNative(AnimationKeyFrame keyFrame)
        {
            return *(__MIDL___MIDL_itf_UIAnimation_0000_0002_0003**)&keyFrame;
        }

        private static unsafe AnimationKeyFrame FromNative(__MIDL___MIDL_itf_UIAnimation_0000_0002_0003* keyFrame)
        {
            return *(AnimationKeyFrame*)&keyFrame;
        }

        /// <summary>
        /// Each pointer carries a reference of its own, which ReleaseNativeObjects gives back.
        /// </summary>
        private static unsafe void GetNativeObjects(
            IAnimationVariable variable,
            IAnimationTransition transition,
            IUIAnimationVariable** ppVariable,
            IUIAnimationTransition** ppTransition)
        {
            NativeUtilities.ThrowOnError(variable.GetIUnknown<IUIAnimationVariable>(ppVariable));
            NativeUtilities.ThrowOnError(transition.GetIUnknown<IUIAnimationTransition>(ppTransition));
        }

        private static unsafe void ReleaseNativeObjects(IUIAnimationVariable* pVariable, IUIAnimationTransition* pTransition)
        {
            if (pTransition != null)
            {
                pTransition->Release();
            }

            if (pVariable != null)
            {
                pVariable->Release();
            }
        }
    }

    internal partial class UIATimer
    {
        internal unsafe UIATimer(IUIAnimationTimer* pTimer)
            : base((IUnknown*)pTimer)
        {
            m_sync = new object();
            m_pTimer = pTimer;
        }

        /// <summary>
        /// IsEnabled answers S_OK when the timer runs and S_FALSE when it does not; setting it calls
        /// Enable or Disable.
        /// </summary>
        public unsafe bool IsEnabled
        {
            get
            {
                VerifyNotDisposed();
                int hr = m_pTimer->IsEnabled();
                GC.KeepAlive(this);
                NativeUtilities.ThrowOnError(hr);
                return hr == HRESULT.S_OK;
            }

            set
            {
                VerifyNotDisposed();
                NativeUtilities.ThrowOnError(value ? m_pTimer->Enable() : m_pTimer->Disable());
                GC.KeepAlive(this);
            }
        }

        public unsafe AnimationSeconds Time
        {
            get
            {
                VerifyNotDisposed();
                double seconds;
                NativeUtilities.ThrowOnError(m_pTimer->GetTime(&seconds));
                GC.KeepAlive(this);
                return new AnimationSeconds(seconds);
            }
        }
    }

    internal partial class UIAVariable
    {
        internal unsafe UIAVariable(IUIAnimationVariable* pVariable)
            : base((IUnknown*)pVariable)
        {
            m_sync = new object();
            m_pVariable = pVariable;
        }

        public unsafe double Value
        {
            get
            {
                VerifyNotDisposed();
                double value;
                NativeUtilities.ThrowOnError(m_pVariable->GetValue(&value));
                GC.KeepAlive(this);
                return value;
            }
        }

        public unsafe double FinalValue
        {
            get
            {
                VerifyNotDisposed();
                double value;
                NativeUtilities.ThrowOnError(m_pVariable->GetFinalValue(&value));
                GC.KeepAlive(this);
                return value;
            }
        }

        public unsafe double PreviousValue
        {
            get
            {
                VerifyNotDisposed();
                double value;
                NativeUtilities.ThrowOnError(m_pVariable->GetPreviousValue(&value));
                GC.KeepAlive(this);
                return value;
            }
        }

        public unsafe int IntegerValue
        {
            get
            {
                VerifyNotDisposed();
                int value;
                NativeUtilities.ThrowOnError(m_pVariable->GetIntegerValue(&value));
                GC.KeepAlive(this);
                return value;
            }
        }

        public unsafe int FinalIntegerValue
        {
            get
            {
                VerifyNotDisposed();
                int value;
                NativeUtilities.ThrowOnError(m_pVariable->GetFinalIntegerValue(&value));
                GC.KeepAlive(this);
                return value;
            }
        }

        public unsafe int PreviousIntegerValue
        {
            get
            {
                VerifyNotDisposed();
                int value;
                NativeUtilities.ThrowOnError(m_pVariable->GetPreviousIntegerValue(&value));
                GC.KeepAlive(this);
                return value;
            }
        }

        /// <summary>
        /// Null when no storyboard animates the variable now (the native call answers S_FALSE and
        /// no object).
        /// </summary>
        public unsafe IAnimationStoryboard GetCurrentStoryboard()
        {
            VerifyNotDisposed();
            IUIAnimationStoryboard* pStoryboard = null;
            try
            {
                NativeUtilities.ThrowOnError(m_pVariable->GetCurrentStoryboard(&pStoryboard));
                return (pStoryboard != null) ? new UIAStoryboard(pStoryboard) : null!;
            }
            finally
            {
                if (pStoryboard != null)
                {
                    pStoryboard->Release();
                }

                GC.KeepAlive(this);
            }
        }

        public unsafe void SetLowerBound(double bound)
        {
            VerifyNotDisposed();
            NativeUtilities.ThrowOnError(m_pVariable->SetLowerBound(bound));
            GC.KeepAlive(this);
        }

        public unsafe void SetUpperBound(double bound)
        {
            VerifyNotDisposed();
            NativeUtilities.ThrowOnError(m_pVariable->SetUpperBound(bound));
            GC.KeepAlive(this);
        }

        public unsafe void SetRoundingMode(AnimationRoundingMode mode)
        {
            VerifyNotDisposed();
            // AnimationRoundingMode has the values of UI_ANIMATION_ROUNDING_MODE.
            NativeUtilities.ThrowOnError(m_pVariable->SetRoundingMode((UI_ANIMATION_ROUNDING_MODE)mode));
            GC.KeepAlive(this);
        }

        public unsafe void SetVariableChangeHandler(IAnimationVariableChangeHandler handler)
        {
            VerifyNotDisposed();
            IUIAnimationVariableChangeHandler* pHandler = null;
            try
            {
                if (handler is not null)
                {
                    NativeUtilities.ThrowOnError(ComObject.GetIUnknown<IUIAnimationVariableChangeHandler>(handler, &pHandler));
                }

                NativeUtilities.ThrowOnError(m_pVariable->SetVariableChangeHandler(pHandler));
            }
            finally
            {
                if (pHandler != null)
                {
                    pHandler->Release();
                }

                GC.KeepAlive(this);
            }
        }

        public unsafe void SetVariableIntegerChangeHandler(IAnimationVariableIntegerChangeHandler handler)
        {
            VerifyNotDisposed();
            IUIAnimationVariableIntegerChangeHandler* pHandler = null;
            try
            {
                if (handler is not null)
                {
                    NativeUtilities.ThrowOnError(ComObject.GetIUnknown<IUIAnimationVariableIntegerChangeHandler>(handler, &pHandler));
                }

                NativeUtilities.ThrowOnError(m_pVariable->SetVariableIntegerChangeHandler(pHandler));
            }
            finally
            {
                if (pHandler != null)
                {
                    pHandler->Release();
                }

                GC.KeepAlive(this);
            }
        }
    }
}
