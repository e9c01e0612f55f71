/*
 * Exposes a managed IDeviceEffectProperties object to native Direct2D through the ID2D1Properties
 * COM interface. Each public instance method forwards to a static generic Impl method that reaches
 * the managed object via GetObject, converts native arguments (character pointers, uint indices,
 * the D2D1 type enum) and turns the outcome into an HRESULT or a sentinel value. No exception
 * crosses the native boundary: every Impl catches it, hands it to ExceptionTunnel and returns an
 * error code or a sentinel (0, uint.MaxValue or the unknown type). The by-name and by-index value
 * methods share SetValueCore and GetValueCore, which handle interface-pointer properties apart
 * from plain byte values, and a module initializer registers the wrapper factory when the module
 * loads.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Interop;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Direct2D1;

[ComCallableWrapperImpl<ID2D1Properties, IDeviceEffectProperties>]
internal unsafe partial struct CD2D1PropertiesCcw
{
    public uint GetPropertyCount()
        => GetPropertyCountImpl(ref this);

    public HRESULT GetPropertyName(uint index, char* name, uint nameCount)
        => GetPropertyNameImpl(ref this, index, name, nameCount);

    public uint GetPropertyNameLength(uint index)
        => GetPropertyNameLengthImpl(ref this, index);

    public D2D1_PROPERTY_TYPE GetType(uint index)
        => GetTypeImpl(ref this, index);

    public uint GetPropertyIndex(char* name)
        => GetPropertyIndexImpl(ref this, name);

    public HRESULT SetValueByName(char* name, D2D1_PROPERTY_TYPE type, byte* data, uint dataSize)
        => SetValueByNameImpl(ref this, name, type, data, dataSize);

    private HRESULT SetValueByName1(char* name, D2D1_PROPERTY_TYPE type, byte* data, uint dataSize)
        => SetValueByName(name, type, data, dataSize);

    public HRESULT SetValue(uint index, D2D1_PROPERTY_TYPE type, byte* data, uint dataSize)
        => SetValueImpl(ref this, index, type, data, dataSize);

    private HRESULT SetValue1(uint index, D2D1_PROPERTY_TYPE type, byte* data, uint dataSize)
        => SetValue(index, type, data, dataSize);

    public HRESULT GetValueByName(char* name, D2D1_PROPERTY_TYPE type, byte* data, uint dataSize)
        => GetValueByNameImpl(ref this, name, type, data, dataSize);

    private HRESULT GetValueByName1(char* name, D2D1_PROPERTY_TYPE type, byte* data, uint dataSize)
        => GetValueByName(name, type, data, dataSize);

    public HRESULT GetValue(uint index, D2D1_PROPERTY_TYPE type, byte* data, uint dataSize)
        => GetValueImpl(ref this, index, type, data, dataSize);

    private HRESULT GetValue1(uint index, D2D1_PROPERTY_TYPE type, byte* data, uint dataSize)
        => GetValue(index, type, data, dataSize);

    public uint GetValueSize(uint index)
        => GetValueSizeImpl(ref this, index);

    public HRESULT GetSubProperties(uint index, ID2D1Properties** subProperties)
        => GetSubPropertiesImpl(ref this, index, subProperties);

    internal static uint GetPropertyCountImpl<TSelf>(ref TSelf self)
        where TSelf : unmanaged, IComGetObject<IDeviceEffectProperties>
    {
        try
        {
            // The checked cast turns a negative count into an OverflowException, which is caught
            // below, so the caller gets 0 and cannot tell it from an empty property set.
            return checked((uint)self.GetObject().PropertyCount);
        }
        catch (Exception e)
        {
            ExceptionTunnel.SetException(e);
            return 0;
        }
    }

    internal static HRESULT GetPropertyNameImpl<TSelf>(
        ref TSelf self,
        uint index,
        char* name,
        uint nameCount)
        where TSelf : unmanaged, IComGetObject<IDeviceEffectProperties>
    {
        try
        {
            Validate.IsNotNull(name);
            // An index above int.MaxValue wraps to a negative int, so 0xFFFFFFFF reaches
            // TryGetPropertyName as -1.
            if (!self.GetObject().TryGetPropertyName((int)index, out string propName))
            {
                return (int)Direct2D1Error.InvalidProperty; // D2DERR_INVALID_PROPERTY
            }

            // nameCount counts characters including the terminator: "Scale" has 5 characters and
            // needs nameCount of at least 6, and with 5 nothing is written to the buffer.
            if (nameCount < propName.Length + 1)
            {
                return E.E_NOT_SUFFICIENT_BUFFER; // HRESULT_FROM_WIN32(ERROR_INSUFFICIENT_BUFFER)
            }

            // The span covers only the name plus its terminator, so any part of the caller's
            // buffer beyond that is left untouched.
            var destination = new Span<char>(name, propName.Length + 1);
            propName.AsSpan().CopyTo(destination);
            destination[propName.Length] = '\0';

            return S.S_OK;
        }
        catch (Exception e)
        {
            ExceptionTunnel.SetException(e);
            // The caught exception's own HResult goes back to the native caller, so a failed
            // Validate check comes back as that exception's code.
            return (HRESULT)e.HResult;
        }
    }

    internal static uint GetPropertyNameLengthImpl<TSelf>(ref TSelf self, uint index)
        where TSelf : unmanaged, IComGetObject<IDeviceEffectProperties>
    {
        try
        {
            if (!self.GetObject().TryGetPropertyName((int)index, out string propName))
            {
                return 0;
            }

            // The length excludes the terminator, so a caller sizing a buffer for GetPropertyName
            // adds 1; an unknown index also yields 0, the same as an empty name.
            return checked((uint)propName.Length);
        }
        catch (Exception e)
        {
            ExceptionTunnel.SetException(e);
            return 0;
        }
    }

    internal static D2D1_PROPERTY_TYPE GetTypeImpl<TSelf>(ref TSelf self, uint index)
        where TSelf : unmanaged, IComGetObject<IDeviceEffectProperties>
    {
        try
        {
            if (!self.GetObject().TryGetPropertyType((int)index, out DeviceEffectPropertyType type))
            {
                return D2D1_PROPERTY_TYPE.D2D1_PROPERTY_TYPE_UNKNOWN;
            }

            // The direct cast relies on DeviceEffectPropertyType and D2D1_PROPERTY_TYPE sharing
            // numeric values.
            return (D2D1_PROPERTY_TYPE)type;
        }
        catch (Exception e)
        {
            ExceptionTunnel.SetException(e);
            return D2D1_PROPERTY_TYPE.D2D1_PROPERTY_TYPE_UNKNOWN;
        }
    }

    internal static uint GetPropertyIndexImpl<TSelf>(ref TSelf self, char* name)
        where TSelf : unmanaged, IComGetObject<IDeviceEffectProperties>
    {
        try
        {
            Validate.IsNotNull(name);

            // new string(name) reads up to the first null character, so the native name must be
            // null-terminated.
            if (!self.GetObject().TryGetPropertyIndex(new string(name), out int index))
            {
                // uint.MaxValue serves as the not-found result, and it is returned for thrown
                // exceptions too.
                return uint.MaxValue;
            }

            return (uint)index;
        }
        catch (Exception e)
        {
            ExceptionTunnel.SetException(e);
            return uint.MaxValue;
        }
    }

    internal static HRESULT SetValueByNameImpl<TSelf>(
        ref TSelf self,
        char* name,
        D2D1_PROPERTY_TYPE type,
        byte* data,
        uint dataSize)
        where TSelf : unmanaged, IComGetObject<IDeviceEffectProperties>
    {
        try
        {
            Validate.IsNotNull(name);

            IDeviceEffectProperties properties = self.GetObject();
            // The name is resolved to an index first so that both the by-name and by-index paths
            // go through the same SetValueCore checks.
            if (!properties.TryGetPropertyIndex(new string(name), out int index))
            {
                return (int)Direct2D1Error.InvalidProperty; // D2DERR_INVALID_PROPERTY
            }

            return SetValueCore(properties, index, type, data, dataSize);
        }
        catch (Exception e)
        {
            ExceptionTunnel.SetException(e);
            return (HRESULT)e.HResult;
        }
    }

    internal static HRESULT SetValueImpl<TSelf>(
        ref TSelf self,
        uint index,
        D2D1_PROPERTY_TYPE type,
        byte* data,
        uint dataSize)
        where TSelf : unmanaged, IComGetObject<IDeviceEffectProperties>
    {
        try
        {
            return SetValueCore(self.GetObject(), (int)index, type, data, dataSize);
        }
        catch (Exception e)
        {
            ExceptionTunnel.SetException(e);
            return (HRESULT)e.HResult;
        }
    }

    internal static HRESULT GetValueByNameImpl<TSelf>(
        ref TSelf self,
        char* name,
        D2D1_PROPERTY_TYPE type,
        byte* data,
        uint dataSize)
        where TSelf : unmanaged, IComGetObject<IDeviceEffectProperties>
    {
        try
        {
            Validate.IsNotNull(name);

            IDeviceEffectProperties properties = self.GetObject();
            if (!properties.TryGetPropertyIndex(new string(name), out int index))
            {
                return (int)Direct2D1Error.InvalidProperty; // D2DERR_INVALID_PROPERTY
            }

            return GetValueCore(properties, index, type, data, dataSize);
        }
        catch (Exception e)
        {
            ExceptionTunnel.SetException(e);
            return (HRESULT)e.HResult;
        }
    }

    internal static HRESULT GetValueImpl<TSelf>(
        ref TSelf self,
        uint index,
        D2D1_PROPERTY_TYPE type,
        byte* data,
        uint dataSize)
        where TSelf : unmanaged, IComGetObject<IDeviceEffectProperties>
    {
        try
        {
            return GetValueCore(self.GetObject(), (int)index, type, data, dataSize);
        }
        catch (Exception e)
        {
            ExceptionTunnel.SetException(e);
            return (HRESULT)e.HResult;
        }
    }

    internal static uint GetValueSizeImpl<TSelf>(ref TSelf self, uint index)
        where TSelf : unmanaged, IComGetObject<IDeviceEffectProperties>
    {
        try
        {
            if (!self.GetObject().TryGetValueSize((int)index, out int valueSize))
            {
                // Returns 0 both for an unknown index and for a failure, so a caller cannot tell
                // these from a zero-sized value.
                return 0;
            }

            return checked((uint)valueSize);
        }
        catch (Exception e)
        {
            ExceptionTunnel.SetException(e);
            return 0;
        }
    }

    internal static unsafe HRESULT GetSubPropertiesImpl<TSelf>(
        ref TSelf self,
        uint index,
        ID2D1Properties** subProperties)
        where TSelf : unmanaged, IComGetObject<IDeviceEffectProperties>
    {
        try
        {
            // The output is cleared before the lookup, so the caller sees null on every failure
            // after this point.
            Validate.IsNotNull(subProperties, nameof(subProperties));
            *subProperties = null;

            if (!self.GetObject().TryGetSubProperties((int)index, out IDeviceEffectProperties? subObject))
            {
                return (int)Direct2D1Error.NoSubProperties; // D2DERR_NO_SUBPROPERTIES
            }

            // The using disposes the managed sub-object once its native interface has been written
            // to subProperties; ThrowOnError turns a failed HRESULT into an exception that the
            // catch below reports.
            using (subObject)
            {
                ComObject.GetIUnknown<ID2D1Properties>(subObject, subProperties).ThrowOnError();
            }

            return S.S_OK;
        }
        catch (Exception e)
        {
            ExceptionTunnel.SetException(e);
            return (HRESULT)e.HResult;
        }
    }

    /// <summary>
    /// An explicit type from the caller wins, and UNKNOWN means "use the declared type". For
    /// example, UNKNOWN passed for an index declared as Float becomes Float. If the index has no
    /// declared type, UNKNOWN is passed on unchanged to the property object.
    /// </summary>
    private static DeviceEffectPropertyType ResolvePropertyType(
        IDeviceEffectProperties properties,
        int index,
        D2D1_PROPERTY_TYPE type)
    {
        if (type != D2D1_PROPERTY_TYPE.D2D1_PROPERTY_TYPE_UNKNOWN)
        {
            return (DeviceEffectPropertyType)type;
        }

        if (properties.TryGetPropertyType(index, out DeviceEffectPropertyType declaredType))
        {
            return declaredType;
        }

        return (DeviceEffectPropertyType)D2D1_PROPERTY_TYPE.D2D1_PROPERTY_TYPE_UNKNOWN;
    }

    /// <summary>
    /// ColorContext is listed beside IObjectRef because its value also travels as an interface
    /// pointer rather than as plain bytes.
    /// </summary>
    private static bool IsObjectRefType(DeviceEffectPropertyType type)
    {
        return type is DeviceEffectPropertyType.IObjectRef
            or DeviceEffectPropertyType.ColorContext;
    }

    private static unsafe HRESULT SetValueCore(
        IDeviceEffectProperties properties,
        int index,
        D2D1_PROPERTY_TYPE type,
        byte* data,
        uint dataSize)
    {
        DeviceEffectPropertyType propertyType = ResolvePropertyType(properties, index, type);

        if (IsObjectRefType(propertyType))
        {
            Validate.IsNotNull(data);
            // The buffer holds an interface pointer, so on a 64-bit process it must be at least 8
            // bytes; a dataSize of 4 throws, and the caller receives that exception's HResult.
            if (dataSize < sizeof(void*))
            {
                throw new ArgumentOutOfRangeException(nameof(dataSize), $"must be at least {sizeof(void*)} for an IUnknown property");
            }

            // Reads the interface pointer that the caller stored in the buffer; this pointer may
            // itself be null.
            void* rawObject = *(void**)data;

            // A ColorContext pointer is wrapped as IDeviceColorContext, and every other object
            // type is wrapped as a generic IObjectRef.
            IObjectRef? objectRef = propertyType switch
            {
                DeviceEffectPropertyType.ColorContext => ComObjectRef.CreateRef<IDeviceColorContext>(rawObject),
                _ => ComObjectRef.CreateRef<IObjectRef>(rawObject),
            };

            try
            {
                properties.SetValueRef(index, propertyType, objectRef!);
            }
            finally
            {
                // The wrapper created here is disposed whether or not SetValueRef succeeds, so it
                // lives only for the length of this call.
                objectRef?.Dispose();
            }
        }
        else
        {
            // A null data pointer is allowed only with a zero size, which gives an empty span.
            if (dataSize != 0)
            {
                Validate.IsNotNull(data);
            }

            // The checked cast makes a dataSize above int.MaxValue throw OverflowException rather
            // than build a span with a negative length.
            properties.SetValue(index, propertyType, new ReadOnlySpan<byte>(data, checked((int)dataSize)));
        }

        return S.S_OK;
    }

    private static unsafe HRESULT GetValueCore(
        IDeviceEffectProperties properties,
        int index,
        D2D1_PROPERTY_TYPE type,
        byte* data,
        uint dataSize)
    {
        DeviceEffectPropertyType propertyType = ResolvePropertyType(properties, index, type);

        if (IsObjectRefType(propertyType))
        {
            Validate.IsNotNull(data);
            if (dataSize < sizeof(void*))
            {
                throw new ArgumentOutOfRangeException(nameof(dataSize), $"must be at least {sizeof(void*)} for an IUnknown property");
            }

            *(void**)data = null;

            // ColorContext values are requested as ID2D1ColorContext1 and all other object values
            // as IUnknown; the HRESULT from GetValueRef is returned as-is rather than S_OK.
            Guid* pIid = propertyType == DeviceEffectPropertyType.ColorContext
                ? TerraFX.Interop.Windows.Windows.__uuidof<ID2D1ColorContext1>()
                : TerraFX.Interop.Windows.Windows.__uuidof<IUnknown>();

            return properties.GetValueRef(index, propertyType, pIid, (void**)data);
        }
        else
        {
            if (dataSize != 0)
            {
                Validate.IsNotNull(data);
            }

            // The span covers exactly dataSize bytes of the caller's buffer, and the property
            // object writes the value into it.
            properties.GetValue(index, propertyType, new Span<byte>(data, checked((int)dataSize)));
            return S.S_OK;
        }
    }

    /// <summary>
    /// ModuleInitializer makes the runtime run this method when the module loads, so the factory is
    /// registered before any wrapper can be requested; it is keyed by the ID2D1Properties IID.
    /// </summary>
    [ModuleInitializer]
    internal static unsafe void Register()
    {
        ComObject.RegisterCcwFactory<CD2D1PropertiesCcw, IDeviceEffectProperties>(TerraFX.Interop.Windows.Windows.__uuidof<ID2D1Properties>(), default);
    }
}
