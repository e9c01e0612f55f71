/*
 * Wraps a native WIC raw-image develop interface as a managed frame decoder, and its properties
 * and methods map one to one onto the native getters and setters. Every member first takes a
 * SelfHandle, reads the native pointer from it, makes one native call and turns a failing HRESULT
 * into an exception with ThrowOnError. Values cross the boundary by casts: enums by numeric value,
 * uint counts to int, and the capabilities struct by a bitwise copy. Static factories build either
 * a direct wrapper or a proxy, and the Try forms return null when the object does not expose the
 * interface.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;
using WinRT;
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging;

[ComObjectRefImpl<IWICDevelopRaw>]
internal partial class WICDevelopRaw
    : WICBitmapFrameDecode
    , IDevelopRaw
{
    /// <summary>
    /// The native pointer goes to the frame-decode base as that interface, because the develop
    /// interface extends it; the members here later cast the stored pointer back.
    /// </summary>
    public unsafe WICDevelopRaw(
        IWICDevelopRaw* pObject)
        : base((IWICBitmapFrameDecode*)(PIWICDevelopRaw)pObject)
    {
    }

    public unsafe double Contrast
    {
        get
        {
            // The handle is disposed at the end of the getter, which keeps this wrapper reachable
            // until the native call and the read of its out value are done.
            using var windowsObject = AcquireSelfHandle();
            double contrast;
            // ThrowOnError runs before the local is read, so a failed call never returns an unset
            // value.
            windowsObject.pWICDevelopRaw->GetContrast(&contrast).ThrowOnError();
            return contrast;
        }
        set
        {
            using var windowsObject = AcquireSelfHandle();
            // The value is passed straight through with no range check here; a failure HRESULT
            // from the native setter becomes an exception.
            windowsObject.pWICDevelopRaw->SetContrast(value).ThrowOnError();
        }
    }

    public unsafe double ExposureCompensation
    {
        get
        {
            using var windowsObject = AcquireSelfHandle();
            double exposureCompensation;
            windowsObject.pWICDevelopRaw->GetExposureCompensation(&exposureCompensation).ThrowOnError();
            return exposureCompensation;
        }
        set
        {
            using var windowsObject = AcquireSelfHandle();
            windowsObject.pWICDevelopRaw->SetExposureCompensation(value).ThrowOnError();
        }
    }

    public unsafe double Gamma
    {
        get
        {
            using var windowsObject = AcquireSelfHandle();
            double gamma;
            windowsObject.pWICDevelopRaw->GetGamma(&gamma).ThrowOnError();
            return gamma;
        }
        set
        {
            using var windowsObject = AcquireSelfHandle();
            windowsObject.pWICDevelopRaw->SetGamma(value).ThrowOnError();
        }
    }

    public unsafe KelvinRangeInfo KelvinRangeInfo
    {
        get
        {
            using var windowsObject = AcquireSelfHandle();
            uint minKelvinTemp;
            uint maxKelvinTemp;
            uint kelvinTempStepValue;
            windowsObject
                .pWICDevelopRaw->GetKelvinRangeInfo(
                    &minKelvinTemp, // pMinKelvinTemp
                    &maxKelvinTemp, // pMaxKelvinTemp
                    &kelvinTempStepValue) // pKelvinTempStepValue
                .ThrowOnError();

            // The constructor arguments follow the native out-parameter order, minimum then
            // maximum then step, each cast from uint to int.
            return new((int)minKelvinTemp, (int)maxKelvinTemp, (int)kelvinTempStepValue);
        }
    }

    public unsafe NamedWhitePoint NamedWhitePoint
    {
        get
        {
            using var windowsObject = AcquireSelfHandle();
            WICNamedWhitePoint whitePoint;
            windowsObject.pWICDevelopRaw->GetNamedWhitePoint(&whitePoint).ThrowOnError();
            // The cast copies the numeric value, so the mapping holds only if NamedWhitePoint
            // members share values with WICNamedWhitePoint; the setter relies on the same rule in
            // reverse.
            return (NamedWhitePoint)whitePoint;
        }

        set
        {
            using var windowsObject = AcquireSelfHandle();
            windowsObject.pWICDevelopRaw->SetNamedWhitePoint((WICNamedWhitePoint)value).ThrowOnError();
        }
    }

    public unsafe double NoiseReduction
    {
        get
        {
            using var windowsObject = AcquireSelfHandle();
            double noiseReductionAmount;
            windowsObject.pWICDevelopRaw->GetNoiseReduction(&noiseReductionAmount).ThrowOnError();
            return noiseReductionAmount;
        }
        set
        {
            using var windowsObject = AcquireSelfHandle();
            windowsObject.pWICDevelopRaw->SetNoiseReduction(value).ThrowOnError();
        }
    }

    public unsafe RawRenderMode RenderMode
    {
        get
        {
            using var windowsObject = AcquireSelfHandle();
            WICRawRenderMode renderMode;
            windowsObject.pWICDevelopRaw->GetRenderMode(&renderMode).ThrowOnError();
            // As with NamedWhitePoint, RawRenderMode and WICRawRenderMode must share numeric
            // values in both directions.
            return (RawRenderMode)renderMode;
        }
        set
        {
            using var windowsObject = AcquireSelfHandle();
            windowsObject.pWICDevelopRaw->SetRenderMode((WICRawRenderMode)value).ThrowOnError();
        }
    }

    public unsafe RawCapabilitiesInfo RawCapabilitiesInfo
    {
        get
        {
            using var windowsObject = AcquireSelfHandle();
            WICRawCapabilitiesInfo driverInfo;
            windowsObject.pWICDevelopRaw->QueryRawCapabilitiesInfo(&driverInfo).ThrowOnError();
            // BitCast reinterprets the bytes of the native struct and throws when the two types
            // differ in size, so RawCapabilitiesInfo must match WICRawCapabilitiesInfo field for
            // field.
            return System.Runtime.CompilerServices.Unsafe.BitCast<WICRawCapabilitiesInfo, RawCapabilitiesInfo>(driverInfo);
        }
    }

    public unsafe double Rotation
    {
        get
        {
            using var windowsObject = AcquireSelfHandle();
            double rotationAmount;
            windowsObject.pWICDevelopRaw->GetRotation(&rotationAmount).ThrowOnError();
            return rotationAmount;
        }
        set
        {
            using var windowsObject = AcquireSelfHandle();
            windowsObject.pWICDevelopRaw->SetRotation(value).ThrowOnError();
        }
    }

    public unsafe double Saturation
    {
        get
        {
            using var windowsObject = AcquireSelfHandle();
            double saturation;
            windowsObject.pWICDevelopRaw->GetSaturation(&saturation).ThrowOnError();
            return saturation;
        }
        set
        {
            using var windowsObject = AcquireSelfHandle();
            windowsObject.pWICDevelopRaw->SetSaturation(value).ThrowOnError();
        }
    }

    public unsafe double Sharpness
    {
        get
        {
            using var windowsObject = AcquireSelfHandle();
            double sharpness;
            windowsObject.pWICDevelopRaw->GetSharpness(&sharpness).ThrowOnError();
            return sharpness;
        }
        set
        {
            using var windowsObject = AcquireSelfHandle();
            windowsObject.pWICDevelopRaw->SetSharpness(value).ThrowOnError();
        }
    }

    public unsafe double Tint
    {
        get
        {
            using var windowsObject = AcquireSelfHandle();
            double tint;
            windowsObject.pWICDevelopRaw->GetTint(&tint).ThrowOnError();
            return tint;
        }
        set
        {
            using var windowsObject = AcquireSelfHandle();
            windowsObject.pWICDevelopRaw->SetTint(value).ThrowOnError();
        }
    }

    public unsafe int WhitePointKelvin
    {
        get
        {
            using var windowsObject = AcquireSelfHandle();
            uint whitePointKelvin;
            windowsObject.pWICDevelopRaw->GetWhitePointKelvin(&whitePointKelvin).ThrowOnError();
            // The unsigned native value is cast to int to fit the property type; the setter casts
            // back the other way.
            return (int)whitePointKelvin;
        }
        set
        {
            using var windowsObject = AcquireSelfHandle();
            windowsObject.pWICDevelopRaw->SetWhitePointKelvin((uint)value).ThrowOnError();
        }
    }

    public unsafe WhitePointRgb WhitePointRgb
    {
        get
        {
            using var windowsObject = AcquireSelfHandle();
            uint red;
            uint green;
            uint blue;
            windowsObject.pWICDevelopRaw->GetWhitePointRGB(&red, &green, &blue).ThrowOnError();
            // The three channels come back as separate out values and are packed into one
            // WhitePointRgb in red, green, blue order; the setter unpacks them in the same order.
            return new((int)red, (int)green, (int)blue);
        }
        set
        {
            using var windowsObject = AcquireSelfHandle();
            windowsObject.pWICDevelopRaw->SetWhitePointRGB((uint)value.Red, (uint)value.Green, (uint)value.Blue).ThrowOnError();
        }
    }

    public unsafe PaintDotNet.ComponentModel.IPropertyBag2 GetCurrentParameterSet()
    {
        using var windowsObject = AcquireSelfHandle();
        using ComPtr<TerraFX.Interop.Windows.IPropertyBag2> spCurrentParametersSet = default;

        // The ComPtr receives the native property bag and releases its own reference when the
        // method returns, after CreateRef has built the managed wrapper from it.
        windowsObject.pWICDevelopRaw->GetCurrentParameterSet(spCurrentParametersSet.GetAddressOf()).ThrowOnError();
        return ComObjectRef.CreateRef<PaintDotNet.ComponentModel.IPropertyBag2>(spCurrentParametersSet).NotNull();
    }

    public unsafe void LoadParameterSet(RawParameterSet parameterSet)
    {
        using var windowsObject = AcquireSelfHandle();
        // The enum is passed by numeric value, so RawParameterSet members must match
        // WICRawParameterSet.
        windowsObject.pWICDevelopRaw->LoadParameterSet((WICRawParameterSet)parameterSet).ThrowOnError();
    }

    public unsafe void SetDestinationColorContext(IColorContext colorContext)
    {
        ComPtr<IWICColorContext> spColorContext = default;
        try
        {
            // The managed color context is unwrapped to its native interface before the handle is
            // taken, so a failure here throws before this object's disposed check runs.
            ComObject.GetIUnknown(colorContext, &spColorContext).ThrowOnError();
            using var windowsObject = AcquireSelfHandle();
            windowsObject.pWICDevelopRaw->SetDestinationColorContext(spColorContext).ThrowOnError();
        }
        finally
        {
            // Runs on every path, including when GetIUnknown or the native setter throws, so the
            // native reference obtained above is released.
            spColorContext.Dispose();
        }
    }

    public unsafe void SetNotificationCallback(IDevelopRawNotificationCallback callback)
    {
        ComPtr<IWICDevelopRawNotificationCallback> spCallback = default;
        try
        {
            // Same pattern as SetDestinationColorContext: the managed callback is unwrapped to its
            // native interface, handed to the native object, and the local reference is released
            // in finally.
            ComObject.GetIUnknown(callback, &spCallback).ThrowOnError();
            using var windowsObject = AcquireSelfHandle();
            windowsObject
                .pWICDevelopRaw
                ->SetNotificationCallback(spCallback)
                .ThrowOnError();
        }
        finally
        {
            spCallback.Dispose();
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected new SelfHandle AcquireSelfHandle()
    {
        // Hides the base method with new so members here get a handle typed for the develop
        // interface; each call builds a fresh struct and takes no native reference.
        return new(this);
    }

    internal static unsafe WICDevelopRaw Create(IWICDevelopRaw* pObject)
    {
        // No QueryInterface happens here, so the caller must pass a pointer that already is the
        // develop interface.
        return new WICDevelopRaw(pObject);
    }

    internal static unsafe WICDevelopRaw? TryCreate(IUnknown* pUnknown)
    {
        using ComPtr<IWICDevelopRaw> object_ = default;

        // QueryInterface both tests for and fetches the interface; on failure null is returned
        // instead of an exception, and either way the local ComPtr releases its reference when the
        // method returns.
        return pUnknown->QueryInterface(__uuidof<IWICDevelopRaw>(), (void**)object_.GetAddressOf()).SUCCEEDED
            ? Create(object_)
            : null;
    }

    internal static unsafe IObjectRefProxy CreateProxy(
        IObjectRef innerRef,
        IWICDevelopRaw* pObject,
        ObjectRefProxyOptions proxyOptions)
    {
        // Builds the proxy form, which receives the inner object reference together with the
        // native pointer and the options.
        return new Proxies.WICDevelopRawProxy(innerRef, pObject, proxyOptions);
    }

    internal static unsafe IObjectRefProxy? TryCreateProxy(
        IObjectRef innerRef,
        IUnknown* pUnknown,
        ObjectRefProxyOptions proxyOptions)
    {
        using ComPtr<IWICDevelopRaw> object_ = default;

        // Mirrors TryCreate, but a successful query produces a proxy around innerRef rather than a
        // direct wrapper.
        return pUnknown->QueryInterface(__uuidof<IWICDevelopRaw>(), (void**)object_.GetAddressOf()).SUCCEEDED
            ? CreateProxy(innerRef, object_, proxyOptions)
            : null;
    }

    unsafe void IBitmapSource.CopyPixels(void* pBuffer, int bufferStride, uint bufferSize, in RectInt32? srcRect)
    {
        // The explicit interface member forwards to the class's own CopyPixels, passing srcRect by
        // in so a null rectangle reaches it unchanged.
        CopyPixels(pBuffer, bufferStride, bufferSize, in srcRect);
    }

    // This is in a separate "readonly ref" struct to avoid a restriction that C# has
    // with using C# 13's "extended lifetime" semantics with "allow unsafe blocks" turned on,
    // i.e. "System.NotSupportedException: UnsafeBlock cannot be used with iterators or async methods"
    protected readonly ref struct SelfHandle
        : IDisposable
    {
        /// <summary>
        /// The wrapper this handle guards; holding it here is what lets Dispose keep it alive.
        /// </summary>
        private readonly WICDevelopRaw self;

        /// <summary>
        /// The pointer is read from the wrapper on each access and cast to the develop interface;
        /// callers use it only inside the using scope, before Dispose runs.
        /// </summary>
        public unsafe IWICDevelopRaw* pWICDevelopRaw
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (IWICDevelopRaw*)self.DangerousGetNativeObjectNoAddRef();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(
            WICDevelopRaw self)
        {
            // The disposed check runs once, when the handle is made, so the member body after the
            // using line works on an object that passed it.
            self.VerifyNotDisposed();
            this.self = self;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Dispose()
        {
            // GC.KeepAlive keeps the wrapper reachable up to this point, so the garbage collector
            // cannot treat it as dead while a raw pointer taken from it is still in use.
            GC.KeepAlive(self);
        }
    }
}
