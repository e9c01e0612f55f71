using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using System;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Direct2D1.Effects;

/// <summary>
/// Base of the effects the program defines itself. Making one creates the effect through the
/// given factory; when Direct2D does not know the effect yet, it is registered with the factory's
/// Direct2D factory first (from the reflected inputs and properties of TProperties) and then made.
/// </summary>
public abstract class CustomEffect<TProperties>
    : DeviceEffect<TProperties>
    where TProperties : CustomEffectProperties, new()
{
    private static EffectRegistrationInfo? registrationInfo;

    protected CustomEffect(IDeviceEffectFactory factory)
        : this(factory, new TProperties())
    {
    }

    private CustomEffect(IDeviceEffectFactory factory, TProperties properties)
        : base(factory, CreateEffectWithAutoRegistration(factory, properties), properties)
    {
    }

    /// <summary>
    /// Registers the effect with the Direct2D factory; registering it again is harmless.
    /// </summary>
    internal static void Register(IDirect2DFactory factory)
    {
        factory.RegisterEffect(GetRegistrationInfo());
    }

    private static IDeviceEffect CreateEffectWithAutoRegistration(IDeviceEffectFactory factory, TProperties properties)
    {
        ArgumentNullException.ThrowIfNull(factory);
        DeviceEffectID effectID = properties.EffectID;

        HRESULT hr = factory.TryCreateEffect(in effectID, out IDeviceEffect? effect);
        if (hr.SUCCEEDED && effect is not null)
        {
            return effect;
        }

        // An effect that is not registered is reported as ERROR_NOT_FOUND (0x80070490) or as
        // D2DERR_EFFECT_IS_NOT_REGISTERED (0x88990028); any other failure is passed on.
        if (hr.Value != unchecked((int)0x80070490) && hr.Value != (int)Direct2D1Error.EffectIsNotRegistered)
        {
            hr.ThrowOnError();
        }

        using (RefHandle<IDirect2DFactory> direct2DFactory = DeviceEffectFactoryUtil.GetDirect2DFactory(factory))
        {
            if (!direct2DFactory.HasRef)
            {
                throw new ArgumentException("could not get the Direct2D factory of the effect factory", nameof(factory));
            }

            Register(direct2DFactory.Ref!);
        }

        return factory.CreateEffect(in effectID);
    }

    private static EffectRegistrationInfo GetRegistrationInfo()
    {
        // Built once for each closed type; the lock keeps two threads from building it both.
        if (registrationInfo is null)
        {
            lock (typeof(CustomEffect<TProperties>))
            {
                registrationInfo ??= CreateRegistrationInfo();
            }
        }

        return registrationInfo;
    }

    private static EffectRegistrationInfo CreateRegistrationInfo()
    {
        var properties = new TProperties();

        return new EffectRegistrationInfo(
            properties.EffectID,
            properties.GetRegistrationType(),
            static () => new TProperties().CreateImplInternal(),
            properties.CreateInputsInfo(),
            properties.CreatePropertiesInfo(),
            CustomEffectImplPropertyMarshaler.Instance);
    }
}

/// <summary>
/// Sends Direct2D's reads and writes of a custom effect's properties to the property storage of
/// the implementation object that received them.
/// </summary>
internal sealed class CustomEffectImplPropertyMarshaler
    : IDeviceEffectPropertyMarshaler
{
    public static CustomEffectImplPropertyMarshaler Instance { get; } = new();

    private CustomEffectImplPropertyMarshaler()
    {
    }

    private static IDeviceEffectProperties GetStorage(IDeviceEffectImpl self)
    {
        return ((CustomEffectImpl)self).Properties.Storage;
    }

    public IObjectRef GetValueRef(IDeviceEffectImpl self, int index, DeviceEffectPropertyType type, Type interfaceType)
    {
        return GetStorage(self).GetValueRef(index, type, interfaceType);
    }

    public unsafe HRESULT GetValueRef(IDeviceEffectImpl self, int index, DeviceEffectPropertyType type, Guid* iid, void** ppValueRef)
    {
        return GetStorage(self).GetValueRef(index, type, iid, ppValueRef);
    }

    public void SetValueRef(IDeviceEffectImpl self, int index, DeviceEffectPropertyType type, IObjectRef valueRef)
    {
        GetStorage(self).SetValueRef(index, type, valueRef);
    }

    public bool TryGetValueSize(IDeviceEffectImpl self, int index, out int size)
    {
        return GetStorage(self).TryGetValueSize(index, out size);
    }

    /// <summary>
    /// actualSize is the size of the stored value, whatever the size of data.
    /// </summary>
    public void GetValue(IDeviceEffectImpl self, int index, DeviceEffectPropertyType type, Span<byte> data, out int actualSize)
    {
        IDeviceEffectProperties storage = GetStorage(self);
        storage.GetValue(index, type, data);
        actualSize = storage.TryGetValueSize(index, out int size) ? size : 0;
    }

    public void SetValue(IDeviceEffectImpl self, int index, DeviceEffectPropertyType type, ReadOnlySpan<byte> data)
    {
        GetStorage(self).SetValue(index, type, data);
    }
}
