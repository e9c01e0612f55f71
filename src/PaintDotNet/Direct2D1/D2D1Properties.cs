/*
 * Wraps a native Direct2D ID2D1Properties object so effect properties can be counted, named,
 * typed, read and written by index or by name, and nested property sets reached. Each accessor
 * first takes a SelfHandle, which checks the wrapper is not disposed and keeps it reachable while
 * the raw pointer is used, then enters the factory lock around the native calls. Plain values move
 * through byte spans, while properties whose native type is COLOR_CONTEXT or IUNKNOWN are refused
 * there and must go through GetValueRef or SetValueRef, which exchange COM interface pointers.
 * Static Create, TryCreate and proxy factories build wrappers from raw COM pointers.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using PointerToolkit;
using System;
using System.Buffers;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static PointerToolkit.PtrOperators;
using static TerraFX.Interop.DirectX.D2D1;
using static TerraFX.Interop.DirectX.D2D1_PROPERTY_TYPE;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Direct2D1;

/// <summary>
/// Provides access to <c>ID2D1Properties</c>.
/// </summary>
[ComObjectRefImpl<ID2D1Properties>]
internal partial class D2D1Properties
    : D2D1ThreadUnsafeObject,
    IDeviceEffectProperties
{
    /// <summary>
    /// Initializes a new instance of the <see cref="D2D1Properties"/> class.
    /// </summary>
    /// <param name="pObject">The native <c>ID2D1Properties</c> object to wrap.</param>
    public unsafe D2D1Properties(ID2D1Properties* pObject)
        : base((IUnknown*)pObject)
    {
    }
    
    /// <summary>
    /// Returns the native count cast to int; the count is read under the factory lock like every
    /// other native access here.
    /// </summary>
    public unsafe int PropertyCount
    {
        get
        {
            // The handle is taken before the lock so the not-disposed check runs first;
            // using-declarations dispose in reverse, so the lock is left before the handle's
            // Dispose keeps the wrapper alive.
            using var recursionCount = AcquireSelfHandle();
            using var _ = EnterFactoryLock();

            return (int)recursionCount.pD2D1Properties->GetPropertyCount();
        }
    }

    /// <summary>
    /// Returns false when the native name length is zero, which is how an index with no property
    /// shows up; a negative index wraps to a large uint and lands there too.
    /// </summary>
    public unsafe bool TryGetPropertyName(int index, [NotNullWhen(true)] out string? name)
    {
        using var recursionCount = AcquireSelfHandle();
        using var _ = EnterFactoryLock();

        // The reported length excludes the null terminator.
        var length = recursionCount.pD2D1Properties->GetPropertyNameLength((uint)index);
        if (length == 0)
        {
            name = null;
            return false;
        }

        // string.Create allocates exactly length chars and lets the native call write straight
        // into the new string; the pointer and index travel in the state tuple because the lambda
        // is static, and the checked cast throws OverflowException if length exceeds int.MaxValue.
        name = string.Create(
            checked((int)length),
            (pProperties: __ptr(recursionCount.pD2D1Properties), index),
            static (span, state) =>
            {
                fixed (char* pName = &span.GetPinnableReference())
                {
                    // The buffer size passed is span.Length + 1 because the native call also
                    // writes a terminator, which falls on the null slot every .NET string keeps
                    // after its last char; for a 5-char name, 6 is passed.
                    state.pProperties.Get()->GetPropertyName((uint)state.index, pName, (uint)(span.Length + 1)).ThrowOnError();
                }
            });

        return true;
    }

    /// <summary>
    /// Returns false only for the NoSubProperties result; any other failing HRESULT throws.
    /// </summary>
    public unsafe bool TryGetSubProperties(int index, [NotNullWhen(true)] out IDeviceEffectProperties? subProperties)
    {
        using var recursionCount = AcquireSelfHandle();
        using ComPtr<ID2D1Properties> spSubProperties = default;

        // The lock covers only the native call; wrapping and factory binding below run after it is
        // released.
        using (var __ = EnterFactoryLock())
        {
            var hr = recursionCount.pD2D1Properties->GetSubProperties((uint)index, spSubProperties.GetAddressOf());
            // This HRESULT means the property exists but has no nested set, so it is reported as
            // false instead of an exception.
            if (hr == (int)Direct2D1Error.NoSubProperties)
            {
                subProperties = null;
                return false;
            }
            else
            {
                hr.ThrowOnError();
            }
        }

        // NotNull throws if CreateRef yields null; the string is only the expression text used in
        // that message.
        subProperties = ComObjectRef.CreateRef<IDeviceEffectProperties>(spSubProperties).NotNull("ComObjectRef.CreateRef<IDeviceEffectProperties>(spSubProperties)");
        // The returned set is tied to the same Factory as this wrapper.
        EnsureBoundToFactory(subProperties, Factory);
        return true;
    }

    public unsafe bool TryGetPropertyType(int index, out DeviceEffectPropertyType type)
    {
        using var recursionCount = AcquireSelfHandle();
        using var _ = EnterFactoryLock();

        // The uint cast is unchecked so a negative index wraps instead of throwing; an index with
        // no property yields type 0 (unknown), which maps to false.
        type = (DeviceEffectPropertyType)recursionCount.pD2D1Properties->GetType(unchecked((uint)index));

        return type != 0;
    }

    public unsafe bool TryGetValueSize(int index, out int size)
    {
        using var recursionCount = AcquireSelfHandle();
        using var _ = EnterFactoryLock();

        size = (int)recursionCount.pD2D1Properties->GetValueSize((uint)index);

        // A size of zero alone does not prove the index is invalid, so the native type is checked
        // too; the result is true when either is nonzero.
        return size != 0 || recursionCount.pD2D1Properties->GetType((uint)index) != 0;
    }

    public unsafe void GetValue(int index, DeviceEffectPropertyType type, Span<byte> data)
    {
        using var recursionCount = AcquireSelfHandle();
        using var _ = EnterFactoryLock();

        var d2dType = recursionCount.pD2D1Properties->GetType((uint)index);
        // Interface-typed properties are refused because their value is a reference-counted COM
        // pointer, which GetValueRef handles instead of a raw byte copy.
        switch (d2dType)
        {
            case D2D1_PROPERTY_TYPE_COLOR_CONTEXT:
            case D2D1_PROPERTY_TYPE_IUNKNOWN:
                throw new ArgumentException($"Properties of type IObjectRef or ColorContext must be retrieved with {nameof(GetValueRef)} (d2dType={d2dType})");
        }

        fixed (byte* pData = &data.GetPinnableReference())
        {
            using ExceptionTunnel tunnel = new ExceptionTunnel();
            HRESULT hr;
            // The caller's requested type, not d2dType, is passed, so a type or buffer-size
            // mismatch comes back from the native call as a failing HRESULT and then an exception.
            hr = recursionCount.pD2D1Properties->GetValue(
                (uint)index,
                (D2D1_PROPERTY_TYPE)type,
                pData,
                checked((uint)data.Length));
            tunnel.ThrowOnError(hr);
        }
    }

    public unsafe void GetValueByName(string name, DeviceEffectPropertyType type, Span<byte> data)
    {
        using var recursionCount = AcquireSelfHandle();
        // The name stays pinned for both the index lookup and the GetValueByName call; the lock is
        // entered only after pinning.
        fixed (char* pName = name)
        {
            using var _ = EnterFactoryLock();

            var index = recursionCount.pD2D1Properties->GetPropertyIndex(pName);
            // An unknown name throws KeyNotFoundException carrying the name.
            if (index == D2D1_INVALID_PROPERTY_INDEX)
            {
                throw new KeyNotFoundException(name);
            }

            // The type is checked through the resolved index while the value itself is still read
            // by name.
            var d2dType = recursionCount.pD2D1Properties->GetType(index);
            switch (d2dType)
            {
                case D2D1_PROPERTY_TYPE_COLOR_CONTEXT:
                case D2D1_PROPERTY_TYPE_IUNKNOWN:
                    throw new ArgumentException($"Properties of type IObjectRef or ColorContext must be retrieved with GetValueRefByName (d2dType={d2dType})");
            }

            fixed (byte* pData = &data.GetPinnableReference())
            {
                using ExceptionTunnel tunnel = new ExceptionTunnel();
                HRESULT hr;
                hr = recursionCount.pD2D1Properties->GetValueByName(
                    pName,
                    (D2D1_PROPERTY_TYPE)type,
                    pData,
                    checked((uint)data.Length));
                tunnel.ThrowOnError(hr);
            }
        }
    }

    /// <summary>
    /// Reads an interface-typed property and wraps it as an IObjectRef of interfaceType; any other
    /// native type throws ArgumentException.
    /// </summary>
    public unsafe IObjectRef GetValueRef(int index, DeviceEffectPropertyType type, Type interfaceType)
    {
        using var recursionCount = AcquireSelfHandle();
        using var _ = EnterFactoryLock();

        var d2dType = recursionCount.pD2D1Properties->GetType(unchecked((uint)index));
        switch (d2dType)
        {
            case D2D1_PROPERTY_TYPE_COLOR_CONTEXT:
            case D2D1_PROPERTY_TYPE_IUNKNOWN:
                // GetValue writes the interface pointer straight into this ComPtr's storage, and
                // the finally releases the reference it holds whether or not wrapping succeeds.
                ComPtr<IUnknown> spUnknown = default;
                try
                {
                    using (ExceptionTunnel tunnel = new ExceptionTunnel())
                    {
                        HRESULT hr;
                        hr = recursionCount.pD2D1Properties->GetValue(
                                (uint)index,
                                (D2D1_PROPERTY_TYPE)type,
                                (byte*)&spUnknown,
                                (uint)sizeof(IUnknown*));
                        tunnel.ThrowOnError(hr);

                        return ComObjectRef.CreateRef(spUnknown, interfaceType);
                    }
                }
                finally
                {
                    spUnknown.Dispose();
                }

            default:
                throw new ArgumentException($"Only properties of type IObjectRef or ColorContext may be retrieved using {nameof(GetValueRef)} (d2dType={d2dType})");
        }
    }

    /// <summary>
    /// COM-style overload that reports failures as HRESULTs instead of throwing.
    /// </summary>
    public unsafe HRESULT GetValueRef(int index, DeviceEffectPropertyType type, Guid* iid, void** ppValueRef)
    {
        // Null pointers are rejected before any handle or lock is taken.
        if (iid == null || ppValueRef == null)
        {
            return E_POINTER;
        }

        *ppValueRef = null;

        using var recursionCount = AcquireSelfHandle();
        using var _ = EnterFactoryLock();

        var d2dType = recursionCount.pD2D1Properties->GetType(unchecked((uint)index));
        switch (d2dType)
        {
            case D2D1_PROPERTY_TYPE_COLOR_CONTEXT:
            case D2D1_PROPERTY_TYPE_IUNKNOWN:
                // The native call writes the interface pointer straight into *ppValueRef, which
                // was cleared to null first so the out value is defined on failure.
                return recursionCount.pD2D1Properties->GetValue(
                    (uint)index,
                    (D2D1_PROPERTY_TYPE)type,
                    (byte*)ppValueRef,
                    (uint)sizeof(IUnknown*));

            default:
                // Non-interface properties return E_INVALIDARG rather than throwing.
                return E_INVALIDARG;
        }
    }

    /// <summary>
    /// Pins the span and forwards to the pointer overload.
    /// </summary>
    public unsafe void SetValue(int index, DeviceEffectPropertyType type, ReadOnlySpan<byte> data)
    {
        if (data.Length == 0)
        {
            // Pinning an empty span gives a null pointer, so a one-byte local supplies a valid
            // address while length 0 is passed: data.Length 0 becomes (&data2, 0).
            byte data2 = 0;
            SetValue(index, type, &data2, 0);
        }
        else
        {
            fixed (byte* pData = &data.GetPinnableReference())
            {
                // The checked cast throws OverflowException instead of passing a truncated length.
                SetValue(index, type, pData, checked((uint)data.Length));
            }
        }
    }

    private unsafe void SetValue(int index, DeviceEffectPropertyType type, byte* pData, uint dataLength)
    {
        using var recursionCount = AcquireSelfHandle();
        using var _ = EnterFactoryLock();

        // Interface-typed properties are refused here for the same reason as in GetValue.
        var d2dType = recursionCount.pD2D1Properties->GetType((uint)index);
        switch (d2dType)
        {
            case D2D1_PROPERTY_TYPE_COLOR_CONTEXT:
            case D2D1_PROPERTY_TYPE_IUNKNOWN:
                throw new ArgumentException($"Properties of type IObjectRef or ColorContext must be set with {nameof(SetValueRef)} (d2dType={d2dType})");
        }

        using ExceptionTunnel tunnel = new ExceptionTunnel();
        HRESULT hr;
        hr = recursionCount.pD2D1Properties->SetValue(
                (uint)index,
                (D2D1_PROPERTY_TYPE)type,
                pData,
                dataLength);
        tunnel.ThrowOnError(hr);
    }

    public unsafe void SetValueByName(string name, DeviceEffectPropertyType type, ReadOnlySpan<byte> data)
    {
        using var recursionCount = AcquireSelfHandle();
        fixed (char* pName = name)
        {
            using var _ = EnterFactoryLock();

            // Resolves the name to an index first so unknown names throw KeyNotFoundException and
            // the type can be checked.
            var index = recursionCount.pD2D1Properties->GetPropertyIndex(pName);
            if (index == D2D1_INVALID_PROPERTY_INDEX)
            {
                throw new KeyNotFoundException(name);
            }

            var d2dType = recursionCount.pD2D1Properties->GetType(index);
            switch (d2dType)
            {
                case D2D1_PROPERTY_TYPE_COLOR_CONTEXT:
                case D2D1_PROPERTY_TYPE_IUNKNOWN:
                    throw new ArgumentException($"Properties of type IObjectRef or ColorContext must be set with {nameof(SetValueRefByName)} (d2dType={d2dType})");
            }

            // Unlike SetValue, an empty span is pinned as is.
            fixed (byte* pData = &data.GetPinnableReference())
            {
                using ExceptionTunnel tunnel = new ExceptionTunnel();
                HRESULT hr;
                hr = recursionCount.pD2D1Properties->SetValueByName(
                    pName,
                    (D2D1_PROPERTY_TYPE)type,
                    pData,
                    checked((uint)data.Length));
                tunnel.ThrowOnError(hr);
            }
        }
    }

    /// <summary>
    /// Replaces an interface-typed property, skipping the native SetValue when the new object is
    /// the one already stored.
    /// </summary>
    public unsafe void SetValueRef(int index, DeviceEffectPropertyType type, IObjectRef valueRef)
    {
        using var recursionCount = AcquireSelfHandle();
        using var _ = EnterFactoryLock();

        var d2dType = recursionCount.pD2D1Properties->GetType((uint)index);

        switch (d2dType)
        {
            case D2D1_PROPERTY_TYPE_COLOR_CONTEXT:
            case D2D1_PROPERTY_TYPE_IUNKNOWN:
                {
                    ComPtr<IUnknown> spNew = default;
                    try
                    {
                        HRESULT hr;
                        // Extracts the COM IUnknown from the managed reference into spNew.
                        hr = ComObject.GetIUnknown(valueRef, &spNew);
                        hr.ThrowOnError();

                        ComPtr<IUnknown> spNewUnknown = default;
                        try
                        {
                            // Querying for IUnknown again gives the object's identity pointer,
                            // which COM keeps the same for every interface of one object, so the
                            // comparison below works; a null spNew leaves hr at 0 (success) and
                            // spNewUnknown null.
                            hr = spNew.IsValid() ? spNew.As(&spNewUnknown) : 0;
                            hr.ThrowOnError();

                            using ExceptionTunnel tunnel = new ExceptionTunnel();
                            // The current value is read into its own ComPtr so its reference is
                            // released in the matching finally.
                            ComPtr<IUnknown> spCurrent = default;
                            try
                            {
                                // Get the current value.
                                hr = recursionCount.pD2D1Properties->GetValue(
                                        (uint)index,
                                        (D2D1_PROPERTY_TYPE)type,
                                        (byte*)&spCurrent,
                                        (uint)sizeof(IUnknown*));
                                tunnel.ThrowOnError(hr);

                                ComPtr<IUnknown> spCurrentUnknown = default;
                                try
                                {
                                    // The stored value is normalized to its identity pointer the
                                    // same way, so both sides compare like with like.
                                    hr = spCurrent.IsValid() ? spCurrent.As(&spCurrentUnknown) : 0;
                                    tunnel.ThrowOnError(hr);

                                    // As per https://learn.microsoft.com/en-us/windows/win32/api/d2d1_1/nf-d2d1_1-id2d1properties-setvalue(uint_d2d1_property_type_constvoid_uint)
                                    // _Note that references are counted with this method, which means that interfaces can have their ref counts incremented twice if they are set twice._

                                    if (spCurrentUnknown.Get() != spNewUnknown.Get())
                                    {
                                        // The new value is passed as the address of spNew's
                                        // storage with a pointer-sized length, so the native call
                                        // reads one interface pointer.
                                        hr = recursionCount.pD2D1Properties->SetValue(
                                                (uint)index,
                                                (D2D1_PROPERTY_TYPE)type,
                                                (byte*)&spNew,
                                                (uint)sizeof(IUnknown*));
                                        tunnel.ThrowOnError(hr);
                                    }
                                }
                                finally
                                {
                                    // The nested finally blocks release spCurrentUnknown,
                                    // spCurrent, spNewUnknown and spNew in reverse order of
                                    // acquisition, on success or failure.
                                    spCurrentUnknown.Dispose();
                                }
                            }
                            finally
                            {
                                spCurrent.Dispose();
                            }
                        }
                        finally
                        {
                            spNewUnknown.Dispose();
                        }
                    }
                    finally
                    {
                        spNew.Dispose();
                    }
                }
                break;

            default:
                throw new ArgumentException($"Only properties of type IObjectRef or ColorContext may be set using {nameof(SetValueRef)} (d2dType={d2dType})");
        }
    }

    /// <summary>
    /// Resolves the name to an index and delegates to SetValueRef, which does the type check and
    /// the identity comparison.
    /// </summary>
    public unsafe void SetValueRefByName(string name, DeviceEffectPropertyType type, IObjectRef valueRef)
    {
        using var recursionCount = AcquireSelfHandle();
        fixed (char* pName = name)
        {
            using var _ = EnterFactoryLock();

            var index = recursionCount.pD2D1Properties->GetPropertyIndex(pName);
            if (index == D2D1_INVALID_PROPERTY_INDEX)
            {
                throw new KeyNotFoundException(name);
            }

            SetValueRef((int)index, type, valueRef);
        }
    }

    /// <summary>
    /// Every accessor calls this at its start so a disposed wrapper is caught before native code is
    /// touched.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected SelfHandle AcquireSelfHandle()
    {
        return new SelfHandle(this);
    }

    internal static unsafe D2D1Properties Create(ID2D1Properties* pObject) => new D2D1Properties(pObject);

    /// <summary>
    /// Returns null when the object does not support ID2D1Properties; spObject's reference is
    /// released when the method returns.
    /// </summary>
    internal static unsafe D2D1Properties? TryCreate(IUnknown* pUnknown)
    {
        using ComPtr<ID2D1Properties> spObject = default;
        var hr = pUnknown->QueryInterface(__uuidof<ID2D1Properties>(), spObject.GetVoidAddressOf());
        return hr.SUCCEEDED ? Create(spObject) : null;
    }

    internal static unsafe IObjectRefProxy CreateProxy(IObjectRef innerRef, ID2D1Properties* pObject, ObjectRefProxyOptions proxyOptions)
        => new Proxies.D2D1PropertiesProxy(innerRef, pObject, proxyOptions);

    /// <summary>
    /// Same interface check as TryCreate, but the result is a proxy around innerRef.
    /// </summary>
    internal static unsafe IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, ObjectRefProxyOptions proxyOptions)
    {
        using ComPtr<ID2D1Properties> spObject = default;
        var hr = pUnknown->QueryInterface(__uuidof<ID2D1Properties>(), spObject.GetVoidAddressOf());
        return hr.SUCCEEDED ? CreateProxy(innerRef, spObject, proxyOptions) : null;
    }

    /// <summary>
    /// A ref struct, so the handle cannot escape the stack frame that acquired it.
    /// </summary>
    protected readonly ref struct SelfHandle
        : IDisposable
    {
        /// <summary>
        /// The pointer is taken without AddRef, so it is valid only while the handle, and so the
        /// wrapper, is alive.
        /// </summary>
        public unsafe ID2D1Properties* pD2D1Properties
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (ID2D1Properties*)self.DangerousGetNativeObjectNoAddRef();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(D2D1Properties self)               
        {
            self.VerifyNotDisposed();
            this.self = self;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Dispose()
        {
            // Keeps the wrapper reachable until the end of the using scope so it cannot be
            // collected while the raw pointer is still in use.
            GC.KeepAlive(self);
        }

        private readonly D2D1Properties self;
    }
}
