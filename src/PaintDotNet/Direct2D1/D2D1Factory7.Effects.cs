using System;
using System.Runtime.InteropServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Interop;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Direct2D1;

internal unsafe partial class D2D1Factory7
{
    /// <summary>
    /// The properties of a registered effect (built-in or custom) without creating it; fails
    /// with the native error when the ID is not registered.
    /// </summary>
    public IDeviceEffectProperties GetEffectProperties(in DeviceEffectID effectID)
    {
        using var self = AcquireSelfHandle();

        using ComPtr<ID2D1Properties> spProperties = default;
        fixed (DeviceEffectID* pEffectID = &effectID)
        {
            self.pD2D1Factory7->GetEffectProperties((Guid*)pEffectID, spProperties.GetAddressOf()).ThrowOnError();
        }

        return ComObjectRef.CreateRef<IDeviceEffectProperties>(spProperties).NotNull("ComObjectRef.CreateRef<IDeviceEffectProperties>(spProperties)");
    }

    /// <summary>
    /// Registers an effect from its property XML, the native getter/setter pair of each custom
    /// property, and the native function that creates its implementation.
    /// </summary>
    public void RegisterEffectFromString(
        in DeviceEffectID effectID,
        string propertyXml,
        ReadOnlySpan<NativeEffectPropertyBinding> bindings,
        nint effectFactory)
    {
        using var self = AcquireSelfHandle();
        RegisterEffectFromString(self.pD2D1Factory7, in effectID, propertyXml, bindings, effectFactory);
    }

    /// <summary>
    /// ID2D1Factory1::RegisterEffectFromString with the binding names pinned for the call (the
    /// factory copies the XML and the names).
    /// </summary>
    internal static void RegisterEffectFromString(
        ID2D1Factory7* pFactory,
        in DeviceEffectID effectID,
        string propertyXml,
        ReadOnlySpan<NativeEffectPropertyBinding> bindings,
        nint effectFactory)
    {
        Validate.IsNotNull(propertyXml, nameof(propertyXml));

        var d2dBindings = new D2D1_PROPERTY_BINDING[bindings.Length];
        var nameHandles = new GCHandle[bindings.Length];
        try
        {
            for (int i = 0; i < bindings.Length; ++i)
            {
                // A pinned string's address is its first character; strings end with a null.
                nameHandles[i] = GCHandle.Alloc(bindings[i].PropertyName, GCHandleType.Pinned);
                d2dBindings[i] = new D2D1_PROPERTY_BINDING
                {
                    propertyName = (char*)nameHandles[i].AddrOfPinnedObject(),
                    setFunction = (void*)bindings[i].SetFunction,
                    getFunction = (void*)bindings[i].GetFunction,
                };
            }

            fixed (DeviceEffectID* pEffectID = &effectID)
            fixed (char* pPropertyXml = propertyXml)
            fixed (D2D1_PROPERTY_BINDING* pBindings = d2dBindings)
            {
                pFactory->RegisterEffectFromString(
                    (Guid*)pEffectID,
                    pPropertyXml,
                    pBindings,
                    (uint)d2dBindings.Length,
                    (void*)effectFactory).ThrowOnError();
            }
        }
        finally
        {
            foreach (var handle in nameHandles)
            {
                if (handle.IsAllocated)
                {
                    handle.Free();
                }
            }
        }
    }
}
