using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Interop;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Direct2D1;

/// <summary>
/// What registering one custom effect hands to native code, built once per
/// <see cref="EffectRegistrationInfo"/> and kept with it (so the function pointers stay valid for
/// as long as the effect can be created): the factory trampoline that creates the implementation,
/// and one getter/setter trampoline pair per property, which reach the implementation behind the
/// native effect and go through the info's property marshaler.
/// </summary>
internal sealed unsafe class EffectRegistrationData
{
    private static readonly ConditionalWeakTable<EffectRegistrationInfo, EffectRegistrationData> table = new();

    private readonly EffectRegistrationInfo registrationInfo;
    private readonly DeviceEffectImplFactoryTrampoline effectImplFactoryTrampoline;
    private readonly PropertyTrampoline[] propertyTrampolines;
    private readonly NativeEffectPropertyBinding[] bindings;

    private EffectRegistrationData(EffectRegistrationInfo registrationInfo)
    {
        Validate.IsNotNull(registrationInfo, nameof(registrationInfo));

        this.registrationInfo = registrationInfo;
        this.effectImplFactoryTrampoline = new DeviceEffectImplFactoryTrampoline(registrationInfo.Factory);

        // The index a trampoline passes to the marshaler is the property's position in the info,
        // which is also the order of the custom properties in the registration XML.
        int count = registrationInfo.Properties.Count;
        this.propertyTrampolines = new PropertyTrampoline[count];
        this.bindings = new NativeEffectPropertyBinding[count];
        for (int i = 0; i < count; ++i)
        {
            EffectPropertyInfo property = registrationInfo.Properties[i];
            var trampoline = new PropertyTrampoline(registrationInfo.PropertyMarshaler, i, property.Type);
            this.propertyTrampolines[i] = trampoline;
            this.bindings[i] = new NativeEffectPropertyBinding(property.Name, trampoline.GetFunction, trampoline.SetFunction);
        }
    }

    /// <summary>
    /// The same instance for every call with the same info.
    /// </summary>
    public static EffectRegistrationData Get(EffectRegistrationInfo registrationInfo)
    {
        Validate.IsNotNull(registrationInfo, nameof(registrationInfo));
        return table.GetValue(registrationInfo, static info => new EffectRegistrationData(info));
    }

    /// <summary>
    /// Registers the effect with the factory from the info's XML, the property bindings and the
    /// factory trampoline.
    /// </summary>
    public void Register(ID2D1Factory7* pFactory)
    {
        D2D1Factory7.RegisterEffectFromString(
            pFactory,
            this.registrationInfo.EffectID,
            this.registrationInfo.GetRegistrationXml(),
            this.bindings,
            this.effectImplFactoryTrampoline.FunctionPointer);
        GC.KeepAlive(this);
    }

    /// <summary>
    /// The pair of native property callbacks of one property (PD2D1_PROPERTY_GET_FUNCTION and
    /// PD2D1_PROPERTY_SET_FUNCTION). Failures come back as HRESULTs with the exception kept in
    /// the <see cref="ExceptionTunnel"/>, because a native caller is below.
    /// </summary>
    private sealed class PropertyTrampoline
    {
        private readonly IDeviceEffectPropertyMarshaler marshaler;
        private readonly int index;
        private readonly DeviceEffectPropertyType type;
        private readonly GetPropertyDelegate getDelegate;
        private readonly SetPropertyDelegate setDelegate;

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate HRESULT GetPropertyDelegate(IUnknown* pEffect, byte* pData, uint dataSize, uint* pActualSize);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate HRESULT SetPropertyDelegate(IUnknown* pEffect, byte* pData, uint dataSize);

        public nint GetFunction { get; }

        public nint SetFunction { get; }

        public PropertyTrampoline(IDeviceEffectPropertyMarshaler marshaler, int index, DeviceEffectPropertyType type)
        {
            this.marshaler = marshaler;
            this.index = index;
            this.type = type;
            this.getDelegate = GetProperty;
            this.setDelegate = SetProperty;
            this.GetFunction = Marshal.GetFunctionPointerForDelegate(this.getDelegate);
            this.SetFunction = Marshal.GetFunctionPointerForDelegate(this.setDelegate);
        }

        private bool IsReference => this.type is DeviceEffectPropertyType.IObjectRef or DeviceEffectPropertyType.ColorContext;

