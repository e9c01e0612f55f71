using System;

namespace PaintDotNet.Direct2D1.Effects;

/// <summary>
/// An effect with a typed property set. Properties is bound to the native effect, so its
/// accessors read and write the effect's own property values and inputs.
/// </summary>
public abstract class DeviceEffect<TProperties>
    : DeviceEffect,
      IDeviceEffect<TProperties>
    where TProperties : DeviceEffectProperties, new()
{
    private readonly TProperties properties;

    /// <summary>
    /// Makes the built-in effect that TProperties names. The catalog says where it comes from:
    /// Default follows the process-wide choice, Alternate asks the installed alternate factory,
    /// Native and NativeWithFixes ask Direct2D itself.
    /// </summary>
    private protected DeviceEffect(IDeviceEffectFactory factory, BuiltInEffectCatalog catalog)
        : this(factory, CreateBuiltInEffect(factory, catalog, out TProperties properties), properties)
    {
    }

    private protected DeviceEffect(IDeviceEffectFactory factory, IDeviceEffect effect, TProperties properties)
        : base(factory, effect)
    {
        properties.BindToStorage(factory, effect);
        this.properties = properties;
    }

    public TProperties Properties
    {
        get
        {
            VerifyNotDisposed();
            return this.properties;
        }
    }

    private static IDeviceEffect CreateBuiltInEffect(IDeviceEffectFactory factory, BuiltInEffectCatalog catalog, out TProperties properties)
    {
        ArgumentNullException.ThrowIfNull(factory);
        properties = new TProperties();
        DeviceEffectID effectID = properties.EffectID;

        if (catalog == BuiltInEffectCatalog.Default)
        {
            catalog = BuiltInEffectFactory.DefaultCatalog;
        }

        if (catalog == BuiltInEffectCatalog.Alternate)
        {
            IBuiltInEffectFactory alternateFactory = BuiltInEffectFactory.AlternateEffectFactory
                ?? throw new InvalidOperationException("no alternate built-in effect factory is installed");
            return alternateFactory.CreateEffect(factory, in effectID);
        }

        return factory.CreateEffect(in effectID);
    }
}
