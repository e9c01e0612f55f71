/*
 * Implements the IUIAnimationInterpolator methods that native Windows Animation code reaches
 * through this wrapper's vtable, each forwarding to the managed IAnimationInterpolator returned by
 * GetObject. Time values arrive as plain doubles and are cast to and from AnimationSeconds at the
 * boundary. Each method returns S_OK on success; any exception is handed to ExceptionTunnel and
 * its HResult is returned instead, so no exception crosses into native code. Methods with output
 * pointers check them for null first and return E_POINTER without touching the managed object.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using PaintDotNet.Interop;
using TerraFX.Interop;
using TerraFX.Interop.Windows;
using IUnknown = TerraFX.Interop.Windows.IUnknown;

namespace PaintDotNet.Animation;

internal unsafe partial struct CUIAnimationInterpolatorCcw
    : IUIAnimationInterpolator.Interface,
      IUnknown.Interface,
      INativeGuid,
      IComCallableWrapper<IAnimationInterpolator>,
      IComGetObject<IAnimationInterpolator>
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT SetInitialValueAndVelocity(double initialValue, double initialVelocity)
    {
        try
        {
            GetObject().SetInitialValueAndVelocity(initialValue, initialVelocity);
            return S.S_OK;
        }
        catch (Exception e)
        {
            // The exception itself is kept with ExceptionTunnel; only its HResult can travel back
            // through the native return value.
            ExceptionTunnel.SetException(e);
            return e.HResult;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT SetDuration(double duration)
    {
        try
        {
            GetObject().Duration = (AnimationSeconds)duration;
            return S.S_OK;
        }
        catch (Exception e)
        {
            ExceptionTunnel.SetException(e);
            return e.HResult;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT GetDuration(double* duration)
    {
        // A null output pointer is rejected before GetObject is called, so the managed object is
        // never queried for a result that has nowhere to go.
        if (duration == null)
        {
            return E.E_POINTER;
        }

        try
        {
            *duration = (double)GetObject().Duration;
            return S.S_OK;
        }
        catch (Exception e)
        {
            ExceptionTunnel.SetException(e);
            return e.HResult;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT GetFinalValue(double* value)
    {
        if (value == null)
        {
            return E.E_POINTER;
        }

        try
        {
            *value = GetObject().FinalValue;
            return S.S_OK;
        }
        catch (Exception e)
        {
            ExceptionTunnel.SetException(e);
            return e.HResult;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT InterpolateValue(double offset, double* value)
    {
        if (value == null)
        {
            return E.E_POINTER;
        }

        try
        {
            *value = GetObject().InterpolateValue((AnimationSeconds)offset);
            return S.S_OK;
        }
        catch (Exception e)
        {
            ExceptionTunnel.SetException(e);
            return e.HResult;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT InterpolateVelocity(double offset, double* velocity)
    {
        if (velocity == null)
        {
            return E.E_POINTER;
        }

        try
        {
            *velocity = GetObject().InterpolateVelocity((AnimationSeconds)offset);
            return S.S_OK;
        }
        catch (Exception e)
        {
            ExceptionTunnel.SetException(e);
            return e.HResult;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT GetDependencies(
        UI_ANIMATION_DEPENDENCIES* initialValueDependencies,
        UI_ANIMATION_DEPENDENCIES* initialVelocityDependencies,
        UI_ANIMATION_DEPENDENCIES* durationDependencies)
    {
        // All three pointers are checked before any is written, so a single null leaves none of
        // the outputs changed.
        if (initialValueDependencies == null || initialVelocityDependencies == null || durationDependencies == null)
        {
            return E.E_POINTER;
        }

        try
        {
            *initialValueDependencies = (UI_ANIMATION_DEPENDENCIES)GetObject().InitialValueDependencies;
            *initialVelocityDependencies = (UI_ANIMATION_DEPENDENCIES)GetObject().InitialVelocityDependencies;
            *durationDependencies = (UI_ANIMATION_DEPENDENCIES)GetObject().DurationDependencies;
            return S.S_OK;
        }
        catch (Exception e)
        {
            ExceptionTunnel.SetException(e);
            return e.HResult;
        }
    }
}
