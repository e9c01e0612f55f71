/*
 * Static support routines for wrappers that let native COM callers reach managed objects on a
 * 32-bit build, plus native list, allocation, string and GUID helpers and the native imports they
 * call. A typical callback gets an interface pointer and steps back a fixed number of bytes to its
 * object-ref base. It then checks the initialized flag byte at offset 40, reads the managed target
 * from the GC handle slot at offset 44 and calls it. In most callbacks a managed exception is
 * caught, appended to the exception slot at offset 48 under the critical section at offset 12, and
 * returned as its HResult, so the failure comes back as a code. Construct and Destruct helpers
 * chain from a derived wrapper down to the object-ref base. The growth, allocation, resize and
 * move helpers give each native list the same capacity and 32-bit overflow rules.
 */
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
internal partial class Module1
{
    /// <summary>
    /// FixedAddressValueType asks the runtime to keep a static value-type field at one address for
    /// the life of the application domain, so a native pointer taken to it stays valid. Every
    /// handle field below carries the same attribute.
    /// </summary>
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static IAnimationHandle animationHandle1;
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static IAnimationVariableHandle animationVariableHandle1;
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static IAnimationHandle animationHandle2;
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static IAnimationVariableHandle animationVariableHandle2;
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static IAnimationHandle animationHandle3;
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static IAnimationVariableHandle animationVariableHandle3;
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static IAnimationHandle animationHandle4;
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static IAnimationVariableHandle animationVariableHandle4;
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static IAnimationHandle animationHandle5;
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static IAnimationVariableHandle animationVariableHandle5;
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static IAnimationHandle animationHandle6;
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static IAnimationVariableHandle animationVariableHandle6;
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static IAnimationHandle animationHandle7;
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static IAnimationVariableHandle animationVariableHandle7;
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static IAnimationHandle animationHandle8;
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static IAnimationVariableHandle animationVariableHandle8;
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static IAnimationHandle animationHandle9;
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static IAnimationVariableHandle animationVariableHandle9;
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static IAnimationHandle animationHandle10;
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static IAnimationVariableHandle animationVariableHandle10;
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static IAnimationHandle animationHandle11;
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static IAnimationVariableHandle animationVariableHandle11;
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static IAnimationHandle animationHandle12;
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static IAnimationVariableHandle animationVariableHandle12;
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static IAnimationHandle animationHandle13;
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static IAnimationVariableHandle animationVariableHandle13;
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static IAnimationHandle animationHandle14;
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static IAnimationVariableHandle animationVariableHandle14;
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static IAnimationHandle animationHandle15;
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static IAnimationVariableHandle animationVariableHandle15;
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static IAnimationHandle animationHandle16;
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static IAnimationVariableHandle animationVariableHandle16;
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static IAnimationHandle animationHandle17;
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static IAnimationVariableHandle animationVariableHandle17;
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static IAnimationHandle animationHandle18;
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static IAnimationVariableHandle animationVariableHandle18;
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static IAnimationHandle animationHandle19;
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static IStoryboardHandle storyboardHandle1;
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static IAnimationHandle animationHandle20;
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static IAnimationHandle animationHandle21;
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static IAnimationVariableHandle animationVariableHandle19;

