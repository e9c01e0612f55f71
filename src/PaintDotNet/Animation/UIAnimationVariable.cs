/*
 * Wraps a native Windows Animation variable COM interface as an IAnimationVariable. Each getter
 * and method takes a SelfHandle to check disposal and reach the raw pointer, calls the native
 * method, and passes its HRESULT to ThrowOnError. The getters read their result through a pointer
 * to a local. The handler setters turn a managed handler into a native interface pointer with
 * ComObject.GetIUnknown before registering it. The static Create, TryCreate and proxy factories
 * follow the same query-then-wrap pattern as the transition library wrapper.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using System;
using System.Runtime.CompilerServices;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Animation
{
    [ComObjectRefImpl<IUIAnimationVariable>]
    internal class UIAnimationVariable
        : ComObjectRef
        , IAnimationVariable
    {
        public unsafe UIAnimationVariable(IUIAnimationVariable* pObject)
            : base((IUnknown*)pObject)
        {
        }

        public unsafe double Value
        {
            get
            {
                using var selfRef = AcquireSelfHandle();
                // result starts unassigned, which unsafe code allows when its address is taken.
                // The native call writes it, and it is returned only if ThrowOnError did not
                // throw.
                double result;
                selfRef.pUIAnimationVariable->GetValue(&result)
                    .ThrowOnError();
                return result;
            }
        }

        public unsafe double FinalValue
        {
            get
            {
                using var selfRef = AcquireSelfHandle();
                double result;
                selfRef.pUIAnimationVariable->GetFinalValue(&result)
                    .ThrowOnError();
                return result;
            }
        }

        public unsafe double PreviousValue
        {
            get
            {
                using var selfRef = AcquireSelfHandle();
                double result;
                selfRef.pUIAnimationVariable->GetPreviousValue(&result)
                    .ThrowOnError();
                return result;
            }
        }

        /// <summary>
        /// The int getters read the native integer forms of the three values above; SetRoundingMode
        /// chooses how they are rounded.
        /// </summary>
        public unsafe int IntegerValue
        {
            get
            {
                using var selfRef = AcquireSelfHandle();
                int result;
                selfRef.pUIAnimationVariable->GetIntegerValue(&result)
                    .ThrowOnError();
                return result;
            }
        }

        public unsafe int FinalIntegerValue
        {
            get
            {
                using var selfRef = AcquireSelfHandle();
                int result;
                selfRef.pUIAnimationVariable->GetFinalIntegerValue(&result)
                    .ThrowOnError();
                return result;
            }
        }

        public unsafe int PreviousIntegerValue
        {
            get
            {
                using var selfRef = AcquireSelfHandle();
                int result;
                selfRef.pUIAnimationVariable->GetPreviousIntegerValue(&result)
                    .ThrowOnError();
                return result;
            }
        }

        public unsafe IAnimationStoryboard GetCurrentStoryboard()
        {
            using var selfRef = AcquireSelfHandle();
            using ComPtr<IUIAnimationStoryboard> spStoryboard = default;
            // The storyboard is wrapped while spStoryboard still holds it. Unlike the transition
            // factories, the result is returned without a NotNull call.
            selfRef.pUIAnimationVariable->GetCurrentStoryboard(spStoryboard.GetAddressOf())
                .ThrowOnError();
            return ComObjectRef.CreateRef<IAnimationStoryboard>(spStoryboard);
        }

        public unsafe void SetLowerBound(double bound)
        {
            using var selfRef = AcquireSelfHandle();
            // The bound is forwarded as given. Nothing here compares it with the other bound, so
            // any rejection arrives as the native HRESULT.
            selfRef.pUIAnimationVariable->SetLowerBound(bound)
                .ThrowOnError();
        }

        public unsafe void SetRoundingMode(AnimationRoundingMode mode)
        {
            using var selfRef = AcquireSelfHandle();
            // The cast is by numeric value, so the AnimationRoundingMode members must match those
            // of UI_ANIMATION_ROUNDING_MODE.
            selfRef.pUIAnimationVariable->SetRoundingMode((UI_ANIMATION_ROUNDING_MODE)mode)
                .ThrowOnError();
        }

        public unsafe void SetUpperBound(double bound)
        {
            using var selfRef = AcquireSelfHandle();
            selfRef.pUIAnimationVariable->SetUpperBound(bound)
                .ThrowOnError();
        }

        public unsafe void SetVariableChangeHandler(IAnimationVariableChangeHandler handler)
        {
            using var selfRef = AcquireSelfHandle();
            // spHandler is not a using variable because its address is taken with &, which C# does
            // not allow on a using local. The finally releases it on every path instead.
            ComPtr<IUIAnimationVariableChangeHandler> spHandler = default;
            try
            {
                ComObject.GetIUnknown<IUIAnimationVariableChangeHandler>(handler, &spHandler)
                    .ThrowOnError();
                // The local reference is released in the finally, so if the native side stores the
                // handler, it must hold its own reference under COM rules.
                selfRef.pUIAnimationVariable->SetVariableChangeHandler(spHandler)
                    .ThrowOnError();
            }
            finally
            {
                spHandler.Dispose();
            }
        }

        public unsafe void SetVariableIntegerChangeHandler(IAnimationVariableIntegerChangeHandler handler)
        {
            using var selfRef = AcquireSelfHandle();
            ComPtr<IUIAnimationVariableIntegerChangeHandler> spHandler = default;
            try
            {
                // Uses the same conversion and release pattern as SetVariableChangeHandler, for
                // the integer change handler interface.
                ComObject.GetIUnknown<IUIAnimationVariableIntegerChangeHandler>(handler, &spHandler)
                    .ThrowOnError();
                selfRef.pUIAnimationVariable->SetVariableIntegerChangeHandler(spHandler)
                    .ThrowOnError();
            }
            finally
            {
                spHandler.Dispose();
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected SelfHandle AcquireSelfHandle() => new(this);

        internal static unsafe UIAnimationVariable Create(IUIAnimationVariable* pObject) =>
            new UIAnimationVariable(pObject);

        internal static unsafe UIAnimationVariable? TryCreate(IUnknown* pUnknown)
        {
            using ComPtr<IUIAnimationVariable> spObject = default;
            // A failed QueryInterface returns null instead of throwing. On success, the wrapper is
            // built from spObject before spObject releases its reference.
            return pUnknown->QueryInterface(__uuidof<IUIAnimationVariable>(), (void**)spObject.GetAddressOf()).SUCCEEDED
                ? Create(spObject.Get())
                : null;
        }

        internal static unsafe IObjectRefProxy CreateProxy(
            IObjectRef innerRef,
            IUIAnimationVariable* pObject,
            ObjectRefProxyOptions proxyOptions) =>
            new Proxies.UIAnimationVariableProxy(innerRef, pObject, proxyOptions);

        internal static unsafe IObjectRefProxy? TryCreateProxy(
            IObjectRef innerRef,
            IUnknown* pUnknown,
            ObjectRefProxyOptions proxyOptions)
        {
            using ComPtr<IUIAnimationVariable> spObject = default;
            return pUnknown->QueryInterface(__uuidof<IUIAnimationVariable>(), (void**)spObject.GetAddressOf()).SUCCEEDED
                ? CreateProxy(innerRef, spObject.Get(), proxyOptions)
                : null;
        }

        /// <summary>
        /// This stack-only handle is shared by every member above. It checks disposal on creation,
        /// exposes the pointer without AddRef, and keeps the wrapper reachable until disposed.
        /// </summary>
        protected readonly ref struct SelfHandle
            : IDisposable
        {
            private readonly UIAnimationVariable self;

            public unsafe IUIAnimationVariable* pUIAnimationVariable
            {
                [MethodImpl(MethodImplOptions.AggressiveInlining)]
                get => (IUIAnimationVariable*)self.DangerousGetNativeObjectNoAddRef();
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public SelfHandle(UIAnimationVariable self)
            {
                self.VerifyNotDisposed();

                this.self = self;
            }

            /// <summary>
            /// Holding the wrapper reachable until the using scope ends stops it from being
            /// collected while native code still uses a pointer read without a reference.
            /// </summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Dispose() => GC.KeepAlive(self);
        }
    }
}