        private HRESULT GetProperty(IUnknown* pEffect, byte* pData, uint dataSize, uint* pActualSize)
        {
            try
            {
                IDeviceEffectImpl effectImpl = GetEffectImpl(pEffect);

                if (this.IsReference)
                {
                    // The value is one interface pointer, AddRef'd for the caller.
                    if (pActualSize != null)
                    {
                        *pActualSize = (uint)sizeof(void*);
                    }

                    if (pData == null)
                    {
                        return S.S_OK;
                    }

                    if (dataSize < (uint)sizeof(void*))
                    {
                        return E.E_INVALIDARG;
                    }

                    Guid iid = IID.IID_IUnknown;
                    return this.marshaler.GetValueRef(effectImpl, this.index, this.type, &iid, (void**)pData);
                }

                // A null buffer asks for the size only.
                if (pData == null)
                {
                    if (pActualSize != null)
                    {
                        *pActualSize = this.marshaler.TryGetValueSize(effectImpl, this.index, out int size) ? (uint)size : 0;
                    }

                    return S.S_OK;
                }

                this.marshaler.GetValue(effectImpl, this.index, this.type, new Span<byte>(pData, checked((int)dataSize)), out int actualSize);
                if (pActualSize != null)
                {
                    *pActualSize = (uint)actualSize;
                }

                return S.S_OK;
            }
            catch (Exception ex)
            {
                if (ExceptionUtil.IsCriticalException(ex))
                {
                    throw;
                }

                ExceptionTunnel.SetException(ex);
                return (HRESULT)ex.HResult;
            }
        }

        private HRESULT SetProperty(IUnknown* pEffect, byte* pData, uint dataSize)
        {
            try
            {
                if (pData == null)
                {
                    return E.E_POINTER;
                }

                IDeviceEffectImpl effectImpl = GetEffectImpl(pEffect);

                if (this.IsReference)
                {
                    if (dataSize != (uint)sizeof(void*))
                    {
                        return E.E_INVALIDARG;
                    }

                    // The wrapper made here is disposed after the call; a marshaler that keeps the
                    // object takes its own reference.
                    Type interfaceType = this.type == DeviceEffectPropertyType.ColorContext ? typeof(IDeviceColorContext) : typeof(IObjectRef);
                    using IObjectRef? valueRef = ComObjectRef.TryCreateRef(*(void**)pData, interfaceType);
                    this.marshaler.SetValueRef(effectImpl, this.index, this.type, valueRef!);
                    return S.S_OK;
                }

                this.marshaler.SetValue(effectImpl, this.index, this.type, new ReadOnlySpan<byte>(pData, checked((int)dataSize)));
                return S.S_OK;
            }
            catch (Exception ex)
            {
                if (ExceptionUtil.IsCriticalException(ex))
                {
                    throw;
                }

                ExceptionTunnel.SetException(ex);
                return (HRESULT)ex.HResult;
            }
        }
    }

    /// <summary>
    /// The IID of IFxObjectRef (PaintDotNet.Interop.IFxObjectRef), which the program's CCWs answer:
    /// its one method after IUnknown's, GetObject, gives the GCHandle of the managed object.
    /// </summary>
    private static readonly Guid IID_IFxObjectRef = new("8A5E0B48-E799-45d2-B714-3A48F48C2615");

    /// <summary>
    /// The managed implementation behind the native effect object that Direct2D passes to the
    /// property callbacks: the CCW that the factory trampoline made for it.
    /// </summary>
    private static IDeviceEffectImpl GetEffectImpl(IUnknown* pEffect)
    {
        if (pEffect == null)
        {
            throw new ArgumentNullException(nameof(pEffect));
        }

        Guid iid = IID_IFxObjectRef;
        IUnknown* pFxObjectRef = null;
        pEffect->QueryInterface(&iid, (void**)&pFxObjectRef).ThrowOnError();
        try
        {
            void* pGCHandle = null;
            ((HRESULT)((delegate* unmanaged[MemberFunction]<IUnknown*, void**, int>)(pFxObjectRef->lpVtbl[3]))(pFxObjectRef, &pGCHandle)).ThrowOnError();
            return (IDeviceEffectImpl)GCHandle.FromIntPtr((nint)pGCHandle).Target!;
        }
        finally
        {
            pFxObjectRef->Release();
        }
    }
}