    /// <summary>
    /// Builds the shared object-ref base in place and returns the same pointer, so callers can
    /// chain construction. It is the first step for an interpolator wrapper; destruction must go
    /// through DestructInterpolatorCcw.
    /// </summary>
    internal unsafe static PaintDotNet.SystemLayer.Native.x86.Animation.CUIAnimationInterpolatorCcw* ConstructInterpolatorCcw(PaintDotNet.SystemLayer.Native.x86.Animation.CUIAnimationInterpolatorCcw* ccw)
    {
        // The cast keeps the address unchanged, which only works because the object-ref base
        // occupies the start of the interpolator wrapper. Each Construct and Destruct helper here
        // that casts to a lower layer relies on that same layout, with no offset applied.
        ConstructObjectRefBase((PaintDotNet.SystemLayer.Native.x86.ComponentModel.CFxErrorInfoObjectRefBase*)ccw);
        return ccw;
    }
    /// <summary>
    /// Tears down only the object-ref base, since the interpolator wrapper adds no state of its own
    /// here.
    /// </summary>
    internal unsafe static void DestructInterpolatorCcw(PaintDotNet.SystemLayer.Native.x86.Animation.CUIAnimationInterpolatorCcw* ccw)
    {
        // Teardown mirrors construction: the same unadjusted pointer is cast to the base.
        // DestructInterpolatorCcwObject reaches this method by casting its ATL object in the same
        // way, so all three views share one start address.
        DestructObjectRefBase((PaintDotNet.SystemLayer.Native.x86.ComponentModel.CFxErrorInfoObjectRefBase*)ccw);
    }
    /// <summary>
    /// Native entry point for setting the interpolator's start value and velocity. It returns an
    /// HRESULT-style code: zero or positive on success, negative on failure.
    /// </summary>
    internal unsafe static int InterpolatorSetInitialValueAndVelocity(PaintDotNet.SystemLayer.Native.x86.Animation.CUIAnimationInterpolatorCcw* ccw, double initialValue, double initialVelocity)
    {
        // The interface pointer passed in sits 52 bytes past the start of its owning object-ref
        // base. Stepping back by that fixed amount recovers the owner, whose flags, lock and
        // handle slots the helpers below read. If the layout changes, this offset must change with
        // it.
        PaintDotNet.SystemLayer.Native.x86.ComponentModel.CFxErrorInfoObjectRefBase* owner = (PaintDotNet.SystemLayer.Native.x86.ComponentModel.CFxErrorInfoObjectRefBase*)((nint)ccw - 52);
        // Refuse the call before touching the managed side when the wrapper has no live managed
        // target. This returns a failure code instead of throwing across the native boundary.
        int hr = CheckInitialized(owner);
        // CheckInitialized returns either exactly zero or the not-initialized code. On a clear
        // flag the managed call is skipped and that code is returned without anything being
        // recorded on the owner.
        if (hr >= 0)
        {
            // Managed exceptions must never escape into native code. Each one is recorded on the
            // owner and turned into its HResult.
            try
            {
                // The interpolator is fetched inside the try, so a target of the wrong type raises
                // an invalid cast. That cast is recorded and converted exactly like a failure
                // thrown by the setter itself.
                GetInterpolator(owner).SetInitialValueAndVelocity(initialValue, initialVelocity);
            }
            catch (System.Exception ex)
            {
                // Recording comes before the code is taken, so a later GetAccumulatedException on
                // this owner can still return the full exception, including its message and stack,
                // even though the native caller only receives a number.
                AddException(owner, ex);
                // The native caller sees only this HResult. The exception object itself stays in
                // the owner's slot at offset 48 until ClearExceptions runs.
                hr = ex.HResult;
            }
        }
        // On the success path hr still holds the zero from CheckInitialized, since nothing after
        // the check writes to it unless an exception is caught.
        return hr;
    }
    /// <summary>
    /// Reports the interpolator's duration in seconds through an out pointer.
    /// </summary>
    internal unsafe static int InterpolatorGetDuration(PaintDotNet.SystemLayer.Native.x86.Animation.CUIAnimationInterpolatorCcw* ccw, double* duration)
    {
        // A null out pointer is rejected before any other work, so the initialized check never
        // runs for it.
        if (duration == null)
        {
            // This early return records no exception on the owner, unlike failures raised inside
            // the try below. The native caller gets a code and nothing else.
            return -2147467261;
        }
        // Uses the same 52-byte step back as the other interpolator callbacks, so every
        // interpolator method agrees on where the object-ref base lies.
        PaintDotNet.SystemLayer.Native.x86.ComponentModel.CFxErrorInfoObjectRefBase* owner = (PaintDotNet.SystemLayer.Native.x86.ComponentModel.CFxErrorInfoObjectRefBase*)((nint)ccw - 52);
        // When the flag is clear, *duration is left untouched and the not-initialized code is
        // returned.
        int hr = CheckInitialized(owner);
        if (hr >= 0)
        {
            try
            {
                // The managed duration is a dedicated seconds type; it is converted to a plain
                // double only at the moment it is written out.
                PaintDotNet.Animation.AnimationSeconds seconds = GetInterpolator(owner).Duration;
                *duration = (double)seconds;
            }
            catch (System.Exception ex)
            {
                // If reading Duration throws, the store into *duration never runs, so the caller's
                // slot keeps whatever it held before the call.
                AddException(owner, ex);
                hr = ex.HResult;
            }
        }
        return hr;
    }
    /// <summary>
    /// Reports the value the interpolator ends on. A null out pointer is rejected first.
    /// </summary>
    internal unsafe static int InterpolatorGetFinalValue(PaintDotNet.SystemLayer.Native.x86.Animation.CUIAnimationInterpolatorCcw* ccw, double* value)
    {
        if (value == null)
        {
            // Like the duration getter, a null out pointer is answered at once, before the owner
            // is computed, and nothing is recorded.
            return -2147467261;
        }
        PaintDotNet.SystemLayer.Native.x86.ComponentModel.CFxErrorInfoObjectRefBase* owner = (PaintDotNet.SystemLayer.Native.x86.ComponentModel.CFxErrorInfoObjectRefBase*)((nint)ccw - 52);
        // A clear initialized flag leaves *value unwritten and returns the not-initialized code
        // from CheckInitialized unchanged.
        int hr = CheckInitialized(owner);
        if (hr >= 0)
        {
            // The FinalValue read and the store share one try, so a throwing getter leaves *value
            // unwritten while its exception is recorded and its HResult returned.
            try
            {
                *value = GetInterpolator(owner).FinalValue;
            }
            catch (System.Exception ex)
            {
                AddException(owner, ex);
                hr = ex.HResult;
            }
        }
        return hr;
    }
    /// <summary>
    /// Reports three dependency flags, one each for the initial value, the initial velocity and the
    /// duration.
    /// </summary>
    internal unsafe static int InterpolatorGetDependencies(PaintDotNet.SystemLayer.Native.x86.Animation.CUIAnimationInterpolatorCcw* ccw, __MIDL___MIDL_itf_UIAnimation_0000_0010_0001* initialValueDependencies, __MIDL___MIDL_itf_UIAnimation_0000_0010_0001* initialVelocityDependencies, __MIDL___MIDL_itf_UIAnimation_0000_0010_0001* durationDependencies)
    {
        // All three out pointers must be non-null; if any is null the method writes nothing and
        // returns the failure code at the end.
        if (initialValueDependencies != null && initialVelocityDependencies != null && durationDependencies != null)
        {
            // The owner is computed only after all three pointers pass the null test, so a call
            // with a null out pointer never reads the wrapper memory at all.
            PaintDotNet.SystemLayer.Native.x86.ComponentModel.CFxErrorInfoObjectRefBase* owner = (PaintDotNet.SystemLayer.Native.x86.ComponentModel.CFxErrorInfoObjectRefBase*)((nint)ccw - 52);
            int hr = CheckInitialized(owner);
            if (hr >= 0)
            {
                // The three stores run one after another inside one try. If a later property
                // getter throws, the earlier out values have already been written while the method
                // still returns a failure code. Each enum value is stored as a 4-byte int.
                try
                {
                    // The interpolator is fetched once, so all three values come from the same
                    // object.
                    PaintDotNet.Animation.IAnimationInterpolator interpolator = GetInterpolator(owner);
                    *(int*)initialValueDependencies = (int)interpolator.InitialValueDependencies;
                    *(int*)initialVelocityDependencies = (int)interpolator.InitialVelocityDependencies;
                    *(int*)durationDependencies = (int)interpolator.DurationDependencies;
                }
                catch (System.Exception ex)
                {
                    AddException(owner, ex);
                    hr = ex.HResult;
                }
            }
            // The result is zero, the not-initialized code from CheckInitialized, or the HResult
            // of a caught exception.
            return hr;
        }
        return -2147467261;
    }
    /// <summary>
    /// Casts the owner's managed target. The cast throws if the target is not an interpolator, and
    /// that exception reaches the caller's catch block.
    /// </summary>
    internal unsafe static PaintDotNet.Animation.IAnimationInterpolator GetInterpolator(PaintDotNet.SystemLayer.Native.x86.ComponentModel.CFxErrorInfoObjectRefBase* objectRef)
    {
        // A null target casts to null without error. The caller's first method call on it then
        // throws a NullReferenceException inside the caller's try, where it is recorded like any
        // other failure.
        return (PaintDotNet.Animation.IAnimationInterpolator)GetManagedObject(objectRef);
    }
    /// <summary>
    /// The manager event handler wrapper has no teardown beyond the object-ref base.
    /// </summary>
    internal unsafe static void DestructManagerEventHandlerCcw(PaintDotNet.SystemLayer.Native.x86.Animation.CUIAnimationManagerEventHandlerCcw* ccw)
    {
        // Like the interpolator, the handler wrapper begins with the object-ref base, so a plain
        // cast reaches it without any offset.
        DestructObjectRefBase((PaintDotNet.SystemLayer.Native.x86.ComponentModel.CFxErrorInfoObjectRefBase*)ccw);
    }
    /// <summary>
    /// Relays a manager status change to the managed event manager. Exceptions are captured and
    /// converted as in the other callbacks.
    /// </summary>
    internal unsafe static int ManagerEventHandlerOnStatusChanged(PaintDotNet.SystemLayer.Native.x86.Animation.CUIAnimationManagerEventHandlerCcw* ccw, __MIDL___MIDL_itf_UIAnimation_0000_0000_0002 newStatus, __MIDL___MIDL_itf_UIAnimation_0000_0000_0002 previousStatus)
    {
        // The status-change callback recovers its owner 52 bytes back, the same distance the
        // interpolator callbacks use.
        PaintDotNet.SystemLayer.Native.x86.ComponentModel.CFxErrorInfoObjectRefBase* owner = (PaintDotNet.SystemLayer.Native.x86.ComponentModel.CFxErrorInfoObjectRefBase*)((nint)ccw - 52);
        int hr = CheckInitialized(owner);
        if (hr >= 0)
        {
            // The managed target is fetched and cast outside the try block. A cast failure here is
            // therefore not captured by this method.
            PaintDotNet.SystemLayer.Native.x86.Animation.UIAManagerEventManager manager = (PaintDotNet.SystemLayer.Native.x86.Animation.UIAManagerEventManager)GetManagedObject(owner);
            try
            {
                // The native status enum values are handed over as received. No translation of
                // them is done in this method.
                manager.RelayStatusChanged(newStatus, previousStatus);
            }
            catch (System.Exception ex)
            {
                // Exceptions from the relay go into the same per-owner store used by every other
                // callback on this object-ref base.
                AddException(owner, ex);
                hr = ex.HResult;
            }
        }
        return hr;
    }
    /// <summary>
    /// Initializes a Win32 critical section with no spin count and no flags, and converts a failure
    /// into an HRESULT.
    /// </summary>
    internal unsafe static int InitializeComCriticalSection(ATL.CComCriticalSection* criticalSection)
    {
        // Starts at zero so a successful initialization returns exactly zero, which the
        // object-root helpers then pass on.
        int hr = 0;
        // A zero return means failure, and the reason is read from the thread's last error right
        // away.
        if (InitializeCriticalSectionEx((_RTL_CRITICAL_SECTION*)criticalSection, 0u, 0u) == 0)
        {
            uint error = GetLastError();
            uint result;
            // Positive Win32 error codes are folded into a failure HRESULT by keeping their low 16
            // bits and adding the Win32 facility and severity bits. For example, error 5 becomes
            // 0x80070005. Zero or values with the high bit set pass through unchanged.
            if ((int)error > 0)
            {
                // Masking with 65535 keeps only the low 16 bits. A Win32 code larger than 0xFFFF
                // therefore loses its upper bits before the facility and severity bits are added.
                result = error & 65535u | 2147942400u;
            }
            else
            {
                result = error;
            }
            // The unsigned result is reinterpreted as a signed int. A value such as 0x80070005
            // becomes negative, so callers' hr >= 0 tests treat it as failure.
            hr = (int)result;
        }
        return hr;
    }
    /// <summary>
    /// Compares a GUID, read as four 32-bit words, against one fixed identifier. Returns 1 on a
    /// match and 0 otherwise.
    /// </summary>
    internal unsafe static int IsIUnknownGuid(_GUID* rguid1)
    {
        // Each 32-bit read is compared against a constant, and && stops at the first word that
        // differs. A GUID whose first word differs is rejected after one comparison. rguid1 must
        // point at 16 readable bytes, since no null check is made.
        if (*(int*)rguid1 == 0 && *(int*)((nint)rguid1 + 4) == 0 && *(int*)((nint)rguid1 + 8) == 192 && *(int*)((nint)rguid1 + 12) == 1174405120)
        {
            return 1;
        }
        return 0;
    }
    /// <summary>
    /// Compares two GUIDs as four 32-bit words. This is the same 16 bytes that IsEqualGUID compares
    /// one byte at a time.
    /// </summary>
    internal unsafe static int InlineIsEqualGUID(_GUID* rguid1, _GUID* rguid2)
    {
        // Word-wise comparison gives the same answer as IsEqualGUID because both cover the same 16
        // bytes. Equal bytes make equal words, and any differing byte makes its word differ. Both
        // pointers must be readable for 16 bytes.
        if (*(int*)rguid1 == *(int*)rguid2 && *(int*)((nint)rguid1 + 4) == *(int*)((nint)rguid2 + 4) && *(int*)((nint)rguid1 + 8) == *(int*)((nint)rguid2 + 8) && *(int*)((nint)rguid1 + 12) == *(int*)((nint)rguid2 + 12))
        {
            return 1;
        }
        return 0;
    }
    /// <summary>
    /// Tears down the storyboard handler by casting it straight to the object-ref base. The handler
    /// has no state of its own to release first.
    /// </summary>
    internal unsafe static void DestructStoryboardEventHandlerCcw(PaintDotNet.SystemLayer.Native.x86.Animation.CUIAnimationStoryboardEventHandlerCcw* ccw)
    {
        DestructObjectRefBase((PaintDotNet.SystemLayer.Native.x86.ComponentModel.CFxErrorInfoObjectRefBase*)ccw);
    }
    /// <summary>
    /// Relays a storyboard status change, passing the native storyboard pointer through unchanged.
    /// </summary>
    internal unsafe static int StoryboardEventHandlerOnStatusChanged(PaintDotNet.SystemLayer.Native.x86.Animation.CUIAnimationStoryboardEventHandlerCcw* ccw, IUIAnimationStoryboard* pStoryboard, __MIDL___MIDL_itf_UIAnimation_0000_0002_0001 newStatus, __MIDL___MIDL_itf_UIAnimation_0000_0002_0001 previousStatus)
    {
        // The storyboard handler uses the same 52-byte owner distance as the manager, timer and
        // variable handlers.
        PaintDotNet.SystemLayer.Native.x86.ComponentModel.CFxErrorInfoObjectRefBase* owner = (PaintDotNet.SystemLayer.Native.x86.ComponentModel.CFxErrorInfoObjectRefBase*)((nint)ccw - 52);
        int hr = CheckInitialized(owner);
        if (hr >= 0)
        {
            // As in the manager handler, the cast to the storyboard event manager happens outside
            // the try block.
            PaintDotNet.SystemLayer.Native.x86.Animation.UIAStoryboardEventManager manager = (PaintDotNet.SystemLayer.Native.x86.Animation.UIAStoryboardEventManager)GetManagedObject(owner);
            try
            {
                // The storyboard pointer is passed on exactly as received. This method neither
                // adds nor releases a reference on it.
                manager.RelayStatusChanged(pStoryboard, newStatus, previousStatus);
            }
            catch (System.Exception ex)
            {
                AddException(owner, ex);
                hr = ex.HResult;
            }
        }
        return hr;
    }
    /// <summary>
    /// Relays a storyboard update notification to the managed event manager.
    /// </summary>
    internal unsafe static int StoryboardEventHandlerOnUpdated(PaintDotNet.SystemLayer.Native.x86.Animation.CUIAnimationStoryboardEventHandlerCcw* ccw, IUIAnimationStoryboard* pStoryboard)
    {
        PaintDotNet.SystemLayer.Native.x86.ComponentModel.CFxErrorInfoObjectRefBase* owner = (PaintDotNet.SystemLayer.Native.x86.ComponentModel.CFxErrorInfoObjectRefBase*)((nint)ccw - 52);
        int hr = CheckInitialized(owner);
        if (hr >= 0)
        {
            PaintDotNet.SystemLayer.Native.x86.Animation.UIAStoryboardEventManager manager = (PaintDotNet.SystemLayer.Native.x86.Animation.UIAStoryboardEventManager)GetManagedObject(owner);
            try
            {
                // Only the storyboard pointer is relayed, since update notifications carry no
                // status values.
                manager.RelayUpdated(pStoryboard);
            }
            catch (System.Exception ex)
            {
                AddException(owner, ex);
                hr = ex.HResult;
            }
        }
        return hr;
    }
    /// <summary>
    /// Timer handler teardown is the same plain cast to the object-ref base as the other handlers.
    /// </summary>
    internal unsafe static void DestructTimerEventHandlerCcw(PaintDotNet.SystemLayer.Native.x86.Animation.CUIAnimationTimerEventHandlerCcw* ccw)
    {
        DestructObjectRefBase((PaintDotNet.SystemLayer.Native.x86.ComponentModel.CFxErrorInfoObjectRefBase*)ccw);
    }
    /// <summary>
    /// Relays the timer's post-update notification. The three timer callbacks share the same owner
    /// offset and error handling.
    /// </summary>
    internal unsafe static int TimerEventHandlerOnPostUpdate(PaintDotNet.SystemLayer.Native.x86.Animation.CUIAnimationTimerEventHandlerCcw* ccw)
    {
        PaintDotNet.SystemLayer.Native.x86.ComponentModel.CFxErrorInfoObjectRefBase* owner = (PaintDotNet.SystemLayer.Native.x86.ComponentModel.CFxErrorInfoObjectRefBase*)((nint)ccw - 52);
        int hr = CheckInitialized(owner);
        if (hr >= 0)
        {
            PaintDotNet.SystemLayer.Native.x86.Animation.UIATimerEventManager manager = (PaintDotNet.SystemLayer.Native.x86.Animation.UIATimerEventManager)GetManagedObject(owner);
            try
            {
                // The post-update relay takes no arguments. The callback adds nothing around it
                // beyond the initialized check and exception capture.
                manager.RelayPostUpdate();
            }
            catch (System.Exception ex)
            {
                AddException(owner, ex);
                hr = ex.HResult;
            }
        }
        return hr;
    }
    /// <summary>
    /// Relays the timer's pre-update notification.
    /// </summary>
    internal unsafe static int TimerEventHandlerOnPreUpdate(PaintDotNet.SystemLayer.Native.x86.Animation.CUIAnimationTimerEventHandlerCcw* ccw)
    {
        PaintDotNet.SystemLayer.Native.x86.ComponentModel.CFxErrorInfoObjectRefBase* owner = (PaintDotNet.SystemLayer.Native.x86.ComponentModel.CFxErrorInfoObjectRefBase*)((nint)ccw - 52);
        int hr = CheckInitialized(owner);
        if (hr >= 0)
        {
            PaintDotNet.SystemLayer.Native.x86.Animation.UIATimerEventManager manager = (PaintDotNet.SystemLayer.Native.x86.Animation.UIATimerEventManager)GetManagedObject(owner);
            try
            {
                // Pre-update is relayed with no data, mirroring the post-update callback above.
                manager.RelayPreUpdate();
            }
            catch (System.Exception ex)
            {
                AddException(owner, ex);
                hr = ex.HResult;
            }
        }
        return hr;
    }
    /// <summary>
    /// Relays a rendering-too-slow notification along with the measured frame rate.
    /// </summary>
    internal unsafe static int TimerEventHandlerOnRenderingTooSlow(PaintDotNet.SystemLayer.Native.x86.Animation.CUIAnimationTimerEventHandlerCcw* ccw, uint framesPerSecond)
    {
        PaintDotNet.SystemLayer.Native.x86.ComponentModel.CFxErrorInfoObjectRefBase* owner = (PaintDotNet.SystemLayer.Native.x86.ComponentModel.CFxErrorInfoObjectRefBase*)((nint)ccw - 52);
        int hr = CheckInitialized(owner);
        if (hr >= 0)
        {
            PaintDotNet.SystemLayer.Native.x86.Animation.UIATimerEventManager manager = (PaintDotNet.SystemLayer.Native.x86.Animation.UIATimerEventManager)GetManagedObject(owner);
            try
            {
                // The frame rate is passed on unchanged as an unsigned count.
                manager.RelayRenderingTooSlow(framesPerSecond);
            }
            catch (System.Exception ex)
            {
                AddException(owner, ex);
                hr = ex.HResult;
            }
        }
        return hr;
    }
    /// <summary>
    /// Both variable handler wrappers tear down through the same single cast to the object-ref
    /// base.
    /// </summary>
    internal unsafe static void DestructVariableChangeHandlerCcw(PaintDotNet.SystemLayer.Native.x86.Animation.CUIAnimationVariableChangeHandlerCcw* ccw)
    {
        DestructObjectRefBase((PaintDotNet.SystemLayer.Native.x86.ComponentModel.CFxErrorInfoObjectRefBase*)ccw);
    }
    /// <summary>
    /// Relays a change to a floating-point animation variable, passing both the new and the
    /// previous value.
    /// </summary>
    internal unsafe static int VariableChangeHandlerOnValueChanged(PaintDotNet.SystemLayer.Native.x86.Animation.CUIAnimationVariableChangeHandlerCcw* ccw, IUIAnimationStoryboard* pStoryboard, IUIAnimationVariable* pVariable, double newValue, double previousValue)
    {
        PaintDotNet.SystemLayer.Native.x86.ComponentModel.CFxErrorInfoObjectRefBase* owner = (PaintDotNet.SystemLayer.Native.x86.ComponentModel.CFxErrorInfoObjectRefBase*)((nint)ccw - 52);
        int hr = CheckInitialized(owner);
        if (hr >= 0)
        {
            try
            {
                // Unlike the manager, storyboard and timer handlers, this callback fetches the
                // variable event manager inside the try. A target of the wrong type is therefore
                // recorded and returned as a code here.
                GetVariableEventManager(owner).RelayValueChanged(pStoryboard, pVariable, newValue, previousValue);
            }
            catch (System.Exception ex)
            {
                AddException(owner, ex);
                hr = ex.HResult;
            }
        }
        return hr;
    }
    internal unsafe static void DestructVariableIntegerChangeHandlerCcw(PaintDotNet.SystemLayer.Native.x86.Animation.CUIAnimationVariableIntegerChangeHandlerCcw* ccw)
    {
        DestructObjectRefBase((PaintDotNet.SystemLayer.Native.x86.ComponentModel.CFxErrorInfoObjectRefBase*)ccw);
    }
    /// <summary>
    /// Relays a change to an integer animation variable. This is the integer counterpart of
    /// VariableChangeHandlerOnValueChanged.
    /// </summary>
    internal unsafe static int VariableIntegerChangeHandlerOnIntegerValueChanged(PaintDotNet.SystemLayer.Native.x86.Animation.CUIAnimationVariableIntegerChangeHandlerCcw* ccw, IUIAnimationStoryboard* pStoryboard, IUIAnimationVariable* pVariable, int newValue, int previousValue)
    {
        PaintDotNet.SystemLayer.Native.x86.ComponentModel.CFxErrorInfoObjectRefBase* owner = (PaintDotNet.SystemLayer.Native.x86.ComponentModel.CFxErrorInfoObjectRefBase*)((nint)ccw - 52);
        int hr = CheckInitialized(owner);
        if (hr >= 0)
        {
            try
            {
                // The integer handler shares GetVariableEventManager with the double handler, so
                // both wrappers expect the same managed event manager type as their target.
                GetVariableEventManager(owner).RelayIntegerValueChanged(pStoryboard, pVariable, newValue, previousValue);
            }
            catch (System.Exception ex)
            {
                AddException(owner, ex);
                hr = ex.HResult;
            }
        }
        return hr;
    }
    /// <summary>
    /// Unchecked cast of the base's target: a null target yields null, and a target of another type
    /// throws an invalid cast to the caller.
    /// </summary>
    internal unsafe static PaintDotNet.SystemLayer.Native.x86.Animation.UIAVariableEventManager GetVariableEventManager(PaintDotNet.SystemLayer.Native.x86.ComponentModel.CFxErrorInfoObjectRefBase* objectRef)
    {
        return (PaintDotNet.SystemLayer.Native.x86.Animation.UIAVariableEventManager)GetManagedObject(objectRef);
    }
    /// <summary>
    /// Returns the character pointer held 4 bytes into the pinned-string record, without any check.
    /// </summary>
    internal unsafe static char* PinStrGetPointer(PaintDotNet.cli.pin_str* pinStr)
    {
        // The record is read at a raw 4-byte offset, which matches a 32-bit pointer field. pinStr
        // itself is not checked for null.
        return *(char**)((nint)pinStr + 4);
    }
    /// <summary>
    /// Returns the same pointer as PinStrGetPointer, but only when the flag byte at offset 12 is
    /// zero. A nonzero flag means the buffer must not be written through, so this throws instead.
    /// </summary>
    internal unsafe static char* PinStrGetMutablePointer(PaintDotNet.cli.pin_str* pinStr)
    {
        // The whole byte at offset 12 is tested, so any nonzero value counts as read-only and
        // blocks the mutable pointer.
        if (*(byte*)((nint)pinStr + 12) != 0)
        {
            // The exception carries no message, so callers see only its type.
            throw new System.InvalidOperationException();
        }
        return *(char**)((nint)pinStr + 4);
    }
    /// <summary>
    /// Fetches the managed object behind a dynamic wrapper from the handle slot at offset 12. It
    /// always reports success.
    /// </summary>
    internal unsafe static int DynamicCcwGetObject(PaintDotNet.SystemLayer.Native.x86.ComponentModel.CDynamicCcw* ccw, ref object @object)
    {
        // The wrapper keeps its managed object in a GC handle 12 bytes in. A handle whose target
        // has been cleared yields null while the method still returns success.
        @object = ObjectHandleSlotGetTarget((ObjectHandleSlot*)((nint)ccw + 12));
        return 0;
    }
    /// <summary>
    /// Increments the wrapper's reference count at offset 4 while holding the holder's lock. It
    /// returns the count after the increment.
    /// </summary>
    internal unsafe static uint DynamicCcwAddRef(PaintDotNet.SystemLayer.Native.x86.ComponentModel.CDynamicCcw* ccw)
    {
        // The holder is fetched from the slot again for Unlock in the finally block, so the lock
        // is released even if the increment throws.
        DynamicCcwHolderSlotGetTarget((DynamicCcwHolderSlot*)((nint)ccw + 8)).Lock();
        uint refCount;
        try
        {
            // The count is a plain 32-bit int at offset 4, changed with an ordinary increment.
            // Only callers that take the same holder lock are serialized with this update.
            int* refCountField = (int*)((nint)ccw + 4);
            *refCountField = *refCountField + 1;
            // The signed count is returned as unsigned, the form a COM AddRef result takes.
            refCount = (uint)(*refCountField);
        }
        finally
        {
            DynamicCcwHolderSlotGetTarget((DynamicCcwHolderSlot*)((nint)ccw + 8)).Unlock();
        }
        return refCount;
    }
    /// <summary>
    /// Appends an entry to a list laid out as first, last and end pointers at offsets 0, 4 and 8.
    /// </summary>
    internal unsafe static void CcwEntryListPushBack(CcwEntryList* list, PaintDotNet.SystemLayer.Native.x86.ComponentModel.CDynamicCcw.CcwEntry* entry)
    {
        // The last pointer is read as unsigned and then compared as signed against the end
        // pointer. Both views hold the same 32 bits, so the test is a plain pointer equality.
        uint last = (uint)(*(int*)((nint)list + 4));
        // When last differs from end there is spare capacity, so the entry is built in place.
        // Otherwise the storage is reallocated first.
        if ((int)last != *(int*)((nint)list + 8))
        {
            // With room to spare, the entry is handed to the unused-capacity helper together with
            // the list.
            CcwEntryListEmplaceBackWithUnusedCapacity(list, entry);
        }
        else
        {
            // At full capacity, the current last address goes to the reallocation helper together
            // with the entry.
            CcwEntryListEmplaceReallocate(list, last, entry);
        }
    }
    /// <summary>
    /// Releases the list's storage. Entries need no per-element cleanup here.
    /// </summary>
    internal unsafe static void DestructCcwEntryList(CcwEntryList* list)
    {
        // Destruction is only the tidy step, because the 20-byte entries get no per-element
        // destructor here.
        CcwEntryListTidy(list);
    }
    /// <summary>
    /// Turns the integer stored in the slot back into a GC handle and returns its target as an
    /// object ref. The slot must hold a handle allocated by GCHandleSlotAlloc.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal unsafe static PaintDotNet.ComponentModel.IObjectRef GCHandleSlotGetTarget(GCHandleSlot* slot)
    {
        // The slot stores the handle as a 32-bit integer, which matches IntPtr in a 32-bit
        // process. Converting a zero value to a GCHandle throws InvalidOperationException, so
        // reading a slot after GCHandleSlotFree fails instead of returning stale data.
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)new System.IntPtr(*(int*)slot);
        // A null target comes back as null. A target that is not an IObjectRef throws an invalid
        // cast.
        return (PaintDotNet.ComponentModel.IObjectRef)handle.Target;
    }
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal unsafe static GCHandleSlot* GCHandleSlotSetTarget(GCHandleSlot* slot, PaintDotNet.ComponentModel.IObjectRef target)
    {
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)new System.IntPtr(*(int*)slot);
        // Setting Target repoints the existing handle without allocating a new one, so the integer
        // stored in the slot does not change.
        handle.Target = target;
        return slot;
    }
    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal unsafe static void GCHandleSlotFree(GCHandleSlot* slot)
    {
        // Free releases the handle, and zeroing the slot afterwards makes any later get, set or
        // free on it throw, because a zero value cannot be turned back into a GCHandle.
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)new System.IntPtr(*(int*)slot);
        handle.Free();
        *(int*)slot = 0;
    }
    [System.Security.SecuritySafeCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal unsafe static GCHandleSlot* GCHandleSlotAlloc(GCHandleSlot* slot)
    {
        // Alloc with no type argument makes a Normal handle. It starts with no target, and
        // whatever is later stored through the set helper is kept alive by the handle until Free
        // runs.
        System.IntPtr handlePtr = (System.IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(null);
        *(void**)slot = handlePtr.ToPointer();
        return slot;
    }
    [System.Security.SecuritySafeCritical]
    internal unsafe static object ObjectHandleSlotGetTarget(ObjectHandleSlot* slot)
    {
        // Same slot format as the IObjectRef slot, but the target is returned as a plain object
        // with no cast, so any type may be stored and read back.
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)new System.IntPtr(*(int*)slot);
        return handle.Target;
    }
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal unsafe static ObjectHandleSlot* ObjectHandleSlotSetTarget(ObjectHandleSlot* slot, object target)
    {
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)new System.IntPtr(*(int*)slot);
        handle.Target = target;
        return slot;
    }
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal unsafe static void ObjectHandleSlotFree(ObjectHandleSlot* slot)
    {
        // Every slot kind is freed the same way: release the handle, then write zero so the slot
        // reads as empty.
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)new System.IntPtr(*(int*)slot);
        handle.Free();
        *(int*)slot = 0;
    }
    [System.Security.SecuritySafeCritical]
    internal unsafe static PaintDotNet.SystemLayer.Native.x86.ComponentModel.DynamicCcwHolder DynamicCcwHolderSlotGetTarget(DynamicCcwHolderSlot* slot)
    {
        // The holder slot is cast to DynamicCcwHolder on read. DynamicCcwAddRef depends on this
        // cast to reach Lock and Unlock, and a target of another type would throw there.
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)new System.IntPtr(*(int*)slot);
        return (PaintDotNet.SystemLayer.Native.x86.ComponentModel.DynamicCcwHolder)handle.Target;
    }
    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal unsafe static DynamicCcwHolderSlot* DynamicCcwHolderSlotSetTarget(DynamicCcwHolderSlot* slot, PaintDotNet.SystemLayer.Native.x86.ComponentModel.DynamicCcwHolder target)
    {
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)new System.IntPtr(*(int*)slot);
        handle.Target = target;
        return slot;
    }
    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal unsafe static void DynamicCcwHolderSlotFree(DynamicCcwHolderSlot* slot)
    {
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)new System.IntPtr(*(int*)slot);
        handle.Free();
        *(int*)slot = 0;
    }
    /// <summary>
    /// Picks the new capacity for a list of 20-byte entries: 1.5 times the old capacity, or the
    /// requested size if that is larger, capped at the element maximum. For example, capacity 10
    /// with request 12 gives 15, and with request 20 gives 20.
    /// </summary>
    internal unsafe static uint CcwEntryListCalculateGrowth(CcwEntryList* list, uint newSize)
    {
        // Capacity is the byte span from first to end divided by the 20-byte entry size. For
        // example, a span of 200 bytes gives 10 entries.
        uint oldCapacity = (uint)((*(int*)((nint)list + 8) - *(int*)list) / 20);
        // The shift halves with rounding down. Capacity 5 grows by 2 to 7, while capacity 1 grows
        // by 0 and leaves the requested size to decide.
        uint half = oldCapacity >> 1;
        // Checked before adding so that old plus half cannot go past the maximum; near the cap the
        // result is the cap itself.
        if (oldCapacity > 214748364u - half)
        {
            // Returning the cap here keeps every result within the count that AllocateCcwEntries
            // accepts without raising a bad-length error.
            return 214748364u;
        }
        uint geometric = half + oldCapacity;
        if (geometric >= newSize)
        {
            return geometric;
        }
        return newSize;
    }
    /// <summary>
    /// Allocates raw storage for count 20-byte entries. Nothing is constructed in it.
    /// </summary>
    internal unsafe static PaintDotNet.SystemLayer.Native.x86.ComponentModel.CDynamicCcw.CcwEntry* AllocateCcwEntries(std.CcwEntryAllocator* allocator, uint count)
    {
        // Counts above the maximum would overflow the 32-bit byte size, so they raise a bad-length
        // error before multiplying.
        if (count > 214748364u)
        {
            // The bound equals the cap in CcwEntryListCalculateGrowth, so any capacity that
            // function returns passes this check.
            ThrowBadArrayNewLength();
        }
        // At the bound, 214748364 times 20 is 4294967280, just under 2^32, so the multiplication
        // cannot wrap.
        uint bytes = count * 20u;
        void* block;
        // Blocks of 4096 bytes or more go through the aligned allocator. Smaller blocks use plain
        // new, and a zero-byte request returns null without allocating.
        if (bytes >= 4096u)
        {
            // Requests of 4096 bytes or more go through AllocateAligned, which returns a 32-byte
            // aligned address with the raw pointer stored just below it. The returned address is
            // therefore not the one @new handed out.
            block = AllocateAligned(bytes);
        }
        else if (bytes != 0u)
        {
            // Below 4096 bytes the block comes straight from @new and carries no hidden back
            // pointer.
            block = @new(bytes);
        }
        else
        {
            // A zero count yields a null block without calling any allocator.
            block = null;
        }
        return (PaintDotNet.SystemLayer.Native.x86.ComponentModel.CDynamicCcw.CcwEntry*)block;
    }
    /// <summary>
    /// The following destroy helpers reinterpret the ATL object as its wrapper and run the matching
    /// wrapper destructor.
    /// </summary>
    internal unsafe static void DestructInterpolatorCcwObject(ATL.InterpolatorCcwObject* comObject)
    {
        // The cast keeps the address, so the ATL object and the wrapper it contains start at the
        // same place.
        DestructInterpolatorCcw((PaintDotNet.SystemLayer.Native.x86.Animation.CUIAnimationInterpolatorCcw*)comObject);
    }
    internal unsafe static void DestructTransformCcwObject(ATL.TransformCcwObject* comObject)
    {
        // Transform teardown runs three layers: DestructTransformCcw calls
        // DestructTransformNodeCcw, which calls DestructObjectRefBase.
        DestructTransformCcw((PaintDotNet.SystemLayer.Native.x86.Direct2D1.CTransformCcw*)comObject);
    }
    internal unsafe static void DestructTransformNodeCcwObject(ATL.TransformNodeCcwObject* comObject)
    {
        DestructTransformNodeCcw((PaintDotNet.SystemLayer.Native.x86.Direct2D1.CTransformNodeCcw*)comObject);
    }
    internal unsafe static void DestructTessellationSinkCcwObject(ATL.TessellationSinkCcwObject* comObject)
    {
        // The tessellation sink, stream and bitmap lock wrappers sit directly on the object-ref
        // base, so their destroy path is one cast and one call.
        DestructTessellationSinkCcw((PaintDotNet.SystemLayer.Native.x86.Direct2D1.CTessellationSinkCcw*)comObject);
    }
    internal unsafe static void DestructEffectImplCcwObject(ATL.EffectImplCcwObject* comObject)
    {
        DestructEffectImplCcw((PaintDotNet.SystemLayer.Native.x86.Direct2D1.CEffectImplCcw*)comObject);
    }
    internal unsafe static void DestructSourceTransformCcwObject(ATL.SourceTransformCcwObject* comObject)
    {
        // The source transform goes down the same layers as the transform: source transform,
        // transform, transform node, then the object-ref base.
        DestructSourceTransformCcw((PaintDotNet.SystemLayer.Native.x86.Direct2D1.CSourceTransformCcw*)comObject);
    }
    internal unsafe static void DestructDrawTransformCcwObject(ATL.DrawTransformCcwObject* comObject)
    {
        DestructDrawTransformCcw((PaintDotNet.SystemLayer.Native.x86.Direct2D1.CDrawTransformCcw*)comObject);
    }
    internal unsafe static void DestructSimplifiedGeometrySinkCcwObject(ATL.SimplifiedGeometrySinkCcwObject* comObject)
    {
        // The simplified geometry sink sits directly on the object-ref base, and the full geometry
        // sink adds one more layer above it.
        DestructSimplifiedGeometrySinkCcw((PaintDotNet.SystemLayer.Native.x86.Direct2D1.CSimplifiedGeometrySinkCcw*)comObject);
    }
    internal unsafe static void DestructGeometrySinkCcwObject(ATL.GeometrySinkCcwObject* comObject)
    {
        // DestructGeometrySinkCcw passes through DestructSimplifiedGeometrySinkCcw before reaching
        // the base.
        DestructGeometrySinkCcw((PaintDotNet.SystemLayer.Native.x86.Direct2D1.CGeometrySinkCcw*)comObject);
    }
    internal unsafe static void DestructStreamCcwObject(ATL.StreamCcwObject* comObject)
    {
        DestructStreamCcw((PaintDotNet.SystemLayer.Native.x86.ComponentModel.CStreamCcw*)comObject);
    }
    internal unsafe static void DestructBitmapCcwObject(ATL.BitmapCcwObject* comObject)
    {
        // Bitmap teardown goes through the bitmap source layer, then the object-ref base.
        DestructBitmapCcw((PaintDotNet.SystemLayer.Native.x86.Imaging.CBitmapCcw*)comObject);
    }
    internal unsafe static void DestructBitmapSourceCcwObject(ATL.BitmapSourceCcwObject* comObject)
    {
        DestructBitmapSourceCcw((PaintDotNet.SystemLayer.Native.x86.Imaging.CBitmapSourceCcw*)comObject);
    }
    internal unsafe static void DestructBitmapLockCcwObject(ATL.BitmapLockCcwObject* comObject)
    {
        DestructBitmapLockCcw((PaintDotNet.SystemLayer.Native.x86.Imaging.CBitmapLockCcw*)comObject);
    }
    /// <summary>
    /// Each object root sets up its critical section 24 bytes into the root. All roots below share
    /// this layout and the same helper.
    /// </summary>
    internal unsafe static int InterpolatorCcwObjectRootInitialConstruct(ATL.InterpolatorCcwObjectRoot* objectRoot)
    {
        // Every root type here uses the same 24-byte distance. InitialConstructCriticalSection
        // then sets its flag 24 bytes past the section, so the flag sits 48 bytes into the root.
        return InitialConstructCriticalSection((ATL.CComSafeDeleteCriticalSection*)((nint)objectRoot + 24));
    }
    internal unsafe static int TransformCcwObjectRootInitialConstruct(ATL.TransformCcwObjectRoot* objectRoot)
    {
        return InitialConstructCriticalSection((ATL.CComSafeDeleteCriticalSection*)((nint)objectRoot + 24));
    }
    internal unsafe static int TransformNodeCcwObjectRootInitialConstruct(ATL.TransformNodeCcwObjectRoot* objectRoot)
    {
        return InitialConstructCriticalSection((ATL.CComSafeDeleteCriticalSection*)((nint)objectRoot + 24));
    }
    internal unsafe static int TessellationSinkCcwObjectRootInitialConstruct(ATL.TessellationSinkCcwObjectRoot* objectRoot)
    {
        return InitialConstructCriticalSection((ATL.CComSafeDeleteCriticalSection*)((nint)objectRoot + 24));
    }
    internal unsafe static int EffectImplCcwObjectRootInitialConstruct(ATL.EffectImplCcwObjectRoot* objectRoot)
    {
        return InitialConstructCriticalSection((ATL.CComSafeDeleteCriticalSection*)((nint)objectRoot + 24));
    }
    internal unsafe static int SourceTransformCcwObjectRootInitialConstruct(ATL.SourceTransformCcwObjectRoot* objectRoot)
    {
        return InitialConstructCriticalSection((ATL.CComSafeDeleteCriticalSection*)((nint)objectRoot + 24));
    }
    internal unsafe static int DrawTransformCcwObjectRootInitialConstruct(ATL.DrawTransformCcwObjectRoot* objectRoot)
    {
        return InitialConstructCriticalSection((ATL.CComSafeDeleteCriticalSection*)((nint)objectRoot + 24));
    }
    internal unsafe static int SimplifiedGeometrySinkCcwObjectRootInitialConstruct(ATL.SimplifiedGeometrySinkCcwObjectRoot* objectRoot)
    {
        return InitialConstructCriticalSection((ATL.CComSafeDeleteCriticalSection*)((nint)objectRoot + 24));
    }
    internal unsafe static int GeometrySinkCcwObjectRootInitialConstruct(ATL.GeometrySinkCcwObjectRoot* objectRoot)
    {
        return InitialConstructCriticalSection((ATL.CComSafeDeleteCriticalSection*)((nint)objectRoot + 24));
    }
    internal unsafe static int StreamCcwObjectRootInitialConstruct(ATL.StreamCcwObjectRoot* objectRoot)
    {
        return InitialConstructCriticalSection((ATL.CComSafeDeleteCriticalSection*)((nint)objectRoot + 24));
    }
    internal unsafe static int BitmapCcwObjectRootInitialConstruct(ATL.BitmapCcwObjectRoot* objectRoot)
    {
        return InitialConstructCriticalSection((ATL.CComSafeDeleteCriticalSection*)((nint)objectRoot + 24));
    }
    internal unsafe static int BitmapSourceCcwObjectRootInitialConstruct(ATL.BitmapSourceCcwObjectRoot* objectRoot)
    {
        return InitialConstructCriticalSection((ATL.CComSafeDeleteCriticalSection*)((nint)objectRoot + 24));
    }
    internal unsafe static int BitmapLockCcwObjectRootInitialConstruct(ATL.BitmapLockCcwObjectRoot* objectRoot)
    {
        // Each root's result is InitialConstructCriticalSection's, so a root reports zero or the
        // initialization failure code and nothing else.
        return InitialConstructCriticalSection((ATL.CComSafeDeleteCriticalSection*)((nint)objectRoot + 24));
    }
    /// <summary>
    /// Initializes the critical section and, only on success, sets the flag byte 24 bytes in to
    /// record that the section now exists. The flag must stay clear on failure so cleanup does not
    /// delete a section that was never created.
    /// </summary>
    private unsafe static int InitialConstructCriticalSection(ATL.CComSafeDeleteCriticalSection* criticalSection)
    {
        // Any failure here has already been converted to an HRESULT by
        // InitializeComCriticalSection, so it can be returned as is.
        int hr = InitializeComCriticalSection((ATL.CComCriticalSection*)criticalSection);
        if (hr >= 0)
        {
            *(sbyte*)((nint)criticalSection + 24) = 1;
        }
        // Any success code is reduced to exactly zero; a failure code is passed through unchanged.
        if (hr < 0)
        {
            return hr;
        }
        return 0;
    }
    internal unsafe static void DestructEmptyComObject(ATL.EmptyComObject* comObject)
    {
    }
    internal unsafe static void DestructComObjectRootBase(ATL.CComObjectRootBase* objectRoot)
    {
    }
    /// <summary>
    /// Allocates a block aligned to 32 bytes by over-allocating 35 bytes: up to 31 bytes of padding
    /// plus 4 bytes for a back pointer. The raw pointer is stored in the 4 bytes just before the
    /// aligned address so the block can later be freed from it. For example, raw 0x1004 plus 35 is
    /// 0x1027, which rounds down to 0x1020, and 0x1004 is written at 0x101C.
    /// </summary>
    internal unsafe static void* AllocateAligned(uint bytes)
    {
        // For example, bytes 0xFFFFFFF0 plus 35 wraps to 0x13, which is not greater than bytes, so
        // the check catches the wrap.
        uint total = bytes + 35u;
        // If adding the overhead wraps the 32-bit size around, the request is rejected as a bad
        // length.
        if (total <= bytes)
        {
            ThrowBadArrayNewLength();
        }
        // The pointer is handled as a 32-bit unsigned number so the alignment can be done with
        // integer masking.
        uint raw = (uint)@new(total);
        // A null result from new goes to the runtime's invalid-parameter handler. The null return
        // after it is only reached if that handler returns.
        if (raw != 0u)
        {
            // 4294967264 has its low five bits clear, so the AND rounds down to a multiple of 32.
            // Raw plus 35 rounded down is at least raw plus 4, so the 4-byte back slot always lies
            // inside the block. Because aligned is at most raw plus 35, the aligned block of bytes
            // ends no later than raw plus total.
            void* aligned = (void*)((raw + 35u) & 4294967264u);
            *(int*)((nint)aligned - 4) = (int)raw;
            return aligned;
        }
        _invalid_parameter_noinfo_noreturn();
        return null;
    }
    /// <summary>
    /// Compares two GUIDs byte by byte over all 16 bytes. It stops at the first difference and
    /// returns 1 only when every byte matches.
    /// </summary>
    internal unsafe static int IsEqualGUID(_GUID* rguid1, _GUID* rguid2)
    {
        byte* left = (byte*)rguid1;
        byte* right = (byte*)rguid2;
        // The counter starts at 16, and the loop returns 1 when a matching byte is seen with the
        // counter at 1, which is the 16th byte. For example, GUIDs that differ only in the last
        // byte run 16 comparisons and return 0.
        uint remaining = 16u;
        while (*left == *right)
        {
            if (remaining == 1u)
            {
                return 1;
            }
            remaining = remaining - 1u;
            left++;
            right++;
        }
        return 0;
    }
    /// <summary>
    /// Detaches the managed target. The target is disposed first only when the flag byte at offset
    /// 41 is set, which marks the wrapper as owning its target.
    /// </summary>
    internal unsafe static void UninitializeObjectRef(PaintDotNet.SystemLayer.Native.x86.ComponentModel.CFxErrorInfoObjectRefBase* objectRef)
    {
        // Offset 41 holds the ownership flag. When it is clear the target is only detached and
        // never disposed, so its lifetime stays with whoever else holds it.
        if (*(byte*)((nint)objectRef + 41) != 0)
        {
            // The target is read through the handle at offset 44, the same slot GetManagedObject
            // reads.
            object target = ObjectHandleSlotGetTarget((ObjectHandleSlot*)((nint)objectRef + 44));
            // The target is assumed non-null here; GetType on a null target would throw.
            if (typeof(System.IDisposable).IsAssignableFrom(target.GetType()))
            {
                System.IDisposable disposable = (System.IDisposable)target;
                if (disposable != null)
                {
                    // Dispose runs before the flag and the handle are cleared. An exception from
                    // it leaves the base still marked initialized and still pointing at the
                    // target.
                    disposable.Dispose();
                }
            }
        }
        *(sbyte*)((nint)objectRef + 40) = 0;
        // The handle itself stays allocated with a null target, and only a later
        // ObjectHandleSlotFree releases it.
        ObjectHandleSlotSetTarget((ObjectHandleSlot*)((nint)objectRef + 44), null);
    }
    /// <summary>
    /// Reports the not-initialized failure code instead of throwing when the flag byte at offset 40
    /// is clear. On success it returns the handle target through the ref parameter.
    /// </summary>
    internal unsafe static int GetManagedObject(PaintDotNet.SystemLayer.Native.x86.ComponentModel.CFxErrorInfoObjectRefBase* objectRef, ref object @object)
    {
        // Same flag test as CheckInitialized. On failure @object keeps whatever value the caller
        // passed in.
        if (*(byte*)((nint)objectRef + 40) == 0)
        {
            return -2146233079;
        }
        @object = ObjectHandleSlotGetTarget((ObjectHandleSlot*)((nint)objectRef + 44));
        return 0;
    }
    /// <summary>
    /// Collapses the recorded exceptions under the owner's lock. It returns null for none, the
    /// single exception itself, or one AggregateException that wraps a list.
    /// </summary>
    internal unsafe static System.Exception GetAccumulatedException(PaintDotNet.SystemLayer.Native.x86.ComponentModel.CFxErrorInfoObjectRefBase* objectRef)
    {
        // The lock at offset 12 is the same one AddException and ClearExceptions take, so the slot
        // at 48 is never read while one of those methods is changing it.
        EnterCriticalSection((_RTL_CRITICAL_SECTION*)((nint)objectRef + 12));
        try
        {
            object exceptions = ObjectHandleSlotGetTarget((ObjectHandleSlot*)((nint)objectRef + 48));
            if (exceptions == null)
            {
                // Returning from inside the try still runs the finally, so the lock is released on
                // every path, including the internal-error throw.
                return null;
            }
            if (typeof(System.Exception).IsAssignableFrom(exceptions.GetType()))
            {
                // A single recorded exception is returned as is, not wrapped, so callers see its
                // own type and HResult.
                return (System.Exception)exceptions;
            }
            if (typeof(System.Collections.Generic.IList<System.Exception>).IsAssignableFrom(exceptions.GetType()))
            {
                System.Collections.Generic.IList<System.Exception> list = (System.Collections.Generic.IList<System.Exception>)exceptions;
                // Two or more recorded exceptions come back wrapped in a new AggregateException on
                // each call, while the slot keeps holding the list.
                return new System.AggregateException("Multiple exceptions encountered while using custom COM Callable Wrapper", list);
            }
            // The slot is expected to hold only null, one exception or a list of exceptions.
            // Anything else is reported as an internal error.
            throw new PaintDotNet.InternalErrorException();
        }
        finally
        {
            LeaveCriticalSection((_RTL_CRITICAL_SECTION*)((nint)objectRef + 12));
        }
    }
    /// <summary>
    /// Drops all recorded exceptions at once, under the same lock used for reading them.
    /// </summary>
    internal unsafe static void ClearExceptions(PaintDotNet.SystemLayer.Native.x86.ComponentModel.CFxErrorInfoObjectRefBase* objectRef)
    {
        // Clearing sets the slot's target to null but keeps its handle, so AddException can record
        // again afterwards without allocating a new handle.
        _RTL_CRITICAL_SECTION* criticalSection = (_RTL_CRITICAL_SECTION*)((nint)objectRef + 12);
        EnterCriticalSection(criticalSection);
        ObjectHandleSlotSetTarget((ObjectHandleSlot*)((nint)objectRef + 48), null);
        LeaveCriticalSection(criticalSection);
    }
    /// <summary>
    /// Returns the handle target without checking the initialized flag. Callers that need the check
    /// call CheckInitialized or VerifyInitialized first.
    /// </summary>
    internal unsafe static object GetManagedObject(PaintDotNet.SystemLayer.Native.x86.ComponentModel.CFxErrorInfoObjectRefBase* objectRef)
    {
        // Offset 44 holds the handle of the managed target. Every typed getter here, such as
        // GetStream or GetBitmap, goes through this read.
        return ObjectHandleSlotGetTarget((ObjectHandleSlot*)((nint)objectRef + 44));
    }
    /// <summary>
    /// Hook for extra setup after a target is attached. Here it always succeeds.
    /// </summary>
    internal unsafe static int OnInitializeObject(PaintDotNet.SystemLayer.Native.x86.ComponentModel.CFxErrorInfoObjectRefBase* objectRef)
    {
        // StreamCcwOnInitialize ends by calling this, so its zero becomes the stream wrapper's
        // result once the read/write check passes.
        return 0;
    }
    /// <summary>
    /// Non-throwing guard for native entry points: returns a failure code when the flag byte at
    /// offset 40 is clear, and zero otherwise.
    /// </summary>
    internal unsafe static int CheckInitialized(PaintDotNet.SystemLayer.Native.x86.ComponentModel.CFxErrorInfoObjectRefBase* objectRef)
    {
        // A zero byte at offset 40 means no managed target is attached; UninitializeObjectRef
        // writes that zero.
        if (*(byte*)((nint)objectRef + 40) == 0)
        {
            return -2146233079;
        }
        return 0;
    }
    /// <summary>
    /// Throwing guard for use inside try blocks, so the failure goes through the normal exception
    /// capture.
    /// </summary>
    internal unsafe static void VerifyInitialized(PaintDotNet.SystemLayer.Native.x86.ComponentModel.CFxErrorInfoObjectRefBase* objectRef)
    {
        // Unlike CheckInitialized this throws. Callbacks that use it inside their try report the
        // InvalidOperationException's HResult instead of the not-initialized code, and they record
        // the exception on the owner.
        if (*(byte*)((nint)objectRef + 40) == 0)
        {
            throw new System.InvalidOperationException("This object is not initialized.");
        }
    }
    /// <summary>
    /// Records an exception without losing earlier ones. The slot grows from null to a single
    /// exception to a list of two, and later exceptions are appended to that list.
    /// </summary>
    internal unsafe static void AddException(PaintDotNet.SystemLayer.Native.x86.ComponentModel.CFxErrorInfoObjectRefBase* objectRef, System.Exception newException)
    {
        EnterCriticalSection((_RTL_CRITICAL_SECTION*)((nint)objectRef + 12));
        try
        {
            ObjectHandleSlot* exceptionsSlot = (ObjectHandleSlot*)((nint)objectRef + 48);
            // The slot holds one of three shapes: nothing, one exception, or a list of exceptions.
            // Each branch below handles one shape.
            object exceptions = ObjectHandleSlotGetTarget(exceptionsSlot);
            if (exceptions == null)
            {
                // The first exception is stored by itself, and no list is allocated for it.
                ObjectHandleSlotSetTarget(exceptionsSlot, newException);
            }
            else if (typeof(System.Exception).IsAssignableFrom(exceptions.GetType()))
            {
                System.Exception existing = (System.Exception)exceptions;
                // The second exception promotes the slot to a list that starts with the first
                // exception. This keeps the order in which they occurred.
                System.Collections.Generic.List<System.Exception> list = new System.Collections.Generic.List<System.Exception>(2);
                list.Add(existing);
                list.Add(newException);
                // The list replaces the single exception in the slot, so every later call takes
                // the list branch.
                ObjectHandleSlotSetTarget(exceptionsSlot, list);
            }
            else if (typeof(System.Collections.Generic.IList<System.Exception>).IsAssignableFrom(exceptions.GetType()))
            {
                ((System.Collections.Generic.IList<System.Exception>)exceptions).Add(newException);
            }
            else
            {
                // Any other slot content throws out of AddException, and the finally still
                // releases the lock first.
                throw new PaintDotNet.InternalErrorException("m_exceptions was neither nullptr nor an instance of either Exception or IList<Exception>");
            }
        }
        finally
        {
            LeaveCriticalSection((_RTL_CRITICAL_SECTION*)((nint)objectRef + 12));
        }
    }
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecuritySafeCritical]
    internal unsafe static ObjectHandleSlot* ObjectHandleSlotAlloc(ObjectHandleSlot* slot)
    {
        // Same allocation as GCHandleSlotAlloc: a Normal handle with no target, whose integer
        // value is written into the slot.
        System.IntPtr handlePtr = (System.IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(null);
        *(void**)slot = handlePtr.ToPointer();
        return slot;
    }
    internal unsafe static void DestructComCriticalSection(ATL.CComCriticalSection* criticalSection)
    {
    }
    /// <summary>
    /// Scans this assembly for COM object-ref types, leaving out proxy types. The result is a fresh
    /// list on each call.
    /// </summary>
    internal static System.Collections.Generic.IEnumerable<System.Type> GetComObjectRefTypes()
    {
        // Scanning starts from the assembly that declares AssemblyServices, so only types defined
        // there are considered.
        System.Type[] types = typeof(PaintDotNet.SystemLayer.Native.x86.AssemblyServices).Assembly.GetTypes();
        System.Collections.Generic.List<System.Type> result = new System.Collections.Generic.List<System.Type>();
        for (int i = 0; i < types.Length; i++)
        {
            System.Type type = types[i];
            // IsAssignableFrom is also true when the type is ComObjectRef itself or an abstract
            // subclass. Those are kept as well, provided they are declared in that assembly and do
            // not implement the proxy interface.
            if (typeof(PaintDotNet.SystemLayer.Native.x86.ComponentModel.ComObjectRef).IsAssignableFrom(type) && !typeof(PaintDotNet.ComponentModel.IObjectRefProxy).IsAssignableFrom(type))
            {
                result.Add(type);
            }
        }
        return result;
    }
    /// <summary>
    /// Starts a COM pointer holder as null, so releasing it before it is assigned does nothing.
    /// </summary>
    internal unsafe static ATL.ComPtrHolder* ConstructComPtrHolder(ATL.ComPtrHolder* holder)
    {
        *(int*)holder = 0;
        return holder;
    }
    internal unsafe static PaintDotNet.SystemLayer.Native.x86.ComponentModel.CStreamCcw* ConstructStreamCcw(PaintDotNet.SystemLayer.Native.x86.ComponentModel.CStreamCcw* ccw)
    {
        // The stream wrapper sits directly on the object-ref base, so construction is one cast and
        // one call.
        ConstructObjectRefBase((PaintDotNet.SystemLayer.Native.x86.ComponentModel.CFxErrorInfoObjectRefBase*)ccw);
        return ccw;
    }
    internal unsafe static void DestructStreamCcw(PaintDotNet.SystemLayer.Native.x86.ComponentModel.CStreamCcw* ccw)
    {
        DestructObjectRefBase((PaintDotNet.SystemLayer.Native.x86.ComponentModel.CFxErrorInfoObjectRefBase*)ccw);
    }
    /// <summary>
    /// Rejects a stream that can neither read nor write with an invalid-argument code, before the
    /// normal initialization hook runs.
    /// </summary>
    internal unsafe static int StreamCcwOnInitialize(PaintDotNet.SystemLayer.Native.x86.ComponentModel.CStreamCcw* ccw)
    {
        // Initialization receives the wrapper pointer itself, so the base is reached with a plain
        // cast rather than the 52-byte step the stream callbacks use.
        PaintDotNet.SystemLayer.Native.x86.ComponentModel.CFxErrorInfoObjectRefBase* objectRef = (PaintDotNet.SystemLayer.Native.x86.ComponentModel.CFxErrorInfoObjectRefBase*)ccw;
        // The target is read without the initialized check and cast straight to Stream. A
        // non-Stream target throws an invalid cast here instead of returning a code.
        System.IO.Stream stream = (System.IO.Stream)GetManagedObject(objectRef);
        // A read-only or write-only stream passes. Only a stream that supports neither reading nor
        // writing is refused.
        if (!stream.CanRead && !stream.CanWrite)
        {
            return -2147024809;
        }
        return OnInitializeObject(objectRef);
    }
    /// <summary>
    /// Maps commit to Flush on the managed stream. The commit flags are not used.
    /// </summary>
    internal unsafe static int StreamCcwCommit(PaintDotNet.SystemLayer.Native.x86.ComponentModel.CStreamCcw* ccw, uint grfCommitFlags)
    {
        // Commit recovers its owner 52 bytes back from the stream interface pointer.
        PaintDotNet.SystemLayer.Native.x86.ComponentModel.CFxErrorInfoObjectRefBase* owner = (PaintDotNet.SystemLayer.Native.x86.ComponentModel.CFxErrorInfoObjectRefBase*)((nint)ccw - 52);
        int hr = 0;
        try
        {
            // An uninitialized wrapper fails here through the throwing guard, before Flush is
            // reached.
            VerifyInitialized(owner);
            GetStream(owner).Flush();
        }
        catch (System.Exception ex)
        {
            AddException(owner, ex);
            hr = ex.HResult;
        }
        return hr;
    }
    /// <summary>
    /// Revert, region locking and cloning are not offered by this wrapper. Each of them always
    /// returns the same not-implemented storage code.
    /// </summary>
    internal unsafe static int StreamCcwRevert(PaintDotNet.SystemLayer.Native.x86.ComponentModel.CStreamCcw* ccw)
    {
        return -2147287039;
    }
    internal unsafe static int StreamCcwLockRegion(PaintDotNet.SystemLayer.Native.x86.ComponentModel.CStreamCcw* ccw, _ULARGE_INTEGER libOffset, _ULARGE_INTEGER cb, uint dwLockType)
    {
        return -2147287039;
    }
    internal unsafe static int StreamCcwUnlockRegion(PaintDotNet.SystemLayer.Native.x86.ComponentModel.CStreamCcw* ccw, _ULARGE_INTEGER libOffset, _ULARGE_INTEGER cb, uint dwLockType)
    {
        return -2147287039;
    }
    /// <summary>
    /// Clone writes nothing to ppstm, so the caller's slot keeps its prior value.
    /// </summary>
    internal unsafe static int StreamCcwClone(PaintDotNet.SystemLayer.Native.x86.ComponentModel.CStreamCcw* ccw, IStream** ppstm)
    {
        return -2147287039;
    }
    internal unsafe static System.IO.Stream GetStream(PaintDotNet.SystemLayer.Native.x86.ComponentModel.CFxErrorInfoObjectRefBase* objectRef)
    {
        // Unchecked cast of the base's target to Stream, shared by the stream callbacks.
        return (System.IO.Stream)GetManagedObject(objectRef);
    }
    /// <summary>
    /// Releases whatever the variant holds through VariantClear.
    /// </summary>
    internal unsafe static void DestructComVariant(ATL.CComVariant* variant)
    {
        // VariantClear's own return code is not passed on, since this destructor has no return
        // value.
        VariantClear((tagVARIANT*)variant);
    }
    /// <summary>
    /// The draw transform wrapper is built as a transform, which in turn is built as a transform
    /// node over the object-ref base.
    /// </summary>
    internal unsafe static PaintDotNet.SystemLayer.Native.x86.Direct2D1.CDrawTransformCcw* ConstructDrawTransformCcw(PaintDotNet.SystemLayer.Native.x86.Direct2D1.CDrawTransformCcw* ccw)
    {
        ConstructTransformCcw((PaintDotNet.SystemLayer.Native.x86.Direct2D1.CTransformCcw*)ccw);
        return ccw;
    }
    internal unsafe static void DestructDrawTransformCcw(PaintDotNet.SystemLayer.Native.x86.Direct2D1.CDrawTransformCcw* ccw)
    {
        DestructTransformCcw((PaintDotNet.SystemLayer.Native.x86.Direct2D1.CTransformCcw*)ccw);
    }
    /// <summary>
    /// The following draw-transform methods forward to the shared transform implementation through
    /// a pointer cast.
    /// </summary>
    internal unsafe static uint DrawTransformGetInputCount(PaintDotNet.SystemLayer.Native.x86.Direct2D1.CDrawTransformCcw* ccw)
    {
        // Each forwarded call keeps the pointer unchanged, so the transform helpers compute their
        // owners from the draw transform's own interface pointer.
        return TransformGetInputCount((PaintDotNet.SystemLayer.Native.x86.Direct2D1.CTransformCcw*)ccw);
    }
    internal unsafe static int DrawTransformMapOutputRectToInputRects(PaintDotNet.SystemLayer.Native.x86.Direct2D1.CDrawTransformCcw* ccw, tagRECT* pOutputRect, tagRECT* pInputRects, uint inputRectsCount)
    {
        // TransformMapOutputRectToInputRects steps back 56 bytes from this same pointer to find
        // the owner.
        return TransformMapOutputRectToInputRects((PaintDotNet.SystemLayer.Native.x86.Direct2D1.CTransformCcw*)ccw, pOutputRect, pInputRects, inputRectsCount);
    }
    internal unsafe static int DrawTransformMapInputRectsToOutputRect(PaintDotNet.SystemLayer.Native.x86.Direct2D1.CDrawTransformCcw* ccw, tagRECT* pInputRects, tagRECT* pInputOpaqueSubRects, uint inputRectCount, tagRECT* pOutputRect, tagRECT* pOutputOpaqueSubRect)
    {
        return TransformMapInputRectsToOutputRect((PaintDotNet.SystemLayer.Native.x86.Direct2D1.CTransformCcw*)ccw, pInputRects, pInputOpaqueSubRects, inputRectCount, pOutputRect, pOutputOpaqueSubRect);
    }
    internal unsafe static int DrawTransformMapInvalidRect(PaintDotNet.SystemLayer.Native.x86.Direct2D1.CDrawTransformCcw* ccw, uint inputIndex, tagRECT invalidInputRect, tagRECT* pInvalidOutputRect)
    {
        return TransformMapInvalidRect((PaintDotNet.SystemLayer.Native.x86.Direct2D1.CTransformCcw*)ccw, inputIndex, invalidInputRect, pInvalidOutputRect);
    }
    /// <summary>
    /// Passes the native draw info to the managed transform as a temporary object ref, which is
    /// freed after the call.
    /// </summary>
    internal unsafe static int DrawTransformSetDrawInfo(PaintDotNet.SystemLayer.Native.x86.Direct2D1.CDrawTransformCcw* ccw, ID2D1DrawInfo* pDrawInfo)
    {
        // This interface sits 60 bytes past its owner, unlike the 52-byte offset used by most
        // wrappers.
        PaintDotNet.SystemLayer.Native.x86.ComponentModel.CFxErrorInfoObjectRefBase* owner = (PaintDotNet.SystemLayer.Native.x86.ComponentModel.CFxErrorInfoObjectRefBase*)((nint)ccw - 60);
        // Declared outside the try so the inner finally can free it. It starts null in case
        // wrapping fails.
        PaintDotNet.Direct2D1.IDrawInfo drawInfo = null;
        try
        {
            // No initialized check runs first. The transform is read straight from the handle, and
            // a target of the wrong type throws here and lands in the catch.
            PaintDotNet.Direct2D1.IDrawTransform transform = GetDrawTransform(owner);
            // Wraps the native draw info in a managed object ref. If wrapping throws, drawInfo
            // stays null and nothing needs freeing.
            drawInfo = PaintDotNet.SystemLayer.Native.x86.NativeConversions.CreateObjectRef<PaintDotNet.Direct2D1.IDrawInfo>((IUnknown*)pDrawInfo);
            // The draw info is tied to the same factory as the transform before the transform sees
            // it.
            PaintDotNet.SystemLayer.Native.x86.Direct2D1.D2DEffectAuthorObject.EnsureBoundToStapledFactory(drawInfo, transform);
            try
            {
                transform.SetDrawInfo(drawInfo);
            }
            finally
            {
                // The temporary ref is freed even if SetDrawInfo throws, and the exception then
                // goes to the outer handler.
                PaintDotNet.DisposableUtil.Free<PaintDotNet.Direct2D1.IDrawInfo>(ref drawInfo);
            }
        }
        catch (System.Exception ex)
        {
            // Debug.Assert(false) only has effect in builds that define DEBUG, where it flags
            // every failure in this callback before the failure is recorded.
            System.Diagnostics.Debug.Assert(false);
            AddException(owner, ex);
            // Returns straight from the catch, so the 0 below is reached only when every step
            // succeeded.
            return ex.HResult;
        }
        return 0;
    }
    internal unsafe static PaintDotNet.Direct2D1.IDrawTransform GetDrawTransform(PaintDotNet.SystemLayer.Native.x86.ComponentModel.CFxErrorInfoObjectRefBase* objectRef)
    {
        return (PaintDotNet.Direct2D1.IDrawTransform)GetManagedObject(objectRef);
    }
    /// <summary>
    /// Sets up the effect: wraps the native context and graph, makes sure a native factory is
    /// cached in the wrapper, binds both objects to that factory, and then calls the managed
    /// Initialize.
    /// </summary>
    internal unsafe static int EffectImplInitialize(PaintDotNet.SystemLayer.Native.x86.Direct2D1.CEffectImplCcw* ccw, ID2D1EffectContext* pEffectContext, ID2D1TransformGraph* pTransformGraph)
    {
        PaintDotNet.SystemLayer.Native.x86.ComponentModel.CFxErrorInfoObjectRefBase* owner = (PaintDotNet.SystemLayer.Native.x86.ComponentModel.CFxErrorInfoObjectRefBase*)((nint)ccw - 52);
        // All four refs start null, so the frees later in the method see null for anything that
        // was never created.
        PaintDotNet.Direct2D1.IDirect2DFactory1 factory = null;
        PaintDotNet.Direct2D1.IEffectContext effectContext = null;
        PaintDotNet.Direct2D1.ITransformGraph transformGraph = null;
        PaintDotNet.Direct2D1.IEffectImpl effectImpl = null;
        // On a clear flag nothing is created and the not-initialized code is returned.
        int hr = CheckInitialized(owner);
        if (hr >= 0)
        {
            try
            {
                // Effect, context and graph are obtained in one try, so a failure in any of them
                // skips both the factory work and Initialize.
                effectImpl = GetEffectImpl(owner);
                effectContext = PaintDotNet.SystemLayer.Native.x86.NativeConversions.CreateObjectRef<PaintDotNet.Direct2D1.IEffectContext>((IUnknown*)pEffectContext);
                transformGraph = PaintDotNet.SystemLayer.Native.x86.NativeConversions.CreateObjectRef<PaintDotNet.Direct2D1.ITransformGraph>((IUnknown*)pTransformGraph);
            }
            catch (System.Exception ex)
            {
                System.Diagnostics.Debug.Assert(false);
                AddException(owner, ex);
                hr = ex.HResult;
            }
            if (hr >= 0)
            {
                // The native factory pointer is cached at offset 4 of the wrapper. It is looked up
                // only on the first call, while that field is still null.
                if (*(int*)((nint)ccw + 4) == 0)
                {
                    // Reset before the lookup so the free after it sees null if every lookup step
                    // throws.
                    factory = null;
                    try
                    {
                        // Factory lookup order: the factory stapled to the effect, then the
                        // ambient tunnel factory, then the one reachable from the effect context.
                        // If none is found that is an internal error.
                        factory = PaintDotNet.Direct2D1.Direct2DFactoryStapler.TryGet((PaintDotNet.ComponentModel.IObjectRef)effectImpl);
                        // A null result from the stapler moves the lookup on to the tunnel. The
                        // stapler is queried with the effect cast to IObjectRef.
                        if (factory == null)
                        {
                            factory = PaintDotNet.Direct2D1.Direct2DFactoryTunnel.TryGet();
                            if (factory == null)
                            {
                                // The effect context is treated as an effect factory to reach its
                                // Direct2D factory holder.
                                PaintDotNet.ComponentModel.RefHolder<PaintDotNet.Direct2D1.IDirect2DFactory1> factoryHolder = PaintDotNet.Direct2D1.EffectFactoryUtil.GetDirect2DFactory((PaintDotNet.Direct2D1.IEffectFactory)effectContext);
                                // HasRef is false when the context offers no factory. In that case
                                // no ref is created, and the null check below throws.
                                if (factoryHolder.HasRef)
                                {
                                    factory = PaintDotNet.Direct2D1.Direct2D1ObjectRefExtensions.CreateRef(factoryHolder.Ref);
                                }
                                // The holder is freed whether or not it held a reference; the
                                // factory that was taken from it is a separate ref.
                                factoryHolder.Free();
                                if (factory == null)
                                {
                                    throw new PaintDotNet.InternalErrorException();
                                }
                            }
                        }
                    }
                    catch (System.Exception ex)
                    {
                        System.Diagnostics.Debug.Assert(false);
                        AddException(owner, ex);
                        hr = ex.HResult;
                    }
                    // If the lookup failed, the cache at offset 4 stays zero, so a later
                    // Initialize call runs the whole lookup again.
                    if (hr >= 0 && factory != null)
                    {
                        // Stores the native factory pointer into the cache at offset 4.
                        // PrepareForRender and SetGraph later refuse to run while this is still
                        // null.
                        hr = PaintDotNet.SystemLayer.Native.x86.NativeConversions.TryGetNativeFactory(factory, (ID2D1Factory1**)((nint)ccw + 4));
                    }
                    try
                    {
                        // The managed factory ref is freed in every case. Only the cached native
                        // pointer is kept.
                        PaintDotNet.DisposableUtil.Free<PaintDotNet.Direct2D1.IDirect2DFactory1>(ref factory);
                    }
                    catch (System.Exception ex)
                    {
                        System.Diagnostics.Debug.Assert(false);
                        AddException(owner, ex);
                        hr = ex.HResult;
                    }
                }
                // This point is also reached directly when an earlier call already filled the
                // cache, which skips the lookup entirely.
                if (hr >= 0)
                {
                    // On a repeat Initialize, the factory cached by the first call is used without
                    // any new lookup.
                    ID2D1Factory1* contextFactory = *(ID2D1Factory1**)((nint)ccw + 4);
                    // Both wrapped objects must be bound to the cached factory before the effect
                    // sees them. The first binding failure stops the sequence.
                    hr = PaintDotNet.SystemLayer.Native.x86.Direct2D1.D2DEffectAuthorObject.EnsureBoundToFactory((PaintDotNet.ComponentModel.IObjectRef)effectContext, contextFactory);
                    if (hr >= 0)
                    {
                        ID2D1Factory1* graphFactory = *(ID2D1Factory1**)((nint)ccw + 4);
                        hr = PaintDotNet.SystemLayer.Native.x86.Direct2D1.D2DEffectAuthorObject.EnsureBoundToFactory((PaintDotNet.ComponentModel.IObjectRef)transformGraph, graphFactory);
                        if (hr >= 0)
                        {
                            try
                            {
                                try
                                {
                                    // Initialize is the last step. A throw from it is recorded
                                    // after the finally has freed the two temporary refs.
                                    effectImpl.Initialize(effectContext, transformGraph);
                                }
                                finally
                                {
                                    // The temporary context and graph refs are freed even if
                                    // Initialize throws.
                                    PaintDotNet.DisposableUtil.Free<PaintDotNet.Direct2D1.IEffectContext>(ref effectContext);
                                    PaintDotNet.DisposableUtil.Free<PaintDotNet.Direct2D1.ITransformGraph>(ref transformGraph);
                                }
                            }
                            catch (System.Exception ex)
                            {
                                System.Diagnostics.Debug.Assert(false);
                                AddException(owner, ex);
                                hr = ex.HResult;
                            }
                        }
                    }
                }
            }
        }
        // hr is negative if any stage failed, and otherwise holds the last success code, which
        // comes from a binding step or from CheckInitialized.
        return hr;
    }
    /// <summary>
    /// Forwards the change type to the managed effect. It is refused with the not-initialized code
    /// while no factory has been cached by Initialize.
    /// </summary>
    internal unsafe static int EffectImplPrepareForRender(PaintDotNet.SystemLayer.Native.x86.Direct2D1.CEffectImplCcw* ccw, D2D1_CHANGE_TYPE changeType)
    {
        PaintDotNet.SystemLayer.Native.x86.ComponentModel.CFxErrorInfoObjectRefBase* owner = (PaintDotNet.SystemLayer.Native.x86.ComponentModel.CFxErrorInfoObjectRefBase*)((nint)ccw - 52);
        int hr = CheckInitialized(owner);
        if (hr >= 0)
        {
            // The factory check runs only after the flag check passes. A zero cache means
            // Initialize never completed its factory lookup.
            if (*(int*)((nint)ccw + 4) == 0)
            {
                // Returns the same not-initialized code as CheckInitialized, so the caller cannot
                // tell the two cases apart.
                return -2146233079;
            }
            try
            {
                // changeType is passed through unchanged as the native enum value.
                GetEffectImpl(owner).PrepareForRender(changeType);
            }
            catch (System.Exception ex)
            {
                System.Diagnostics.Debug.Assert(false);
                AddException(owner, ex);
                hr = ex.HResult;
            }
        }
        return hr;
    }
    /// <summary>
    /// Hands a new transform graph to the effect after binding it to the cached factory. Like
    /// PrepareForRender, it requires Initialize to have cached a factory first.
    /// </summary>
    internal unsafe static int EffectImplSetGraph(PaintDotNet.SystemLayer.Native.x86.Direct2D1.CEffectImplCcw* ccw, ID2D1TransformGraph* pTransformGraph)
    {
        PaintDotNet.SystemLayer.Native.x86.ComponentModel.CFxErrorInfoObjectRefBase* owner = (PaintDotNet.SystemLayer.Native.x86.ComponentModel.CFxErrorInfoObjectRefBase*)((nint)ccw - 52);
        PaintDotNet.Direct2D1.ITransformGraph transformGraph = null;
        int hr = CheckInitialized(owner);
        // The factory test is folded into the flag test and applies only when the flag is set. A
        // clear flag falls through carrying CheckInitialized's code.
        if (hr >= 0 && *(int*)((nint)ccw + 4) == 0)
        {
            return -2146233079;
        }
        if (hr >= 0)
        {
            try
            {
                // The new graph is wrapped before any binding. A throw here is recorded and skips
                // SetGraph.
                transformGraph = PaintDotNet.SystemLayer.Native.x86.NativeConversions.CreateObjectRef<PaintDotNet.Direct2D1.ITransformGraph>((IUnknown*)pTransformGraph);
            }
            catch (System.Exception ex)
            {
                System.Diagnostics.Debug.Assert(false);
                AddException(owner, ex);
                hr = ex.HResult;
            }
            if (hr >= 0)
            {
                ID2D1Factory1* factory = *(ID2D1Factory1**)((nint)ccw + 4);
                // Binding uses the factory cached by Initialize. A negative result skips SetGraph
                // and is returned as the call's code.
                hr = PaintDotNet.SystemLayer.Native.x86.Direct2D1.D2DEffectAuthorObject.EnsureBoundToFactory((PaintDotNet.ComponentModel.IObjectRef)transformGraph, factory);
                if (hr >= 0)
                {
                    try
                    {
                        try
                        {
                            // The effect is fetched inside the try, so a wrong target type is
                            // recorded like any SetGraph failure.
                            GetEffectImpl(owner).SetGraph(transformGraph);
                        }
                        finally
                        {
                            PaintDotNet.DisposableUtil.Free<PaintDotNet.Direct2D1.ITransformGraph>(ref transformGraph);
                        }
                    }
                    catch (System.Exception ex)
                    {
                        System.Diagnostics.Debug.Assert(false);
                        AddException(owner, ex);
                        hr = ex.HResult;
                    }
                }
            }
        }
        return hr;
    }
    internal unsafe static PaintDotNet.Direct2D1.IEffectImpl GetEffectImpl(PaintDotNet.SystemLayer.Native.x86.ComponentModel.CFxErrorInfoObjectRefBase* objectRef)
    {
        return (PaintDotNet.Direct2D1.IEffectImpl)GetManagedObject(objectRef);
    }
    /// <summary>
    /// The geometry sink wrapper is built on the simplified geometry sink, and the following
    /// methods forward shared calls to it.
    /// </summary>
    internal unsafe static PaintDotNet.SystemLayer.Native.x86.Direct2D1.CGeometrySinkCcw* ConstructGeometrySinkCcw(PaintDotNet.SystemLayer.Native.x86.Direct2D1.CGeometrySinkCcw* ccw)
    {
        ConstructSimplifiedGeometrySinkCcw((PaintDotNet.SystemLayer.Native.x86.Direct2D1.CSimplifiedGeometrySinkCcw*)ccw);
        return ccw;
    }
    internal unsafe static void DestructGeometrySinkCcw(PaintDotNet.SystemLayer.Native.x86.Direct2D1.CGeometrySinkCcw* ccw)
    {
        DestructSimplifiedGeometrySinkCcw((PaintDotNet.SystemLayer.Native.x86.Direct2D1.CSimplifiedGeometrySinkCcw*)ccw);
    }
    internal unsafe static void GeometrySinkSetFillMode(PaintDotNet.SystemLayer.Native.x86.Direct2D1.CGeometrySinkCcw* ccw, D2D1_FILL_MODE fillMode)
    {
        // The pointer is passed on unchanged, so the simplified helper steps back 52 bytes from
        // the geometry sink's own pointer to find the owner.
        SimplifiedGeometrySinkSetFillMode((PaintDotNet.SystemLayer.Native.x86.Direct2D1.CSimplifiedGeometrySinkCcw*)ccw, fillMode);
    }
    internal unsafe static void GeometrySinkSetSegmentFlags(PaintDotNet.SystemLayer.Native.x86.Direct2D1.CGeometrySinkCcw* ccw, D2D1_PATH_SEGMENT vertexFlags)
    {
        SimplifiedGeometrySinkSetSegmentFlags((PaintDotNet.SystemLayer.Native.x86.Direct2D1.CSimplifiedGeometrySinkCcw*)ccw, vertexFlags);
    }
    internal unsafe static void GeometrySinkBeginFigure(PaintDotNet.SystemLayer.Native.x86.Direct2D1.CGeometrySinkCcw* ccw, D2D_POINT_2F startPoint, D2D1_FIGURE_BEGIN figureBegin)
    {
        SimplifiedGeometrySinkBeginFigure((PaintDotNet.SystemLayer.Native.x86.Direct2D1.CSimplifiedGeometrySinkCcw*)ccw, startPoint, figureBegin);
    }
    internal unsafe static void GeometrySinkAddLines(PaintDotNet.SystemLayer.Native.x86.Direct2D1.CGeometrySinkCcw* ccw, D2D_POINT_2F* points, uint pointsCount)
    {
        SimplifiedGeometrySinkAddLines((PaintDotNet.SystemLayer.Native.x86.Direct2D1.CSimplifiedGeometrySinkCcw*)ccw, points, pointsCount);
    }
    internal unsafe static void GeometrySinkAddBeziers(PaintDotNet.SystemLayer.Native.x86.Direct2D1.CGeometrySinkCcw* ccw, D2D1_BEZIER_SEGMENT* beziers, uint beziersCount)
    {
        SimplifiedGeometrySinkAddBeziers((PaintDotNet.SystemLayer.Native.x86.Direct2D1.CSimplifiedGeometrySinkCcw*)ccw, beziers, beziersCount);
    }
    internal unsafe static void GeometrySinkEndFigure(PaintDotNet.SystemLayer.Native.x86.Direct2D1.CGeometrySinkCcw* ccw, D2D1_FIGURE_END figureEnd)
    {
        SimplifiedGeometrySinkEndFigure((PaintDotNet.SystemLayer.Native.x86.Direct2D1.CSimplifiedGeometrySinkCcw*)ccw, figureEnd);
    }
    internal unsafe static int GeometrySinkClose(PaintDotNet.SystemLayer.Native.x86.Direct2D1.CGeometrySinkCcw* ccw)
    {
        // Close is the only forwarded call with a result, and the simplified sink's code is
        // returned as is.
        return SimplifiedGeometrySinkClose((PaintDotNet.SystemLayer.Native.x86.Direct2D1.CSimplifiedGeometrySinkCcw*)ccw);
    }
    /// <summary>
    /// The extra geometry-sink methods recover their owner 56 bytes back, because this interface
    /// sits at a different place in the object than the simplified one.
    /// </summary>
    internal unsafe static void GeometrySinkAddBezier(PaintDotNet.SystemLayer.Native.x86.Direct2D1.CGeometrySinkCcw* ccw, D2D1_BEZIER_SEGMENT* bezier)
    {
        PaintDotNet.SystemLayer.Native.x86.ComponentModel.CFxErrorInfoObjectRefBase* owner = (PaintDotNet.SystemLayer.Native.x86.ComponentModel.CFxErrorInfoObjectRefBase*)((nint)ccw - 56);
        try
        {
            // These methods have no return value, so the throwing guard is used and a failure ends
            // up only in the owner's exception store.
            VerifyInitialized(owner);
            // The native segment is converted to the managed struct before the sink is fetched,
            // and a conversion error is recorded the same way.
            PaintDotNet.Rendering.BezierFloat segment = PaintDotNet.SystemLayer.Native.x86.NativeConversions.FromNative(bezier);
            GetGeometrySink(owner).AddBezier(segment);
        }
        catch (System.Exception ex)
        {
            // Recording is the only trace of the failure, since this call gives the native caller
            // no result.
            AddException(owner, ex);
        }
    }
    internal unsafe static void GeometrySinkAddQuadraticBezier(PaintDotNet.SystemLayer.Native.x86.Direct2D1.CGeometrySinkCcw* ccw, D2D1_QUADRATIC_BEZIER_SEGMENT* bezier)
    {
        PaintDotNet.SystemLayer.Native.x86.ComponentModel.CFxErrorInfoObjectRefBase* owner = (PaintDotNet.SystemLayer.Native.x86.ComponentModel.CFxErrorInfoObjectRefBase*)((nint)ccw - 56);
        try
        {
            VerifyInitialized(owner);
            PaintDotNet.Rendering.QuadraticBezierFloat segment = PaintDotNet.SystemLayer.Native.x86.NativeConversions.FromNative(bezier);
            GetGeometrySink(owner).AddQuadraticBezier(segment);
        }
        catch (System.Exception ex)
        {
            AddException(owner, ex);
        }
    }
    internal unsafe static void GeometrySinkAddQuadraticBeziers(PaintDotNet.SystemLayer.Native.x86.Direct2D1.CGeometrySinkCcw* ccw, D2D1_QUADRATIC_BEZIER_SEGMENT* beziers, uint beziersCount)
    {
        PaintDotNet.SystemLayer.Native.x86.ComponentModel.CFxErrorInfoObjectRefBase* owner = (PaintDotNet.SystemLayer.Native.x86.ComponentModel.CFxErrorInfoObjectRefBase*)((nint)ccw - 56);
        try
        {
            VerifyInitialized(owner);
            // The native array pointer and the count are passed on as integers; the managed sink
            // reads the segments from that address.
            GetGeometrySink(owner).AddQuadraticBeziers((int)beziers, (int)beziersCount);
        }
        catch (System.Exception ex)
        {
            AddException(owner, ex);
        }
    }
    internal unsafe static void GeometrySinkAddArc(PaintDotNet.SystemLayer.Native.x86.Direct2D1.CGeometrySinkCcw* ccw, D2D1_ARC_SEGMENT* arc)
    {
        PaintDotNet.SystemLayer.Native.x86.ComponentModel.CFxErrorInfoObjectRefBase* owner = (PaintDotNet.SystemLayer.Native.x86.ComponentModel.CFxErrorInfoObjectRefBase*)((nint)ccw - 56);
        try
        {
            VerifyInitialized(owner);
            // Arc segments are converted the same way as single Bezier segments before reaching
            // the sink.
            PaintDotNet.Rendering.ArcFloat segment = PaintDotNet.SystemLayer.Native.x86.NativeConversions.FromNative(arc);
            GetGeometrySink(owner).AddArc(segment);
        }
        catch (System.Exception ex)
        {
            AddException(owner, ex);
        }
    }
    internal unsafe static PaintDotNet.Direct2D1.IGeometrySink GetGeometrySink(PaintDotNet.SystemLayer.Native.x86.ComponentModel.CFxErrorInfoObjectRefBase* objectRef)
    {
        return (PaintDotNet.Direct2D1.IGeometrySink)GetManagedObject(objectRef);
    }
    internal unsafe static PaintDotNet.SystemLayer.Native.x86.Direct2D1.CSimplifiedGeometrySinkCcw* ConstructSimplifiedGeometrySinkCcw(PaintDotNet.SystemLayer.Native.x86.Direct2D1.CSimplifiedGeometrySinkCcw* ccw)
    {
        ConstructObjectRefBase((PaintDotNet.SystemLayer.Native.x86.ComponentModel.CFxErrorInfoObjectRefBase*)ccw);
        return ccw;
    }
    internal unsafe static void DestructSimplifiedGeometrySinkCcw(PaintDotNet.SystemLayer.Native.x86.Direct2D1.CSimplifiedGeometrySinkCcw* ccw)
    {
        DestructObjectRefBase((PaintDotNet.SystemLayer.Native.x86.ComponentModel.CFxErrorInfoObjectRefBase*)ccw);
    }
    internal unsafe static void SimplifiedGeometrySinkSetFillMode(PaintDotNet.SystemLayer.Native.x86.Direct2D1.CSimplifiedGeometrySinkCcw* ccw, D2D1_FILL_MODE fillMode)
    {
        // Simplified-sink callbacks have no return value. Errors, including calls made before
        // initialization, are recorded rather than returned.
        PaintDotNet.SystemLayer.Native.x86.ComponentModel.CFxErrorInfoObjectRefBase* owner = (PaintDotNet.SystemLayer.Native.x86.ComponentModel.CFxErrorInfoObjectRefBase*)((nint)ccw - 52);
        try
        {
            // Runs before any managed work, so a call on an uninitialized sink is recorded as an
            // InvalidOperationException.
            VerifyInitialized(owner);
            // fillMode is passed on unchanged as the native enum value.
            GetSimplifiedGeometrySink(owner).SetFillMode(fillMode);
        }
        catch (System.Exception ex)
        {
            AddException(owner, ex);
        }
    }
    internal unsafe static void SimplifiedGeometrySinkSetSegmentFlags(PaintDotNet.SystemLayer.Native.x86.Direct2D1.CSimplifiedGeometrySinkCcw* ccw, D2D1_PATH_SEGMENT vertexFlags)
    {
        PaintDotNet.SystemLayer.Native.x86.ComponentModel.CFxErrorInfoObjectRefBase* owner = (PaintDotNet.SystemLayer.Native.x86.ComponentModel.CFxErrorInfoObjectRefBase*)((nint)ccw - 52);
        try
        {
            VerifyInitialized(owner);
            // The native segment flags are handed unchanged to the sink's SetSegmentOptions
            // method.
            GetSimplifiedGeometrySink(owner).SetSegmentOptions(vertexFlags);
        }
        catch (System.Exception ex)
        {
            AddException(owner, ex);
        }
    }
    internal unsafe static void SimplifiedGeometrySinkAddLines(PaintDotNet.SystemLayer.Native.x86.Direct2D1.CSimplifiedGeometrySinkCcw* ccw, D2D_POINT_2F* points, uint pointsCount)
    {
        PaintDotNet.SystemLayer.Native.x86.ComponentModel.CFxErrorInfoObjectRefBase* owner = (PaintDotNet.SystemLayer.Native.x86.ComponentModel.CFxErrorInfoObjectRefBase*)((nint)ccw - 52);
        try
        {
            VerifyInitialized(owner);
            // The point array is passed as a raw address together with its count, without copying.
            GetSimplifiedGeometrySink(owner).AddLines((int)points, (int)pointsCount);
        }
        catch (System.Exception ex)
        {
            AddException(owner, ex);
        }
    }
    internal unsafe static void SimplifiedGeometrySinkAddBeziers(PaintDotNet.SystemLayer.Native.x86.Direct2D1.CSimplifiedGeometrySinkCcw* ccw, D2D1_BEZIER_SEGMENT* beziers, uint beziersCount)
    {
        PaintDotNet.SystemLayer.Native.x86.ComponentModel.CFxErrorInfoObjectRefBase* owner = (PaintDotNet.SystemLayer.Native.x86.ComponentModel.CFxErrorInfoObjectRefBase*)((nint)ccw - 52);
        try
        {
            VerifyInitialized(owner);
            // As with AddLines, the Bezier array goes over as a raw address and count, so the
            // array must stay valid while the call runs.
            GetSimplifiedGeometrySink(owner).AddBeziers((int)beziers, (int)beziersCount);
        }
        catch (System.Exception ex)
        {
            AddException(owner, ex);
        }
    }
    internal unsafe static void SimplifiedGeometrySinkEndFigure(PaintDotNet.SystemLayer.Native.x86.Direct2D1.CSimplifiedGeometrySinkCcw* ccw, D2D1_FIGURE_END figureEnd)
    {
        PaintDotNet.SystemLayer.Native.x86.ComponentModel.CFxErrorInfoObjectRefBase* owner = (PaintDotNet.SystemLayer.Native.x86.ComponentModel.CFxErrorInfoObjectRefBase*)((nint)ccw - 52);
        try
        {
            VerifyInitialized(owner);
            GetSimplifiedGeometrySink(owner).EndFigure(figureEnd);
        }
        catch (System.Exception ex)
        {
            AddException(owner, ex);
        }
    }
    /// <summary>
    /// Close is the one simplified-sink call that returns a code. It is refused before
    /// initialization, and managed failures are reported through it.
    /// </summary>
    internal unsafe static int SimplifiedGeometrySinkClose(PaintDotNet.SystemLayer.Native.x86.Direct2D1.CSimplifiedGeometrySinkCcw* ccw)
    {
        PaintDotNet.SystemLayer.Native.x86.ComponentModel.CFxErrorInfoObjectRefBase* owner = (PaintDotNet.SystemLayer.Native.x86.ComponentModel.CFxErrorInfoObjectRefBase*)((nint)ccw - 52);
        // Unlike the void callbacks, Close uses the non-throwing guard, so an uninitialized sink
        // gets the not-initialized code and nothing is recorded.
        int hr = CheckInitialized(owner);
        if (hr >= 0)
        {
            try
            {
                GetSimplifiedGeometrySink(owner).Close();
            }
            catch (System.Exception ex)
            {
                AddException(owner, ex);
                hr = ex.HResult;
            }
        }
        return hr;
    }
    internal unsafe static PaintDotNet.Direct2D1.ISimplifiedGeometrySink GetSimplifiedGeometrySink(PaintDotNet.SystemLayer.Native.x86.ComponentModel.CFxErrorInfoObjectRefBase* objectRef)
    {
        return (PaintDotNet.Direct2D1.ISimplifiedGeometrySink)GetManagedObject(objectRef);
    }
    /// <summary>
    /// The source transform wrapper reuses the transform and transform node layers, just as the
    /// draw transform does.
    /// </summary>
    internal unsafe static PaintDotNet.SystemLayer.Native.x86.Direct2D1.CSourceTransformCcw* ConstructSourceTransformCcw(PaintDotNet.SystemLayer.Native.x86.Direct2D1.CSourceTransformCcw* ccw)
    {
        ConstructTransformCcw((PaintDotNet.SystemLayer.Native.x86.Direct2D1.CTransformCcw*)ccw);
        return ccw;
    }
    internal unsafe static void DestructSourceTransformCcw(PaintDotNet.SystemLayer.Native.x86.Direct2D1.CSourceTransformCcw* ccw)
    {
        DestructTransformCcw((PaintDotNet.SystemLayer.Native.x86.Direct2D1.CTransformCcw*)ccw);
    }
    internal unsafe static uint SourceTransformGetInputCount(PaintDotNet.SystemLayer.Native.x86.Direct2D1.CSourceTransformCcw* ccw)
    {
        // Source transform queries forward with the pointer unchanged, just as the draw
        // transform's do.
        return TransformGetInputCount((PaintDotNet.SystemLayer.Native.x86.Direct2D1.CTransformCcw*)ccw);
    }
    internal unsafe static int SourceTransformMapOutputRectToInputRects(PaintDotNet.SystemLayer.Native.x86.Direct2D1.CSourceTransformCcw* ccw, tagRECT* pOutputRect, tagRECT* pInputRects, uint inputRectsCount)
    {
        return TransformMapOutputRectToInputRects((PaintDotNet.SystemLayer.Native.x86.Direct2D1.CTransformCcw*)ccw, pOutputRect, pInputRects, inputRectsCount);
    }
    internal unsafe static int SourceTransformMapInputRectsToOutputRect(PaintDotNet.SystemLayer.Native.x86.Direct2D1.CSourceTransformCcw* ccw, tagRECT* pInputRects, tagRECT* pInputOpaqueSubRects, uint inputRectCount, tagRECT* pOutputRect, tagRECT* pOutputOpaqueSubRect)
    {
        return TransformMapInputRectsToOutputRect((PaintDotNet.SystemLayer.Native.x86.Direct2D1.CTransformCcw*)ccw, pInputRects, pInputOpaqueSubRects, inputRectCount, pOutputRect, pOutputOpaqueSubRect);
    }
    internal unsafe static int SourceTransformMapInvalidRect(PaintDotNet.SystemLayer.Native.x86.Direct2D1.CSourceTransformCcw* ccw, uint inputIndex, tagRECT invalidInputRect, tagRECT* pInvalidOutputRect)
    {
        return TransformMapInvalidRect((PaintDotNet.SystemLayer.Native.x86.Direct2D1.CTransformCcw*)ccw, inputIndex, invalidInputRect, pInvalidOutputRect);
    }
    /// <summary>
    /// Render info counterpart of DrawTransformSetDrawInfo, with the same 60-byte owner offset and
    /// the same binding and freeing order.
    /// </summary>
    internal unsafe static int SourceTransformSetRenderInfo(PaintDotNet.SystemLayer.Native.x86.Direct2D1.CSourceTransformCcw* ccw, ID2D1RenderInfo* pRenderInfo)
    {
        PaintDotNet.SystemLayer.Native.x86.ComponentModel.CFxErrorInfoObjectRefBase* owner = (PaintDotNet.SystemLayer.Native.x86.ComponentModel.CFxErrorInfoObjectRefBase*)((nint)ccw - 60);
        PaintDotNet.Direct2D1.IRenderInfo renderInfo = null;
        try
        {
            // As with draw info, no initialized check runs first, and the transform is fetched
            // inside the try.
            PaintDotNet.Direct2D1.ISourceTransform transform = GetSourceTransform(owner);
            renderInfo = PaintDotNet.SystemLayer.Native.x86.NativeConversions.CreateObjectRef<PaintDotNet.Direct2D1.IRenderInfo>((IUnknown*)pRenderInfo);
            PaintDotNet.SystemLayer.Native.x86.Direct2D1.D2DEffectAuthorObject.EnsureBoundToStapledFactory(renderInfo, transform);
            try
            {
                transform.SetRenderInfo(renderInfo);
            }
            finally
            {
                PaintDotNet.DisposableUtil.Free<PaintDotNet.Direct2D1.IRenderInfo>(ref renderInfo);
            }
        }
        catch (System.Exception ex)
        {
            System.Diagnostics.Debug.Assert(false);
            AddException(owner, ex);
            return ex.HResult;
        }
        return 0;
    }
    internal unsafe static PaintDotNet.Direct2D1.ISourceTransform GetSourceTransform(PaintDotNet.SystemLayer.Native.x86.ComponentModel.CFxErrorInfoObjectRefBase* objectRef)
    {
        return (PaintDotNet.Direct2D1.ISourceTransform)GetManagedObject(objectRef);
    }
    internal unsafe static PaintDotNet.SystemLayer.Native.x86.Direct2D1.CTessellationSinkCcw* ConstructTessellationSinkCcw(PaintDotNet.SystemLayer.Native.x86.Direct2D1.CTessellationSinkCcw* ccw)
    {
        ConstructObjectRefBase((PaintDotNet.SystemLayer.Native.x86.ComponentModel.CFxErrorInfoObjectRefBase*)ccw);
        return ccw;
    }
    internal unsafe static void DestructTessellationSinkCcw(PaintDotNet.SystemLayer.Native.x86.Direct2D1.CTessellationSinkCcw* ccw)
    {
        DestructObjectRefBase((PaintDotNet.SystemLayer.Native.x86.ComponentModel.CFxErrorInfoObjectRefBase*)ccw);
    }
    /// <summary>
    /// Exposes the native triangle array as a read-only list without copying, and passes the whole
    /// range from index 0.
    /// </summary>
    internal unsafe static void TessellationSinkAddTriangles(PaintDotNet.SystemLayer.Native.x86.Direct2D1.CTessellationSinkCcw* ccw, D2D1_TRIANGLE* triangles, uint trianglesCount)
    {
        PaintDotNet.SystemLayer.Native.x86.ComponentModel.CFxErrorInfoObjectRefBase* owner = (PaintDotNet.SystemLayer.Native.x86.ComponentModel.CFxErrorInfoObjectRefBase*)((nint)ccw - 52);
        try
        {
            VerifyInitialized(owner);
            // The list is a view over the native array, so the triangles must stay valid while
            // AddTriangles runs.
            System.Collections.Generic.IReadOnlyList<PaintDotNet.Rendering.TriangleFloat> triangleList = PaintDotNet.SystemLayer.Native.x86.NativeConversions.AsTriangleReadOnlyList(triangles, (int)trianglesCount);
            GetTessellationSink(owner).AddTriangles(triangleList, 0, (int)trianglesCount);
        }
        catch (System.Exception ex)
        {
            AddException(owner, ex);
        }
    }
    internal unsafe static int TessellationSinkClose(PaintDotNet.SystemLayer.Native.x86.Direct2D1.CTessellationSinkCcw* ccw)
    {
        PaintDotNet.SystemLayer.Native.x86.ComponentModel.CFxErrorInfoObjectRefBase* owner = (PaintDotNet.SystemLayer.Native.x86.ComponentModel.CFxErrorInfoObjectRefBase*)((nint)ccw - 52);
        // Close reports a failure through its return code as well as recording it on the owner.
        int hr = CheckInitialized(owner);
        if (hr >= 0)
        {
            try
            {
                GetTessellationSink(owner).Close();
            }
            catch (System.Exception ex)
            {
                AddException(owner, ex);
                hr = ex.HResult;
            }
        }
        return hr;
    }
    internal unsafe static PaintDotNet.Direct2D1.ITessellationSink GetTessellationSink(PaintDotNet.SystemLayer.Native.x86.ComponentModel.CFxErrorInfoObjectRefBase* objectRef)
    {
        return (PaintDotNet.Direct2D1.ITessellationSink)GetManagedObject(objectRef);
    }
    internal unsafe static PaintDotNet.SystemLayer.Native.x86.Direct2D1.CTransformCcw* ConstructTransformCcw(PaintDotNet.SystemLayer.Native.x86.Direct2D1.CTransformCcw* ccw)
    {
        // Transform construction delegates to the transform node layer, which in turn builds the
        // object-ref base.
        ConstructTransformNodeCcw((PaintDotNet.SystemLayer.Native.x86.Direct2D1.CTransformNodeCcw*)ccw);
        return ccw;
    }
    internal unsafe static void DestructTransformCcw(PaintDotNet.SystemLayer.Native.x86.Direct2D1.CTransformCcw* ccw)
    {
        DestructTransformNodeCcw((PaintDotNet.SystemLayer.Native.x86.Direct2D1.CTransformNodeCcw*)ccw);
    }
    internal unsafe static uint TransformGetInputCount(PaintDotNet.SystemLayer.Native.x86.Direct2D1.CTransformCcw* ccw)
    {
        // Input count is answered by the transform node layer, which steps back 52 bytes from this
        // same pointer.
        return TransformNodeGetInputCount((PaintDotNet.SystemLayer.Native.x86.Direct2D1.CTransformNodeCcw*)ccw);
    }
    /// <summary>
    /// Maps an output rectangle to the rectangles each input needs. The managed transform writes
    /// directly into the caller's native array.
    /// </summary>
    internal unsafe static int TransformMapOutputRectToInputRects(PaintDotNet.SystemLayer.Native.x86.Direct2D1.CTransformCcw* ccw, tagRECT* pOutputRect, tagRECT* pInputRects, uint inputRectsCount)
    {
        // Both pointers must be non-null; otherwise nothing is done and the null-pointer failure
        // code is returned.
        if (pOutputRect != null && pInputRects != null)
        {
            PaintDotNet.SystemLayer.Native.x86.NativeConversions.FromNative(pOutputRect);
            try
            {
                // The converter is a default struct value, and the adapter uses it for every
                // element access.
                PaintDotNet.Rendering.RectInt32.NativeConverter converter = default(PaintDotNet.Rendering.RectInt32.NativeConverter);
                // The adapter views the native array as a list of count rectangles, converting
                // each element as it is read or written. No copy is made, so writes go straight
                // back to the caller's buffer.
                PaintDotNet.Interop.Collections.NativeConvertingListAdapter<PaintDotNet.Rendering.RectInt32, PaintDotNet.Interop.Win32Rect, PaintDotNet.Rendering.RectInt32.NativeConverter> adapter = new PaintDotNet.Interop.Collections.NativeConvertingListAdapter<PaintDotNet.Rendering.RectInt32, PaintDotNet.Interop.Win32Rect, PaintDotNet.Rendering.RectInt32.NativeConverter>((void*)pInputRects, (int)inputRectsCount, converter, false);
                // The adapter is handed to the managed transform as an IList, so the managed side
                // can read and assign elements by index.
                System.Collections.Generic.IList<PaintDotNet.Rendering.RectInt32> inputRects = (System.Collections.Generic.IList<PaintDotNet.Rendering.RectInt32>)adapter;
                PaintDotNet.Rendering.RectInt32 outputRect = PaintDotNet.SystemLayer.Native.x86.NativeConversions.FromNative(pOutputRect);
                // The owner is found 56 bytes before this interface.
                GetTransform((PaintDotNet.SystemLayer.Native.x86.ComponentModel.CFxErrorInfoObjectRefBase*)((nint)ccw - 56)).MapOutputRectToInputRects(outputRect, inputRects);
            }
            catch (System.Exception ex)
            {
                // Failures here are turned into the return code but are not recorded on the owner,
                // unlike most callbacks.
                System.Diagnostics.Debug.Assert(false);
                return ex.HResult;
            }
            return 0;
        }
        return -2147467261;
    }
    internal unsafe static PaintDotNet.Direct2D1.ITransform GetTransform(PaintDotNet.SystemLayer.Native.x86.ComponentModel.CFxErrorInfoObjectRefBase* objectRef)
    {
        return (PaintDotNet.Direct2D1.ITransform)GetManagedObject(objectRef);
    }
    internal unsafe static PaintDotNet.SystemLayer.Native.x86.Direct2D1.CTransformNodeCcw* ConstructTransformNodeCcw(PaintDotNet.SystemLayer.Native.x86.Direct2D1.CTransformNodeCcw* ccw)
    {
        ConstructObjectRefBase((PaintDotNet.SystemLayer.Native.x86.ComponentModel.CFxErrorInfoObjectRefBase*)ccw);
        return ccw;
    }
    internal unsafe static void DestructTransformNodeCcw(PaintDotNet.SystemLayer.Native.x86.Direct2D1.CTransformNodeCcw* ccw)
    {
        DestructObjectRefBase((PaintDotNet.SystemLayer.Native.x86.ComponentModel.CFxErrorInfoObjectRefBase*)ccw);
    }
    /// <summary>
    /// Returns the managed input count. On any failure it returns the largest unsigned value, since
    /// this signature has no error code.
    /// </summary>
    internal unsafe static uint TransformNodeGetInputCount(PaintDotNet.SystemLayer.Native.x86.Direct2D1.CTransformNodeCcw* ccw)
    {
        try
        {
            // The owner is computed inside the try, so even the guard's exception ends in the
            // catch below.
            PaintDotNet.SystemLayer.Native.x86.ComponentModel.CFxErrorInfoObjectRefBase* owner = (PaintDotNet.SystemLayer.Native.x86.ComponentModel.CFxErrorInfoObjectRefBase*)((nint)ccw - 52);
            VerifyInitialized(owner);
            return (uint)GetTransformNode(owner).InputCount;
        }
        catch (System.Exception)
        {
            System.Diagnostics.Debug.Assert(false);
            return uint.MaxValue;
        }
    }
    internal unsafe static PaintDotNet.Direct2D1.ITransformNode GetTransformNode(PaintDotNet.SystemLayer.Native.x86.ComponentModel.CFxErrorInfoObjectRefBase* objectRef)
    {
        return (PaintDotNet.Direct2D1.ITransformNode)GetManagedObject(objectRef);
    }
    /// <summary>
    /// Frees the pinned handle behind a gradient-stop array and zeroes the slot. The pinned helpers
    /// below for bytes, floats and triangles follow the same pattern.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal unsafe static void FreePinnedGradientStops(PaintDotNet.cli.PinnedGradientStopArray* pinned)
    {
        // A pinned-array record stores its GC handle as a 32-bit integer in its first field.
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)new System.IntPtr(*(int*)pinned);
        handle.Free();
        *(int*)pinned = 0;
    }
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecuritySafeCritical]
    internal unsafe static PaintDotNet.cli.PinnedGradientStopArray* AllocPinnedGradientStops(PaintDotNet.cli.PinnedGradientStopArray* pinned)
    {
        // A Pinned handle is allocated with no target. Once an array is set as its target, the
        // array cannot move, so its address can be handed to native code.
        System.IntPtr handlePtr = (System.IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(null, System.Runtime.InteropServices.GCHandleType.Pinned);
        *(void**)pinned = handlePtr.ToPointer();
        return pinned;
    }
    [System.Security.SecuritySafeCritical]
    internal unsafe static PaintDotNet.Direct2D1.GradientStopFloat[] GetPinnedGradientStops(PaintDotNet.cli.PinnedGradientStopArray* pinned)
    {
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)new System.IntPtr(*(int*)pinned);
        // Returns the array the handle currently pins, or null if none has been set.
        return (PaintDotNet.Direct2D1.GradientStopFloat[])handle.Target;
    }
    /// <summary>
    /// Leaves the section that was entered and clears the stored pointer, so a second leave cannot
    /// reach the section again.
    /// </summary>
    internal unsafe static void LeaveAutoCriticalSection(PaintDotNet.SystemLayer.Native.x86.ComponentModel.CAutoEnterCriticalSection* autoEnter)
    {
        LeaveCriticalSection(*(_RTL_CRITICAL_SECTION**)autoEnter);
        *(int*)autoEnter = 0;
    }
    internal unsafe static void DestructFloatList(FloatList* list)
    {
        FloatListTidy(list);
    }
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal unsafe static void FreePinnedBytes(PaintDotNet.cli.PinnedByteArray* pinned)
    {
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)new System.IntPtr(*(int*)pinned);
        handle.Free();
        *(int*)pinned = 0;
    }
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecuritySafeCritical]
    internal unsafe static PaintDotNet.cli.PinnedByteArray* AllocPinnedBytes(PaintDotNet.cli.PinnedByteArray* pinned)
    {
        System.IntPtr handlePtr = (System.IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(null, System.Runtime.InteropServices.GCHandleType.Pinned);
        *(void**)pinned = handlePtr.ToPointer();
        return pinned;
    }
    [System.Security.SecuritySafeCritical]
    internal unsafe static byte[] GetPinnedBytes(PaintDotNet.cli.PinnedByteArray* pinned)
    {
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)new System.IntPtr(*(int*)pinned);
        return (byte[])handle.Target;
    }
    /// <summary>
    /// Resizes a list of 4-byte elements. Shrinking just moves last back; growing within capacity
    /// value-initializes the new tail; growing past capacity reallocates.
    /// </summary>
    internal unsafe static void FloatListResize(FloatList* list, uint newSize, std._Value_init_tag* value)
    {
        // Addresses are read as signed ints, which hold the full pointer value in a 32-bit
        // process.
        int last = *(int*)((nint)list + 4);
        int first = *(int*)list;
        // The size is the byte distance divided by 4. For example, first 0x100 and last 0x110 give
        // 4 elements.
        uint oldSize = (uint)(last - first >> 2);
        // Shrinking only moves last back; for example, new size 2 with first 0x100 sets last to
        // 0x108. The 4-byte elements need no destruction.
        if (newSize < oldSize)
        {
            *(int*)((nint)list + 4) = (int)newSize * 4 + first;
        }
        else if (newSize > oldSize)
        {
            // Capacity is the first-to-end span counted in elements. For example, 0x100 to 0x120
            // gives 8, so growing from 4 to 6 stays in place while growing to 9 reallocates.
            if (newSize > (uint)(*(int*)((nint)list + 8) - first >> 2))
            {
                // The value-initialization tag is passed on to the reallocation helper.
                FloatListResizeReallocate(list, newSize, value);
            }
            else
            {
                *(int*)((nint)list + 4) = (int)FloatValueInitializeRange((D3D_FEATURE_LEVEL*)last, newSize - oldSize, (FloatAllocator*)list);
            }
        }
    }
    /// <summary>
    /// 4-byte elements need no destruction, so destroying a range does nothing.
    /// </summary>
    internal unsafe static void DestroyFloatRange(D3D_FEATURE_LEVEL* _First, D3D_FEATURE_LEVEL* _Last, FloatAllocator* _Al)
    {
    }
    /// <summary>
    /// Capacity growth for 4-byte elements: 1.5 times the old capacity or the requested size,
    /// whichever is larger, capped at the maximum element count.
    /// </summary>
    internal unsafe static uint FloatListCalculateGrowth(FloatList* list, uint newSize)
    {
        // The byte span shifted right by 2 gives the element count; for example, 40 bytes gives
        // capacity 10.
        uint oldCapacity = (uint)(*(int*)((nint)list + 8) - *(int*)list >> 2);
        uint half = oldCapacity >> 1;
        // 1073741823 times 4 is 4294967292, the most 4-byte elements whose size fits in 32 bits,
        // so growth stops there.
        if (oldCapacity > 1073741823u - half)
        {
            return 1073741823u;
        }
        // For example, capacity 10 grows to 15: a request of 12 gets 15, and a request of 20 gets
        // 20.
        uint geometric = half + oldCapacity;
        if (geometric >= newSize)
        {
            return geometric;
        }
        return newSize;
    }
    /// <summary>
    /// The count is checked against the maximum before it is multiplied by 4, so the byte size
    /// cannot wrap.
    /// </summary>
    internal unsafe static D3D_FEATURE_LEVEL* AllocateFloats(FloatAllocator* allocator, uint count)
    {
        // The bound equals the cap in FloatListCalculateGrowth, so every capacity it returns is
        // accepted.
        if (count > 1073741823u)
        {
            ThrowBadArrayNewLength();
        }
        uint bytes = count * 4u;
        void* block;
        if (bytes >= 4096u)
        {
            block = AllocateAligned(bytes);
        }
        else if (bytes != 0u)
        {
            block = @new(bytes);
        }
        else
        {
            block = null;
        }
        return (D3D_FEATURE_LEVEL*)block;
    }
    /// <summary>
    /// Relocates trivially copyable elements with memmove, which also handles overlapping ranges,
    /// and returns the end of the destination range.
    /// </summary>
    internal unsafe static D3D_FEATURE_LEVEL* FloatUninitializedMove(D3D_FEATURE_LEVEL* _First, D3D_FEATURE_LEVEL* _Last, D3D_FEATURE_LEVEL* _Dest, FloatAllocator* _Al)
    {
        // The span is measured in bytes, and memmove copies exactly that many bytes.
        int byteCount = (int)((nint)_Last - (nint)_First);
        memmove((void*)_Dest, (void*)_First, (uint)byteCount);
        // The shift and multiply round the byte count down to whole elements, so a 12-byte span
        // returns _Dest plus 12.
        return (D3D_FEATURE_LEVEL*)((byteCount >> 2) * 4 + (nint)_Dest);
    }
    internal unsafe static void DestructObjectList(ObjectList* list)
    {
        ObjectListTidy(list);
    }
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal unsafe static void FreePinnedFloats(PaintDotNet.cli.PinnedFloatArray* pinned)
    {
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)new System.IntPtr(*(int*)pinned);
        handle.Free();
        *(int*)pinned = 0;
    }
    [System.Security.SecuritySafeCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal unsafe static PaintDotNet.cli.PinnedFloatArray* AllocPinnedFloats(PaintDotNet.cli.PinnedFloatArray* pinned)
    {
        System.IntPtr handlePtr = (System.IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(null, System.Runtime.InteropServices.GCHandleType.Pinned);
        *(void**)pinned = handlePtr.ToPointer();
        return pinned;
    }
    [System.Security.SecuritySafeCritical]
    internal unsafe static float[] GetPinnedFloats(PaintDotNet.cli.PinnedFloatArray* pinned)
    {
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)new System.IntPtr(*(int*)pinned);
        return (float[])handle.Target;
    }
    internal unsafe static uint ObjectListCalculateGrowth(ObjectList* list, uint newSize)
    {
        // Object entries are 4 bytes, so this growth rule and its cap match the float list's.
        uint oldCapacity = (uint)(*(int*)((nint)list + 8) - *(int*)list >> 2);
        uint half = oldCapacity >> 1;
        if (oldCapacity > 1073741823u - half)
        {
            return 1073741823u;
        }
        uint geometric = half + oldCapacity;
        if (geometric >= newSize)
        {
            return geometric;
        }
        return newSize;
    }
    internal unsafe static ATL.ComObjectEntry* AllocateObjectEntries(std.ObjectEntryAllocator* allocator, uint count)
    {
        if (count > 1073741823u)
        {
            ThrowBadArrayNewLength();
        }
        uint bytes = count * 4u;
        void* block;
        if (bytes >= 4096u)
        {
            block = AllocateAligned(bytes);
        }
        else if (bytes != 0u)
        {
            block = @new(bytes);
        }
        else
        {
            block = null;
        }
        return (ATL.ComObjectEntry*)block;
    }
    /// <summary>
    /// Reserves space for 12-byte entries. It does nothing when the current capacity already
    /// suffices and throws a too-long error above the maximum count.
    /// </summary>
    internal unsafe static void ComEntryListReserve(ComEntryList* list, uint newCapacity)
    {
        // Capacity is counted in 12-byte entries, so a 120-byte span is 10 entries. Asking for 10
        // or fewer does nothing, so a reserve never shrinks the list.
        if (newCapacity > (uint)((*(int*)((nint)list + 8) - *(int*)list) / 12))
        {
            // 357913941 times 12 is 4294967292, so any larger request could not be sized in 32
            // bits.
            if (newCapacity > 357913941u)
            {
                ThrowComEntryListTooLong();
            }
            ComEntryListReallocate(list, newCapacity);
        }
    }
    internal unsafe static void DestructComEntryList(ComEntryList* list)
    {
        ComEntryListTidy(list);
    }
    /// <summary>
    /// Reserves space for 16-byte pinned-string records, using the same rules as
    /// ComEntryListReserve.
    /// </summary>
    internal unsafe static void PinnedStringListReserve(PinnedStringList* list, uint newCapacity)
    {
        // Capacity is the span shifted right by 4 for 16-byte records, so a 160-byte span holds
        // 10.
        if (newCapacity > (uint)(*(int*)((nint)list + 8) - *(int*)list >> 4))
        {
            // 268435455 times 16 is 4294967280, the largest record count whose size fits.
            if (newCapacity > 268435455u)
            {
                ThrowPinnedStringListTooLong();
            }
            PinnedStringListReallocate(list, newCapacity);
        }
    }
    internal unsafe static void PinnedStringListPushBack(PinnedStringList* list, PaintDotNet.cli.pin_str* value)
    {
        // Push back forwards to the emplace helper and discards the element pointer it returns.
        PinnedStringListEmplaceBack(list, value);
    }
    internal unsafe static void DestructPinnedStringList(PinnedStringList* list)
    {
        PinnedStringListTidy(list);
    }
    /// <summary>
    /// The 12-byte property-binding storage follows the same allocation split as the other lists.
    /// </summary>
    internal unsafe static D2D1_PROPERTY_BINDING* AllocatePropertyBindings(PropertyBindingList* allocator, uint count)
    {
        // Same 12-byte bound as ComEntryListReserve.
        if (count > 357913941u)
        {
            ThrowBadArrayNewLength();
        }
        uint bytes = count * 12u;
        void* block;
        if (bytes >= 4096u)
        {
            block = AllocateAligned(bytes);
        }
        else if (bytes != 0u)
        {
            block = @new(bytes);
        }
        else
        {
            block = null;
        }
        return (D2D1_PROPERTY_BINDING*)block;
    }
    internal unsafe static PaintDotNet.cli.pin_str* AllocatePinnedStrings(PinnedStringAllocator* allocator, uint count)
    {
        if (count > 268435455u)
        {
            ThrowBadArrayNewLength();
        }
        uint bytes = count * 16u;
        void* block;
        if (bytes >= 4096u)
        {
            block = AllocateAligned(bytes);
        }
        else if (bytes != 0u)
        {
            block = @new(bytes);
        }
        else
        {
            block = null;
        }
        return (PaintDotNet.cli.pin_str*)block;
    }
    /// <summary>
    /// Appends a pinned string in place when capacity remains. Otherwise it reallocates. Either way
    /// it returns the new element.
    /// </summary>
    internal unsafe static PaintDotNet.cli.pin_str* PinnedStringListEmplaceBack(PinnedStringList* list, PaintDotNet.cli.pin_str* value)
    {
        // The list's last pointer lives at offset 4 and its end pointer at offset 8.
        PaintDotNet.cli.pin_str** lastField = (PaintDotNet.cli.pin_str**)((nint)list + 4);
        uint last = (uint)(*(int*)lastField);
        if ((int)last != *(int*)((nint)list + 8))
        {
            // The copy is built in place at the current last slot before last moves, so a throw
            // from ConstructPinStr leaves the list's size unchanged.
            ConstructPinStr(*lastField, value);
            // The new element's address is captured, and then last advances by one 16-byte record.
            PaintDotNet.cli.pin_str* result = *lastField;
            *lastField = (PaintDotNet.cli.pin_str*)((nint)result + 16);
            return result;
        }
        // At full capacity, the reallocation helper receives the current last address and the
        // value.
        return PinnedStringListEmplaceReallocate(list, last, value);
    }
    /// <summary>
    /// Property bindings need no per-element destruction.
    /// </summary>
    internal unsafe static void DestroyPropertyBindingRange(D2D1_PROPERTY_BINDING* _First, D2D1_PROPERTY_BINDING* _Last, PropertyBindingList* _Al)
    {
    }
    internal unsafe static D2D1_PROPERTY_BINDING* PropertyBindingUninitializedMove(D2D1_PROPERTY_BINDING* _First, D2D1_PROPERTY_BINDING* _Last, D2D1_PROPERTY_BINDING* _Dest, PropertyBindingList* _Al)
    {
        // Same byte-count memmove as the other move helpers. The result rounds down to whole
        // 12-byte bindings, so 36 bytes returns _Dest plus 36.
        int byteCount = (int)((nint)_Last - (nint)_First);
        memmove((void*)_Dest, (void*)_First, (uint)byteCount);
        return (D2D1_PROPERTY_BINDING*)(byteCount / 12 * 12 + (nint)_Dest);
    }
    /// <summary>
    /// Pinned-string records need an explicit destructor for each element, unlike the plain lists
    /// whose destroy helpers do nothing.
    /// </summary>
    internal unsafe static void DestroyPinnedStringRange(PaintDotNet.cli.pin_str* _First, PaintDotNet.cli.pin_str* _Last, PinnedStringAllocator* _Al)
    {
        // Walks the records 16 bytes at a time, so _First must reach _Last exactly; the two must
        // bound a whole number of records.
        while (_First != _Last)
        {
            DestructPinStr(_First);
            _First = (PaintDotNet.cli.pin_str*)((nint)_First + 16);
        }
    }
    /// <summary>
    /// Destroys the records built so far, between its first and last pointers. It runs when a
    /// multi-element construction is abandoned partway.
    /// </summary>
    internal unsafe static void DestructPinnedStringBackout(std.PinnedStringBackout* backout)
    {
        // The backout record holds its first pointer at offset 0 and its last pointer at offset 4.
        PaintDotNet.cli.pin_str* last = *(PaintDotNet.cli.pin_str**)((nint)backout + 4);
        PaintDotNet.cli.pin_str* current = *(PaintDotNet.cli.pin_str**)backout;
        while (current != last)
        {
            DestructPinStr(current);
            current = (PaintDotNet.cli.pin_str*)((nint)current + 16);
        }
    }
    internal unsafe static uint ComEntryListCalculateGrowth(ComEntryList* list, uint newSize)
    {
        // Growth rule for 12-byte entries, capped at 357913941, the same count ComEntryListReserve
        // allows.
        uint oldCapacity = (uint)((*(int*)((nint)list + 8) - *(int*)list) / 12);
        uint half = oldCapacity >> 1;
        if (oldCapacity > 357913941u - half)
        {
            return 357913941u;
        }
        uint geometric = half + oldCapacity;
        if (geometric >= newSize)
        {
            return geometric;
        }
        return newSize;
    }
    internal unsafe static uint PinnedStringListCalculateGrowth(PinnedStringList* list, uint newSize)
    {
        // Growth rule for 16-byte pinned-string records, using the 268435455 cap that
        // PinnedStringListReserve applies.
        uint oldCapacity = (uint)(*(int*)((nint)list + 8) - *(int*)list >> 4);
        uint half = oldCapacity >> 1;
        if (oldCapacity > 268435455u - half)
        {
            return 268435455u;
        }
        uint geometric = half + oldCapacity;
        if (geometric >= newSize)
        {
            return geometric;
        }
        return newSize;
    }
    internal unsafe static void ConstructPinnedStringAt(PinnedStringAllocator* allocator, PaintDotNet.cli.pin_str* _Ptr, PaintDotNet.cli.pin_str* value)
    {
        // Allocator-level construction goes straight to ConstructPinStr, and the allocator
        // argument is not used.
        ConstructPinStr(_Ptr, value);
    }
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal unsafe static void FreePinnedTriangles(PaintDotNet.cli.PinnedTriangleArray* pinned)
    {
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)new System.IntPtr(*(int*)pinned);
        handle.Free();
        *(int*)pinned = 0;
    }
    [System.Security.SecuritySafeCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal unsafe static PaintDotNet.cli.PinnedTriangleArray* AllocPinnedTriangles(PaintDotNet.cli.PinnedTriangleArray* pinned)
    {
        System.IntPtr handlePtr = (System.IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(null, System.Runtime.InteropServices.GCHandleType.Pinned);
        *(void**)pinned = handlePtr.ToPointer();
        return pinned;
    }
    [System.Security.SecuritySafeCritical]
    internal unsafe static PaintDotNet.Rendering.TriangleFloat[] GetPinnedTriangles(PaintDotNet.cli.PinnedTriangleArray* pinned)
    {
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)new System.IntPtr(*(int*)pinned);
        // Returns the pinned triangle array, or null if no target has been set.
        return (PaintDotNet.Rendering.TriangleFloat[])handle.Target;
    }
    internal unsafe static void DestructRectList(RectList* list)
    {
        RectListTidy(list);
    }
    /// <summary>
    /// Rect-list resize with 16-byte elements; same shrink, grow-in-place and reallocate rules as
    /// FloatListResize.
    /// </summary>
    internal unsafe static void RectListResize(RectList* list, uint newSize, std._Value_init_tag* value)
    {
        int last = *(int*)((nint)list + 4);
        int first = *(int*)list;
        // Sizes here are byte spans shifted right by 4 for 16-byte rectangles; for example, 0x100
        // to 0x140 is 4 rectangles.
        uint oldSize = (uint)(last - first >> 4);
        if (newSize < oldSize)
        {
            *(int*)((nint)list + 4) = (int)newSize * 16 + first;
        }
        else if (newSize > oldSize)
        {
            if (newSize > (uint)(*(int*)((nint)list + 8) - first >> 4))
            {
                RectListResizeReallocate(list, newSize, value);
            }
            else
            {
                *(int*)((nint)list + 4) = (int)RectValueInitializeRange((tagRECT*)last, newSize - oldSize, (RectAllocator*)list);
            }
        }
    }
    /// <summary>
    /// Rectangles need no destruction, so this does nothing.
    /// </summary>
    internal unsafe static void DestroyRectRange(tagRECT* _First, tagRECT* _Last, RectAllocator* _Al)
    {
    }
    internal unsafe static void DestructRectScratch(std.RectScratch* scratch)
    {
    }
    internal unsafe static uint RectListCalculateGrowth(RectList* list, uint newSize)
    {
        // Rectangle growth follows the same 1.5-times rule, capped at 268435455 16-byte elements.
        uint oldCapacity = (uint)(*(int*)((nint)list + 8) - *(int*)list >> 4);
        uint half = oldCapacity >> 1;
        if (oldCapacity > 268435455u - half)
        {
            return 268435455u;
        }
        uint geometric = half + oldCapacity;
        if (geometric >= newSize)
        {
            return geometric;
        }
        return newSize;
    }
    internal unsafe static tagRECT* AllocateRects(RectAllocator* allocator, uint count)
    {
        if (count > 268435455u)
        {
            ThrowBadArrayNewLength();
        }
        uint bytes = count * 16u;
        void* block;
        if (bytes >= 4096u)
        {
            block = AllocateAligned(bytes);
        }
        else if (bytes != 0u)
        {
            block = @new(bytes);
        }
        else
        {
            block = null;
        }
        return (tagRECT*)block;
    }
    internal unsafe static tagRECT* RectUninitializedMove(tagRECT* _First, tagRECT* _Last, tagRECT* _Dest, RectAllocator* _Al)
    {
        int byteCount = (int)((nint)_Last - (nint)_First);
        memmove((void*)_Dest, (void*)_First, (uint)byteCount);
        // For a 48-byte span the result is _Dest plus 48, three rectangles on.
        return (tagRECT*)((byteCount >> 4) * 16 + (nint)_Dest);
    }
    /// <summary>
    /// Copies up to cchToCopy characters, stopping at the source terminator, while keeping room for
    /// a terminator in the destination.
    /// </summary>
    internal unsafe static int StringCopyWorkerW(char* pszDest, uint cchDest, uint* pcchNewDestLength, char* pszSrc, uint cchToCopy)
    {
        int hr = 0;
        uint copied = 0u;
        // Callers pass a positive cchDest, and StringCchCopyW rejects zero before calling in.
        if (cchDest != 0u)
        {
            uint remaining = cchToCopy;
            // The loop stops when the destination has no room left, the count runs out, or the
            // source terminator is reached. For example, copying "hi" into 4 characters stops at
            // the terminator with cchDest at 2 and copied at 2, and the result is zero.
            while (cchDest != 0u && remaining != 0u && *pszSrc != '\0')
            {
                *pszDest = *pszSrc;
                pszDest++;
                pszSrc++;
                cchDest = cchDest - 1u;
                remaining = remaining - 1u;
                copied = copied + 1u;
            }
        }
        // If the destination filled up, the last copied character is overwritten by the
        // terminator. The result is the truncation code, with the copied count reduced by one. For
        // example, a 4-character buffer given "hello" holds "hel".
        if (cchDest == 0u)
        {
            pszDest--;
            copied = copied - 1u;
            hr = -2147024774;
        }
        *pszDest = '\0';
        // The final length is reported only when asked for; StringCchCopyW passes null.
        if (pcchNewDestLength != null)
        {
            *pcchNewDestLength = copied;
        }
        return hr;
    }
    /// <summary>
    /// Rejects a zero or oversized destination length. In that case the first character is still
    /// cleared whenever the buffer has any length.
    /// </summary>
    internal unsafe static int StringCchCopyW(char* pszDest, uint cchDest, char* pszSrc)
    {
        int hr = 0;
        // 2147483647 is the largest accepted length, so a length that came from a negative int is
        // refused.
        if (cchDest == 0u || cchDest > 2147483647u)
        {
            hr = -2147024809;
        }
        int result = hr;
        if (hr >= 0)
        {
            // 2147483646 lets the copy run until the source terminator or the buffer limit,
            // whichever comes first.
            result = StringCopyWorkerW(pszDest, cchDest, (uint*)null, pszSrc, 2147483646u);
        }
        else if (cchDest > 0u)
        {
            *(short*)pszDest = 0;
        }
        return result;
    }
    internal unsafe static void DestructCharList(CharList* list)
    {
        CharListTidy(list);
    }
    /// <summary>
    /// Resize for 2-byte characters; sizes are byte distances halved.
    /// </summary>
    internal unsafe static void CharListResize(CharList* list, uint newSize, std._Value_init_tag* value)
    {
        int last = *(int*)((nint)list + 4);
        int first = *(int*)list;
        // Character counts are byte spans shifted right by 1; for example, 0x100 to 0x10A is 5
        // characters.
        uint oldSize = (uint)(last - first >> 1);
        if (newSize < oldSize)
        {
            *(int*)((nint)list + 4) = (int)newSize * 2 + first;
        }
        else if (newSize > oldSize)
        {
            if (newSize > (uint)(*(int*)((nint)list + 8) - first >> 1))
            {
                CharListResizeReallocate(list, newSize, value);
            }
            else
            {
                *(int*)((nint)list + 4) = (int)CharValueInitializeRange((char*)last, newSize - oldSize, (CharAllocator*)list);
            }
        }
    }
    /// <summary>
    /// Characters need no destruction.
    /// </summary>
    internal unsafe static void DestroyCharRange(char* _First, char* _Last, CharAllocator* _Al)
    {
    }
    internal unsafe static uint CharListCalculateGrowth(CharList* list, uint newSize)
    {
        uint oldCapacity = (uint)(*(int*)((nint)list + 8) - *(int*)list >> 1);
        uint half = oldCapacity >> 1;
        // 2147483647 times 2 is 4294967294, so this is the largest character count that fits in 32
        // bits.
        if (oldCapacity > 2147483647u - half)
        {
            return 2147483647u;
        }
        uint geometric = half + oldCapacity;
        if (geometric >= newSize)
        {
            return geometric;
        }
        return newSize;
    }
    internal unsafe static char* CharUninitializedMove(char* _First, char* _Last, char* _Dest, CharAllocator* _Al)
    {
        int byteCount = (int)((nint)_Last - (nint)_First);
        memmove((void*)_Dest, (void*)_First, (uint)byteCount);
        // The result is _Dest plus the byte span rounded down to whole characters.
        return (char*)((byteCount >> 1) * 2 + (nint)_Dest);
    }
    internal unsafe static char* AllocateChars(CharAllocator* allocator, uint count)
    {
        if (count > 2147483647u)
        {
            ThrowBadArrayNewLength();
        }
        uint bytes = count * 2u;
        void* block;
        if (bytes >= 4096u)
        {
            block = AllocateAligned(bytes);
        }
        else if (bytes != 0u)
        {
            block = @new(bytes);
        }
        else
        {
            block = null;
        }
        return (char*)block;
    }
    /// <summary>
    /// Inline objects are not drawn by this renderer. A non-null one gets the not-implemented code
    /// and a null one gets the null-pointer code.
    /// </summary>
    internal unsafe static int TextRendererDrawInlineObject(PaintDotNet.SystemLayer.Native.x86.DirectWrite.CTextLayoutToGeometrySinkRenderer* renderer, void* clientDrawingContext, float originX, float originY, IDWriteInlineObject* pInlineObject, int isSideways, int isRightToLeft, IUnknown* clientDrawingEffect)
    {
        // The other arguments are not examined; only the inline object pointer decides which code
        // comes back.
        if (pInlineObject != null)
        {
            return -2147467263;
        }
        return -2147467261;
    }
    /// <summary>
    /// Copies the renderer's stored pixel-snapping flag from offset 8.
    /// </summary>
    internal unsafe static int TextRendererIsPixelSnappingDisabled(PaintDotNet.SystemLayer.Native.x86.DirectWrite.CTextLayoutToGeometrySinkRenderer* renderer, void* clientDrawingContext, int* pIsDisabled)
    {
        // The flag is copied as a 4-byte int from the renderer itself. No owner offset or
        // initialized check applies to the text renderer.
        if (pIsDisabled == null)
        {
            return -2147467261;
        }
        *pIsDisabled = *(int*)((nint)renderer + 8);
        return 0;
    }
    /// <summary>
    /// Copies the renderer's stored pixels-per-DIP value from offset 36.
    /// </summary>
    internal unsafe static int TextRendererGetPixelsPerDip(PaintDotNet.SystemLayer.Native.x86.DirectWrite.CTextLayoutToGeometrySinkRenderer* renderer, void* clientDrawingContext, float* pPixelsPerDip)
    {
        if (pPixelsPerDip == null)
        {
            return -2147467261;
        }
        *pPixelsPerDip = *(float*)((nint)renderer + 36);
        return 0;
    }
    internal unsafe static ATL.ComObjectEntry* ObjectListPushBack(ObjectList* list, ATL.ComObjectEntry* entry)
    {
        // Same capacity test as CcwEntryListPushBack, but here the pointer to the new entry is
        // returned.
        uint last = (uint)(*(int*)((nint)list + 4));
        if ((int)last != *(int*)((nint)list + 8))
        {
            return ObjectListEmplaceBackWithUnusedCapacity(list, entry);
        }
        return ObjectListEmplaceReallocate(list, last, entry);
    }
    /// <summary>
    /// Caches the process heap handle for later heap calls. This must run before any of them.
    /// </summary>
    internal unsafe static void InitializeProcessHeap()
    {
        // The handle is kept in processHeap for HeapAlloc and HeapFree, which take a heap handle
        // as their first argument.
        processHeap = GetProcessHeap();
    }
    internal unsafe static PaintDotNet.SystemLayer.Native.x86.Imaging.CBitmapCcw* ConstructBitmapCcw(PaintDotNet.SystemLayer.Native.x86.Imaging.CBitmapCcw* ccw)
    {
        // The bitmap wrapper is built on the bitmap source layer.
        ConstructBitmapSourceCcw((PaintDotNet.SystemLayer.Native.x86.Imaging.CBitmapSourceCcw*)ccw);
        return ccw;
    }
    internal unsafe static void DestructBitmapCcw(PaintDotNet.SystemLayer.Native.x86.Imaging.CBitmapCcw* ccw)
    {
        DestructBitmapSourceCcw((PaintDotNet.SystemLayer.Native.x86.Imaging.CBitmapSourceCcw*)ccw);
    }
    internal unsafe static int BitmapCopyPalette(PaintDotNet.SystemLayer.Native.x86.Imaging.CBitmapCcw* ccw, IWICPalette* pIPalette)
    {
        // Palette copying and the other read queries go to the bitmap source code with the pointer
        // unchanged.
        return BitmapSourceCopyPalette((PaintDotNet.SystemLayer.Native.x86.Imaging.CBitmapSourceCcw*)ccw, pIPalette);
    }
    internal unsafe static int BitmapCopyPixels(PaintDotNet.SystemLayer.Native.x86.Imaging.CBitmapCcw* ccw, WICRect* prc, uint cbStride, uint cbBufferSize, byte* pbBuffer)
    {
        return BitmapSourceCopyPixels((PaintDotNet.SystemLayer.Native.x86.Imaging.CBitmapSourceCcw*)ccw, prc, cbStride, cbBufferSize, pbBuffer);
    }
    internal unsafe static int BitmapGetPixelFormat(PaintDotNet.SystemLayer.Native.x86.Imaging.CBitmapCcw* ccw, _GUID* pPixelFormat)
    {
        return BitmapSourceGetPixelFormat((PaintDotNet.SystemLayer.Native.x86.Imaging.CBitmapSourceCcw*)ccw, pPixelFormat);
    }
    internal unsafe static int BitmapGetResolution(PaintDotNet.SystemLayer.Native.x86.Imaging.CBitmapCcw* ccw, double* pDpiX, double* pDpiY)
    {
        return BitmapSourceGetResolution((PaintDotNet.SystemLayer.Native.x86.Imaging.CBitmapSourceCcw*)ccw, pDpiX, pDpiY);
    }
    internal unsafe static int BitmapGetSize(PaintDotNet.SystemLayer.Native.x86.Imaging.CBitmapCcw* ccw, uint* puiWidth, uint* puiHeight)
    {
        // BitmapSourceGetSize reads the cached size relative to this same pointer.
        return BitmapSourceGetSize((PaintDotNet.SystemLayer.Native.x86.Imaging.CBitmapSourceCcw*)ccw, puiWidth, puiHeight);
    }
    /// <summary>
    /// Locks a rectangle of the managed bitmap and hands back a native lock object.
    /// </summary>
    internal unsafe static int BitmapLock(PaintDotNet.SystemLayer.Native.x86.Imaging.CBitmapCcw* ccw, WICRect* prcLock, uint flags, IWICBitmapLock** ppILock)
    {
        if (prcLock != null && ppILock != null)
        {
            *ppILock = null;
            // The bitmap interface sits 80 bytes past its owner.
            PaintDotNet.SystemLayer.Native.x86.ComponentModel.CFxErrorInfoObjectRefBase* owner = (PaintDotNet.SystemLayer.Native.x86.ComponentModel.CFxErrorInfoObjectRefBase*)((nint)ccw - 80);
            // The out slot was cleared before anything can fail, so the caller sees null on every
            // failure path after the null checks.
            int hr = 0;
            try
            {
                VerifyInitialized(owner);
                PaintDotNet.Rendering.RectInt32 lockRect = PaintDotNet.SystemLayer.Native.x86.NativeConversions.FromNative(prcLock);
                // The native lock flags are passed straight through as the managed lock options,
                // so the two enums must keep the same values.
                hr = PaintDotNet.SystemLayer.Native.x86.NativeConversions.CreateNativeBitmapLock(GetBitmap(owner).Lock(lockRect, (PaintDotNet.Imaging.BitmapLockOptions)(int)flags), ppILock);
            }
            catch (System.Exception ex)
            {
                AddException(owner, ex);
                hr = ex.HResult;
            }
            return hr;
        }
        return -2147467261;
    }
    /// <summary>
    /// Palettes cannot be set on this bitmap; the call always fails with the same fixed code.
    /// </summary>
    internal unsafe static int BitmapSetPalette(PaintDotNet.SystemLayer.Native.x86.Imaging.CBitmapCcw* ccw, IWICPalette* pIPalette)
    {
        // The palette argument is ignored, and nothing is recorded on the owner.
        return -2146233067;
    }
    internal unsafe static int BitmapSetResolution(PaintDotNet.SystemLayer.Native.x86.Imaging.CBitmapCcw* ccw, double dpiX, double dpiY)
    {
        // SetResolution uses the same 80-byte owner distance as Lock.
        PaintDotNet.SystemLayer.Native.x86.ComponentModel.CFxErrorInfoObjectRefBase* owner = (PaintDotNet.SystemLayer.Native.x86.ComponentModel.CFxErrorInfoObjectRefBase*)((nint)ccw - 80);
        int hr = 0;
        try
        {
            VerifyInitialized(owner);
            // The two DPI values are stored together as one vector, X then Y.
            PaintDotNet.Rendering.Vector2Double resolution = new PaintDotNet.Rendering.Vector2Double(dpiX, dpiY);
            GetBitmap(owner).Resolution = resolution;
        }
        catch (System.Exception ex)
        {
            AddException(owner, ex);
            hr = ex.HResult;
        }
        return hr;
    }
    internal unsafe static PaintDotNet.Imaging.IBitmap GetBitmap(PaintDotNet.SystemLayer.Native.x86.ComponentModel.CFxErrorInfoObjectRefBase* objectRef)
    {
        return (PaintDotNet.Imaging.IBitmap)GetManagedObject(objectRef);
    }
    internal unsafe static PaintDotNet.SystemLayer.Native.x86.Imaging.CBitmapLockCcw* ConstructBitmapLockCcw(PaintDotNet.SystemLayer.Native.x86.Imaging.CBitmapLockCcw* ccw)
    {
        ConstructObjectRefBase((PaintDotNet.SystemLayer.Native.x86.ComponentModel.CFxErrorInfoObjectRefBase*)ccw);
        return ccw;
    }
    internal unsafe static void DestructBitmapLockCcw(PaintDotNet.SystemLayer.Native.x86.Imaging.CBitmapLockCcw* ccw)
    {
        DestructObjectRefBase((PaintDotNet.SystemLayer.Native.x86.ComponentModel.CFxErrorInfoObjectRefBase*)ccw);
    }
    /// <summary>
    /// Size, stride, buffer size and data pointer are cached in the lock wrapper at offsets 4
    /// through 20, so these getters never call managed code.
    /// </summary>
    internal unsafe static int BitmapLockGetSize(PaintDotNet.SystemLayer.Native.x86.Imaging.CBitmapLockCcw* ccw, uint* puiWidth, uint* puiHeight)
    {
        if (puiWidth != null && puiHeight != null)
        {
            // The lock wrapper's base is 52 bytes back. Only the flag is checked there, and the
            // cached fields are copied as raw 32-bit values.
            int hr = CheckInitialized((PaintDotNet.SystemLayer.Native.x86.ComponentModel.CFxErrorInfoObjectRefBase*)((nint)ccw - 52));
            if (hr >= 0)
            {
                *(int*)puiWidth = *(int*)((nint)ccw + 4);
                *(int*)puiHeight = *(int*)((nint)ccw + 8);
            }
            return hr;
        }
        return -2147467261;
    }
    internal unsafe static int BitmapLockGetStride(PaintDotNet.SystemLayer.Native.x86.Imaging.CBitmapLockCcw* ccw, uint* pcbStride)
    {
        if (pcbStride == null)
        {
            return -2147467261;
        }
        int hr = CheckInitialized((PaintDotNet.SystemLayer.Native.x86.ComponentModel.CFxErrorInfoObjectRefBase*)((nint)ccw - 52));
        if (hr >= 0)
        {
            *(int*)pcbStride = *(int*)((nint)ccw + 12);
        }
        return hr;
    }
    internal unsafe static int BitmapLockGetDataPointer(PaintDotNet.SystemLayer.Native.x86.Imaging.CBitmapLockCcw* ccw, uint* pcbBufferSize, byte** ppbData)
    {
        if (pcbBufferSize != null && ppbData != null)
        {
            int hr = CheckInitialized((PaintDotNet.SystemLayer.Native.x86.ComponentModel.CFxErrorInfoObjectRefBase*)((nint)ccw - 52));
            if (hr >= 0)
            {
                *(int*)pcbBufferSize = *(int*)((nint)ccw + 16);
                *(int*)ppbData = *(int*)((nint)ccw + 20);
            }
            // On a clear flag neither the size nor the data pointer is written.
            return hr;
        }
        return -2147467261;
    }
    internal unsafe static PaintDotNet.SystemLayer.Native.x86.Imaging.CBitmapSourceCcw* ConstructBitmapSourceCcw(PaintDotNet.SystemLayer.Native.x86.Imaging.CBitmapSourceCcw* ccw)
    {
        ConstructObjectRefBase((PaintDotNet.SystemLayer.Native.x86.ComponentModel.CFxErrorInfoObjectRefBase*)ccw);
        return ccw;
    }
    internal unsafe static void DestructBitmapSourceCcw(PaintDotNet.SystemLayer.Native.x86.Imaging.CBitmapSourceCcw* ccw)
    {
        DestructObjectRefBase((PaintDotNet.SystemLayer.Native.x86.ComponentModel.CFxErrorInfoObjectRefBase*)ccw);
    }
    /// <summary>
    /// Copies pixels into the caller's buffer. A null rectangle means the whole bitmap; a null
    /// buffer is rejected.
    /// </summary>
    internal unsafe static int BitmapSourceCopyPixels(PaintDotNet.SystemLayer.Native.x86.Imaging.CBitmapSourceCcw* ccw, WICRect* prc, uint cbStride, uint cbBufferSize, byte* pbBuffer)
    {
        if (pbBuffer == null)
        {
            return -2147467261;
        }
        PaintDotNet.SystemLayer.Native.x86.ComponentModel.CFxErrorInfoObjectRefBase* owner = (PaintDotNet.SystemLayer.Native.x86.ComponentModel.CFxErrorInfoObjectRefBase*)((nint)ccw - 52);
        int hr = 0;
        try
        {
            VerifyInitialized(owner);
            System.Nullable<PaintDotNet.Rendering.RectInt32> sourceRect;
            if (prc == null)
            {
                sourceRect = default(System.Nullable<PaintDotNet.Rendering.RectInt32>);
            }
            else
            {
                sourceRect = PaintDotNet.SystemLayer.Native.x86.NativeConversions.FromNative(prc);
            }
            // The buffer goes over as a raw pointer with its stride and size. cbStride is
            // reinterpreted as int, and the size stays unsigned.
            GetBitmapSource(owner).CopyPixels((void*)pbBuffer, (int)cbStride, cbBufferSize, sourceRect);
        }
        catch (System.Exception ex)
        {
            AddException(owner, ex);
            hr = ex.HResult;
        }
        return hr;
    }
    internal unsafe static int BitmapSourceGetResolution(PaintDotNet.SystemLayer.Native.x86.Imaging.CBitmapSourceCcw* ccw, double* pDpiX, double* pDpiY)
    {
        if (pDpiX != null && pDpiY != null)
        {
            PaintDotNet.SystemLayer.Native.x86.ComponentModel.CFxErrorInfoObjectRefBase* owner = (PaintDotNet.SystemLayer.Native.x86.ComponentModel.CFxErrorInfoObjectRefBase*)((nint)ccw - 52);
            int hr = 0;
            try
            {
                VerifyInitialized(owner);
                // Resolution is read once and both components are written from that one value, so
                // X and Y come from the same read.
                PaintDotNet.Rendering.Vector2Double resolution = GetBitmapSource(owner).Resolution;
                *pDpiX = resolution.X;
                *pDpiY = resolution.Y;
            }
            catch (System.Exception ex)
            {
                AddException(owner, ex);
                hr = ex.HResult;
            }
            return hr;
        }
        return -2147467261;
    }
    internal unsafe static int BitmapSourceGetSize(PaintDotNet.SystemLayer.Native.x86.Imaging.CBitmapSourceCcw* ccw, uint* puiWidth, uint* puiHeight)
    {
        if (puiWidth != null && puiHeight != null)
        {
            // Width and height come from the wrapper's cached fields at offsets 4 and 8, without
            // calling the managed bitmap.
            int hr = CheckInitialized((PaintDotNet.SystemLayer.Native.x86.ComponentModel.CFxErrorInfoObjectRefBase*)((nint)ccw - 52));
            if (hr >= 0)
            {
                *(int*)puiWidth = *(int*)((nint)ccw + 4);
                *(int*)puiHeight = *(int*)((nint)ccw + 8);
            }
            return hr;
        }
        return -2147467261;
    }
    internal unsafe static PaintDotNet.Imaging.IBitmapSource GetBitmapSource(PaintDotNet.SystemLayer.Native.x86.ComponentModel.CFxErrorInfoObjectRefBase* objectRef)
    {
        return (PaintDotNet.Imaging.IBitmapSource)GetManagedObject(objectRef);
    }
    internal unsafe static void DestructHandleList(std.HandleList* list)
    {
        HandleListTidy(list);
    }
    internal unsafe static uint HandleListCalculateGrowth(std.HandleList* list, uint newSize)
    {
        // Handle entries are 4 bytes, so the growth rule and cap match the float list's.
        uint oldCapacity = (uint)(*(int*)((nint)list + 8) - *(int*)list >> 2);
        uint half = oldCapacity >> 1;
        if (oldCapacity > 1073741823u - half)
        {
            return 1073741823u;
        }
        uint geometric = half + oldCapacity;
        if (geometric >= newSize)
        {
            return geometric;
        }
        return newSize;
    }
    internal unsafe static ATL.HandleEntry* AllocateHandleEntries(std.HandleAllocator* allocator, uint count)
    {
        if (count > 1073741823u)
        {
            ThrowBadArrayNewLength();
        }
        uint bytes = count * 4u;
        void* block;
        if (bytes >= 4096u)
        {
            block = AllocateAligned(bytes);
        }
        else if (bytes != 0u)
        {
            block = @new(bytes);
        }
        else
        {
            block = null;
        }
        return (ATL.HandleEntry*)block;
    }
    internal unsafe static void DestructByteList(ByteList* list)
    {
        ByteListTidy(list);
    }
    /// <summary>
    /// Byte-list resize; sizes are plain byte distances.
    /// </summary>
    internal unsafe static void ByteListResize(ByteList* list, uint newSize, std._Value_init_tag* value)
    {
        uint last = (uint)(*(int*)((nint)list + 4));
        uint first = (uint)(*(int*)list);
        // Byte sizes are plain differences; for example, first 0x100 and last 0x108 hold 8 bytes.
        uint oldSize = last - first;
        if (newSize < oldSize)
        {
            *(int*)((nint)list + 4) = (int)(first + newSize);
        }
        else if (newSize > oldSize)
        {
            if (newSize > (uint)(*(int*)((nint)list + 8) - (int)first))
            {
                ByteListResizeReallocate(list, newSize, value);
            }
            else
            {
                *(int*)((nint)list + 4) = (int)ByteValueInitializeRange((byte*)last, newSize - oldSize, (ByteAllocator*)list);
            }
        }
    }
    internal unsafe static void DestroyByteRange(byte* _First, byte* _Last, ByteAllocator* _Al)
    {
    }
    internal unsafe static uint ByteListCalculateGrowth(ByteList* list, uint newSize)
    {
        uint oldCapacity = (uint)(*(int*)((nint)list + 8) - *(int*)list);
        uint half = oldCapacity >> 1;
        // The cap is 2147483647 bytes, the same number as the char list's cap but counted in
        // bytes.
        if (oldCapacity > 2147483647u - half)
        {
            return 2147483647u;
        }
        uint geometric = half + oldCapacity;
        if (geometric >= newSize)
        {
            return geometric;
        }
        return newSize;
    }
    internal unsafe static byte* ByteUninitializedMove(byte* _First, byte* _Last, byte* _Dest, ByteAllocator* _Al)
    {
        int byteCount = (int)((nint)_Last - (nint)_First);
        memmove((void*)_Dest, (void*)_First, (uint)byteCount);
        // No rounding is needed for 1-byte elements, so the result is _Dest plus the byte count.
        return (byte*)(byteCount + (nint)_Dest);
    }
    /// <summary>
    /// Tells the runtime how much memory a wrapped bitmap's pixels take up. It returns false for
    /// bitmaps that are not COM object refs or whose pixel format has no known bit depth.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool TryAddBitmapMemoryPressure(PaintDotNet.Imaging.IBitmap bitmap)
    {
        PaintDotNet.Diagnostics.Validate.IsNotNull<PaintDotNet.Imaging.IBitmap>(bitmap, "bitmap");
        // Only bitmaps that are themselves COM object refs can carry memory pressure. Any other
        // implementation returns false without reading its size.
        PaintDotNet.SystemLayer.Native.x86.ComponentModel.ComObjectRef comObjectRef = bitmap as PaintDotNet.SystemLayer.Native.x86.ComponentModel.ComObjectRef;
        if (comObjectRef == null)
        {
            return false;
        }
        PaintDotNet.Imaging.PixelFormat pixelFormat = ((PaintDotNet.Imaging.IBitmapSource)bitmap).PixelFormat;
        int bitsPerPixel;
        // Formats without a known bit depth report false and add no pressure.
        if (!pixelFormat.TryGetBitsPerPixel(out bitsPerPixel))
        {
            return false;
        }
        PaintDotNet.Rendering.SizeInt32 size = ((PaintDotNet.Imaging.IBitmapSource)bitmap).Size;
        // Width is widened to long so Height times width is computed in 64 bits. For example,
        // 50000 by 50000 gives 2500000000, which would not fit in an int.
        long width = size.Width;
        long pixelCount = size.Height * width;
        // Bytes are rounded up from bits. For example, 100 by 50 pixels at 32 bits gives 20000
        // bytes, and 5000 pixels at 1 bit gives (5000 + 7) / 8 = 625.
        long byteCount = (bitsPerPixel * pixelCount + 7L) / 8L;
        // The rounded-up byte count is passed to the object ref's AddMemoryPressure.
        comObjectRef.AddMemoryPressure(byteCount);
        return true;
    }
    /// <summary>
    /// Formatted write into a wide buffer, with the same destination-length checks as
    /// StringCchCopyW.
    /// </summary>
    internal unsafe static int StringCchVPrintfW(char* pszDest, uint cchDest, char* pszFormat, sbyte* argList)
    {
        int hr = 0;
        if (cchDest == 0u || cchDest > 2147483647u)
        {
            hr = -2147024809;
        }
        int result = hr;
        if (hr >= 0)
        {
            // Formatting is delegated to the worker, which writes at most cchDest minus 1
            // characters plus a terminator.
            result = StringVPrintfWorkerW(pszDest, cchDest, (uint*)null, pszFormat, argList);
        }
        else if (cchDest > 0u)
        {
            *(short*)pszDest = 0;
        }
        return result;
    }
    /// <summary>
    /// Returns zero or the invalid-argument code. Unlike the Cch functions, the caller supplies the
    /// upper bound.
    /// </summary>
    internal unsafe static int StringValidateDestW(char* pszDest, uint cchDest, uint cchMax)
    {
        int hr = 0;
        if (cchDest == 0u || cchDest > cchMax)
        {
            hr = -2147024809;
        }
        return hr;
    }
    /// <summary>
    /// Formats into at most cchDest minus 1 characters and always writes a terminator.
    /// </summary>
    internal unsafe static int StringVPrintfWorkerW(char* pszDest, uint cchDest, uint* pcchNewDestLength, char* pszFormat, sbyte* argList)
    {
        int hr = 0;
        // With a validated cchDest of at least 1, cchMax is 0 or more.
        uint cchMax = cchDest - 1u;
        uint newLength;
        // At most cchMax characters are formatted, leaving the last slot for the terminator.
        int written = _vsnwprintf(pszDest, cchMax, pszFormat, argList);
        // Output that exactly fills the space gets an explicit terminator. A negative result or an
        // overlong result means truncation: the buffer ends at the last slot and the truncation
        // code is returned.
        if (written >= 0 && (uint)written <= cchMax)
        {
            // With cchDest 6, output "hello" returns 5, equal to cchMax, so a terminator is
            // written at index 5. Output "hi" returns 2, and no extra terminator is written here.
            if (written == (int)cchMax)
            {
                *(short*)((int)(cchMax * 2u) + (nint)pszDest) = 0;
                newLength = cchMax;
            }
            else
            {
                newLength = (uint)written;
            }
        }
        else
        {
            *(short*)((int)(cchMax * 2u) + (nint)pszDest) = 0;
            // Any output too long for cchMax characters is cut there and reported with the
            // truncation code.
            newLength = cchMax;
            hr = -2147024774;
        }
        if (pcchNewDestLength != null)
        {
            *pcchNewDestLength = newLength;
        }
        return hr;
    }
    /// <summary>
    /// Narrow counterpart of StringValidateDestW; the buffer pointer itself is not examined.
    /// </summary>
    internal unsafe static int StringValidateDestA(sbyte* __unnamed000, uint cchDest, uint cchMax)
    {
        int hr = 0;
        if (cchDest == 0u || cchDest > cchMax)
        {
            hr = -2147024809;
        }
        return hr;
    }
    /// <summary>
    /// Narrow-character counterpart of StringVPrintfWorkerW, with the same length and terminator
    /// rules.
    /// </summary>
    internal unsafe static int StringVPrintfWorkerA(sbyte* pszDest, uint cchDest, uint* pcchNewDestLength, sbyte* pszFormat, sbyte* argList)
    {
        int hr = 0;
        uint cchMax = cchDest - 1u;
        uint newLength;
        // The secure variant receives both the full buffer size and the count limit of cchMax.
        int written = _vsnprintf_s(pszDest, cchDest, cchMax, pszFormat, argList);
        if (written >= 0 && (uint)written <= cchMax)
        {
            // Byte offsets equal character offsets for narrow strings, so the terminator goes at
            // pszDest plus cchMax.
            if (written == (int)cchMax)
            {
                *(sbyte*)((int)cchMax + (nint)pszDest) = 0;
                newLength = cchMax;
            }
            else
            {
                newLength = (uint)written;
            }
        }
        else
        {
            *(sbyte*)((int)cchMax + (nint)pszDest) = 0;
            newLength = cchMax;
            hr = -2147024774;
        }
        if (pcchNewDestLength != null)
        {
            *pcchNewDestLength = newLength;
        }
        return hr;
    }
    /// <summary>
    /// Allocates a BSTR copy of the string into *pbstr. The slot must be empty on entry, so an
    /// existing string is not overwritten. A null string leaves the slot null and succeeds.
    /// </summary>
    internal unsafe static int StringToBstr(string @string, char** pbstr)
    {
        if (pbstr == null)
        {
            return -2147467261;
        }
        if (*pbstr != null)
        {
            // A non-null slot is refused with a different failure code, so an existing string is
            // neither freed nor overwritten.
            return -2147467259;
        }
        if (@string == null)
        {
            return 0;
        }
        try
        {
            // Marshal.StringToBSTR allocates the BSTR, and the caller becomes responsible for
            // freeing it with SysFreeString.
            System.IntPtr bstr = System.Runtime.InteropServices.Marshal.StringToBSTR(@string);
            *pbstr = (char*)bstr.ToPointer();
            return 0;
        }
        catch (System.Exception ex)
        {
            // An allocation failure comes back as its HResult, and the slot stays null.
            return ex.HResult;
        }
    }
    /// <summary>
    /// Allocates a COM task-memory ANSI copy with the same rules as StringToBstr. The caller frees
    /// it with CoTaskMemFree.
    /// </summary>
    internal unsafe static int StringToCoTaskMemAnsi(string @string, sbyte** ppstr)
    {
        if (ppstr == null)
        {
            return -2147467261;
        }
        if (*ppstr != null)
        {
            return -2147467259;
        }
        if (@string == null)
        {
            return 0;
        }
        try
        {
            // Marshal.StringToCoTaskMemAnsi allocates COM task memory and converts the text to the
            // ANSI code page.
            System.IntPtr ansi = System.Runtime.InteropServices.Marshal.StringToCoTaskMemAnsi(@string);
            *ppstr = (sbyte*)ansi.ToPointer();
            return 0;
        }
        catch (System.Exception ex)
        {
            return ex.HResult;
        }
    }
    internal unsafe static string PtrToStringUni(char* pwsz)
    {
        System.IntPtr ptr = new System.IntPtr((void*)pwsz);
        // Marshal.PtrToStringUni reads up to the first null character, and a null pointer gives a
        // null string.
        return System.Runtime.InteropServices.Marshal.PtrToStringUni(ptr);
    }
    internal unsafe static string PtrToStringAnsi(sbyte* psz)
    {
        System.IntPtr ptr = new System.IntPtr((void*)psz);
        // ANSI bytes are converted using the system code page up to the first zero byte, and a
        // null pointer gives null.
        return System.Runtime.InteropServices.Marshal.PtrToStringAnsi(ptr);
    }
    internal unsafe static string PtrToStringBstr(char* bstr)
    {
        System.IntPtr ptr = new System.IntPtr((void*)bstr);
        // The BSTR's length prefix decides how many characters are read, so embedded null
        // characters are kept.
        return System.Runtime.InteropServices.Marshal.PtrToStringBSTR(ptr);
    }
    /// <summary>
    /// Returns a copy with trailing null or empty entries removed; entries before the last
    /// non-empty one are kept. An empty input is returned as is.
    /// </summary>
    internal static string[] TrimTrailingEmptyStrings(string[] strings)
    {
        PaintDotNet.Diagnostics.Validate.IsNotNull<string[]>(strings, "strings");
        // An empty array is returned as the same instance, not a copy.
        if (strings.Length == 0)
        {
            return strings;
        }
        // Works on a list copy, so the input array is left unchanged.
        System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>(strings);
        int index = list.Count - 1;
        // The loop indexes the original array, which lines up with the list because only the tail
        // is removed. For example, ["a", "", null] ends as ["a"], and an all-empty input ends
        // empty.
        while (index >= 0 && string.IsNullOrEmpty(strings[index]))
        {
            list.RemoveAt(index);
            index = index - 1;
        }
        return PaintDotNet.Collections.EnumerableExtensions.ToArrayEx<string>(list);
    }
    /// <summary>
    /// Converts each string to its own char array. Null entries stay null in the result.
    /// </summary>
    internal static char[][] ToCharArrays(string[] strings)
    {
        PaintDotNet.Diagnostics.Validate.IsNotNull<string[]>(strings, "strings");
        int count = strings.Length;
        char[][] result = new char[count][];
        for (int i = 0; i < strings.Length; i++)
        {
            string value = strings[i];
            // For example, ["ab", null] gives an array holding {'a', 'b'} and null.
            if (value != null)
            {
                result[i] = value.ToCharArray();
            }
        }
        return result;
    }
    internal static void ThrowNestedModuleLoadException(System.Exception innerException, System.Exception nestedException)
    {
        // Always throws, carrying both the first failure and the later one that occurred while
        // handling it.
        throw new b.ModuleLoadExceptionHandlerException("A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n", innerException, nestedException);
    }
    internal static void ThrowModuleLoadException(string errorMessage)
    {
        throw new b.ModuleLoadException(errorMessage);
    }
    internal static void ThrowModuleLoadException(string errorMessage, System.Exception innerException)
    {
        throw new b.ModuleLoadException(errorMessage, innerException);
    }
    internal static void RegisterModuleUninitializer(System.EventHandler handler)
    {
        b.ModuleUninitializer._ModuleUninitializer.AddHandler(handler);
    }
    /// <summary>
    /// Builds a managed Guid from the native layout: one 32-bit field, two 16-bit fields, then
    /// eight single bytes.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal unsafe static System.Guid ToGuid(_GUID* guid)
    {
        // The first field is reinterpreted as unsigned to match the Guid constructor that takes a
        // uint, two ushorts and eight bytes. On x86 the pointer reads use the native struct's own
        // byte order.
        return new System.Guid((uint)(*(int*)guid), *(ushort*)((nint)guid + 4), *(ushort*)((nint)guid + 6), *(byte*)((nint)guid + 8), *(byte*)((nint)guid + 9), *(byte*)((nint)guid + 10), *(byte*)((nint)guid + 11), *(byte*)((nint)guid + 12), *(byte*)((nint)guid + 13), *(byte*)((nint)guid + 14), *(byte*)((nint)guid + 15));
    }
    /// <summary>
    /// EncodePointer and DecodePointer from KERNEL32 encode a pointer with a process-specific value
    /// and reverse that encoding. The reliability contract marks both as not corrupting state.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("KERNEL32.dll", EntryPoint = "DecodePointer")]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Security.SecurityCritical]
    [System.Runtime.ConstrainedExecution.ReliabilityContract(System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, System.Runtime.ConstrainedExecution.Cer.Success)]
    public extern static unsafe void* DecodePointer(void* _Ptr);
    [System.Security.SecurityCritical]
    [System.Runtime.InteropServices.DllImport("KERNEL32.dll", EntryPoint = "EncodePointer")]
    [System.Runtime.ConstrainedExecution.ReliabilityContract(System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, System.Runtime.ConstrainedExecution.Cer.Success)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public extern static unsafe void* EncodePointer(void* _Ptr);
    /// <summary>
    /// Methods marked Unmanaged are implemented in native code. These two are the array and sized
    /// forms of the native delete operator, each taking a pointer and a size.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void DeleteArray(void* p0, uint p1);
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void delete(void* p0, uint p1);
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static unsafe int CoCreateInstance(_GUID* p0, IUnknown* p1, uint p2, _GUID* p3, void** p4);
    /// <summary>
    /// InitializeCriticalSectionEx is what InitializeComCriticalSection calls. A zero result means
    /// failure, with the reason left in the last error.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal extern static unsafe int InitializeCriticalSectionEx(_RTL_CRITICAL_SECTION* p0, uint p1, uint p2);
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal extern static uint GetLastError();
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void delete(void* p0, std.nothrow_t* p1);
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void* @new(uint p0, std.nothrow_t* p1);
    /// <summary>
    /// This group binds the C++ exception runtime: registering, filtering, detecting a rethrow and
    /// unregistering exception objects.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "__CxxUnregisterExceptionObject", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void __CxxUnregisterExceptionObject(void* p0, int p1);
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "__CxxQueryExceptionSize", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static int __CxxQueryExceptionSize();
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "__CxxDetectRethrow", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal extern static unsafe int __CxxDetectRethrow(void* p0);
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "__CxxRegisterExceptionObject", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal extern static unsafe int __CxxRegisterExceptionObject(void* p0, void* p1);
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "__CxxExceptionFilter", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static unsafe int __CxxExceptionFilter(void* p0, void* p1, int p2, void* p3);
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "_purecall", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static int _purecall();
    /// <summary>
    /// __std_exception_copy and __std_exception_destroy manage the data block of standard C++
    /// exceptions.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "__std_exception_destroy", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void __std_exception_destroy(__std_exception_data* p0);
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "__std_exception_copy", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void __std_exception_copy(__std_exception_data* p0, __std_exception_data* p1);
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    internal extern static unsafe void* @new(uint p0);
    /// <summary>
    /// FreeAnsi binds the same free entry as the free import further down, under a different
    /// managed name.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "free", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void FreeAnsi(sbyte* p0);
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "_CxxThrowException", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static unsafe void _CxxThrowException(void* p0, _s__ThrowInfo* p1);
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "_invalid_parameter_noinfo_noreturn", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal extern static void _invalid_parameter_noinfo_noreturn();
    /// <summary>
    /// EnterCriticalSection and LeaveCriticalSection guard the exception slot in AddException,
    /// ClearExceptions and GetAccumulatedException, and also serve LeaveAutoCriticalSection.
    /// </summary>
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "EnterCriticalSection", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static unsafe void EnterCriticalSection(_RTL_CRITICAL_SECTION* p0);
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "DeleteCriticalSection", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static unsafe void DeleteCriticalSection(_RTL_CRITICAL_SECTION* p0);
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "LeaveCriticalSection", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static unsafe void LeaveCriticalSection(_RTL_CRITICAL_SECTION* p0);
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "SysFreeString", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static unsafe void SysFreeString(char* p0);
    /// <summary>
    /// VariantClear is what DestructComVariant calls.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "VariantClear", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal extern static unsafe int VariantClear(tagVARIANT* p0);
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "VariantInit", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void VariantInit(tagVARIANT* p0);
    /// <summary>
    /// CoTaskMemFree releases COM task memory such as the ANSI strings StringToCoTaskMemAnsi hands
    /// out.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "CoTaskMemFree", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void CoTaskMemFree(void* p0);
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal extern static unsafe int Direct2D1_StreamToGeometrySink(ID2D1GeometrySink* p0, byte* p1, uint p2);
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "GetModuleHandleW", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static unsafe HINSTANCE__* GetModuleHandleW(char* p0);
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "gam", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void* TransformPointerA(void* p0);
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "gal", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static unsafe void* TransformPointerB(void* p0);
    /// <summary>
    /// LoadLibraryExW, GetSystemDirectoryW, wcscat_s and LoadLibraryW are the library-loading and
    /// path-building imports.
    /// </summary>
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "LoadLibraryExW", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static unsafe HINSTANCE__* LoadLibraryExW(char* p0, void* p1, uint p2);
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "GetSystemDirectoryW", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal extern static unsafe uint GetSystemDirectoryW(char* p0, uint p1);
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "wcscat_s", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal extern static unsafe int wcscat_s(char* p0, uint p1, char* p2);
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "LoadLibraryW", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static unsafe HINSTANCE__* LoadLibraryW(char* p0);
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "InitializeCriticalSection", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void InitializeCriticalSection(_RTL_CRITICAL_SECTION* p0);
    /// <summary>
    /// memmove handles overlapping ranges, and the uninitialized-move helpers use it for every
    /// element type.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "memmove", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void* memmove(void* p0, void* p1, uint p2);
    /// <summary>
    /// VerifyVersionInfoW checks the running Windows version against a condition mask built with
    /// VerSetConditionMask.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "VerifyVersionInfoW", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal extern static unsafe int VerifyVersionInfoW(_OSVERSIONINFOEXW* p0, uint p1, ulong p2);
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "VerSetConditionMask", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static ulong VerSetConditionMask(ulong p0, uint p1, byte p2);
    /// <summary>
    /// DirectWrite support: construction, destruction and initialization of the inline-object
    /// fixup, plus factory creation and a module-level initializer.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal extern static unsafe PaintDotNet.SystemLayer.Native.x86.DirectWrite.CDWriteInlineObjectQIFixup* ConstructInlineObjectQIFixup(PaintDotNet.SystemLayer.Native.x86.DirectWrite.CDWriteInlineObjectQIFixup* p0);
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    internal extern static unsafe void DestructInlineObjectQIFixup(PaintDotNet.SystemLayer.Native.x86.DirectWrite.CDWriteInlineObjectQIFixup* p0);
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal extern static unsafe int InitializeInlineObjectQIFixup(PaintDotNet.SystemLayer.Native.x86.DirectWrite.CDWriteInlineObjectQIFixup* p0, IDWriteInlineObject* p1);
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    internal extern static unsafe int CreateDWriteFactory(DWRITE_FACTORY_TYPE p0, IDWriteFactory** p1);
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal extern static int InitializeDirectWriteSupport();
    /// <summary>
    /// GetProcessHeap supplies the handle that InitializeProcessHeap caches.
    /// </summary>
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "GetProcessHeap", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static unsafe void* GetProcessHeap();
    /// <summary>
    /// The WIC metadata content functions serialize, match and size metadata against a stream.
    /// </summary>
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "WICSerializeMetadataContent", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static unsafe int WICSerializeMetadataContent(_GUID* p0, IWICMetadataWriter* p1, uint p2, IStream* p3);
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "WICMatchMetadataContent", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static unsafe int WICMatchMetadataContent(_GUID* p0, _GUID* p1, IStream* p2, _GUID* p3);
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "WICGetMetadataContentSize", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static unsafe int WICGetMetadataContentSize(_GUID* p0, IWICMetadataWriter* p1, _ULARGE_INTEGER* p2);
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal extern static unsafe int CreateWicImagingFactory(IWICImagingFactory** p0);
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal extern static int InitializeImagingSupport();
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    internal extern static unsafe int CreateWicImagingFactory2(IWICImagingFactory** p0);
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal extern static unsafe PaintDotNet.SystemLayer.Native.x86.Imaging.CBufferedBitmap* ConstructBufferedBitmap(PaintDotNet.SystemLayer.Native.x86.Imaging.CBufferedBitmap* p0);
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal extern static unsafe PaintDotNet.SystemLayer.Native.x86.Imaging.CWICSharedBitmap* ConstructWicSharedBitmap(PaintDotNet.SystemLayer.Native.x86.Imaging.CWICSharedBitmap* p0);
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void DestructBufferedBitmap(PaintDotNet.SystemLayer.Native.x86.Imaging.CBufferedBitmap* p0);
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void DestructWicSharedBitmap(PaintDotNet.SystemLayer.Native.x86.Imaging.CWICSharedBitmap* p0);
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    internal extern static unsafe int InitializeWicSharedBitmap(PaintDotNet.SystemLayer.Native.x86.Imaging.CWICSharedBitmap* p0, IUnknown* p1, int p2, int p3, double p4, double p5, _GUID* p6, byte* p7, uint p8, uint p9);
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    internal extern static unsafe int InitializeBufferedBitmap(PaintDotNet.SystemLayer.Native.x86.Imaging.CBufferedBitmap* p0, IWICBitmapSource* p1, IWICBitmap* p2, uint p3, int p4);
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "CoTaskMemAlloc", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static unsafe void* CoTaskMemAlloc(uint p0);
    /// <summary>
    /// HeapFree and HeapAlloc take the heap handle first, then flags, then the block or the size.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "HeapFree", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal extern static unsafe int HeapFree(void* p0, uint p1, void* p2);
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "HeapAlloc", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void* HeapAlloc(void* p0, uint p1, uint p2);
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal extern static unsafe InstructionSetStorage* ConstructInstructionSetStorage(InstructionSetStorage* p0);
    /// <summary>
    /// _vsnwprintf is the formatter StringVPrintfWorkerW uses, and _vsnprintf_s serves the narrow
    /// worker.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal extern static unsafe int _vsnwprintf(char* p0, uint p1, char* p2, sbyte* p3);
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    internal extern static unsafe int _vsnprintf_s(sbyte* p0, uint p1, uint p2, sbyte* p3, sbyte* p4);
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    internal extern static unsafe ATL.CAtlComModule* ConstructAtlComModule(ATL.CAtlComModule* p0);
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void DestructAtlComModule(ATL.CAtlComModule* p0);
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "DebugBreak", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static void DebugBreak();
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "free", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void free(void* p0);
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "_errno", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static unsafe int* _errno();
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "FormatMessageW", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal extern static unsafe uint FormatMessageW(uint p0, void* p1, uint p2, uint p3, char* p4, uint p5, sbyte** p6);
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "_invalid_parameter_noinfo", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal extern static void _invalid_parameter_noinfo();
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "GetCurrentThreadId", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static uint GetCurrentThreadId();
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "GetModuleHandleExW", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal extern static unsafe int GetModuleHandleExW(uint p0, char* p1, HINSTANCE__** p2);
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "GetModuleFileNameA", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal extern static unsafe uint GetModuleFileNameA(HINSTANCE__* p0, sbyte* p1, uint p2);
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal extern static unsafe CPdnSystemLayerNativeModule* ConstructNativeModule(CPdnSystemLayerNativeModule* p0);
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void DestructNativeModule(CPdnSystemLayerNativeModule* p0);
    /// <summary>
    /// InitPropVariantFromFileTime and PropVariantClear build and release PROPVARIANT values.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "InitPropVariantFromFileTime", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal extern static unsafe int InitPropVariantFromFileTime(_FILETIME* p0, tagPROPVARIANT* p1);
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "PropVariantClear", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static unsafe int PropVariantClear(tagPROPVARIANT* p0);
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void* _getFiberPtrId();
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "_cexit", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal extern static void _cexit();
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "Sleep", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal extern static void Sleep(uint p0);
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "abort", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static void abort();
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal extern static void __security_init_cookie();
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "__current_exception_context", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void** __current_exception_context();
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "terminate", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static void terminate();
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "__current_exception", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void** __current_exception();
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "__FrameUnwindFilter", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal extern static unsafe int __FrameUnwindFilter(_EXCEPTION_POINTERS* p0);
}
