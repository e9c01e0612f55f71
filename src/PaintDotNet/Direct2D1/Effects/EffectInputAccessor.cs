/*
 * Reads and writes one numbered image input of an effect through its property storage. Each call
 * casts the storage to IDeviceEffect through a short-lived handle and forwards to IsInputSet,
 * GetInput or SetInput at Index.
 */
using System.Diagnostics.CodeAnalysis;

namespace PaintDotNet.Direct2D1.Effects;

public sealed unsafe partial class EffectInputAccessor
{
    public int Index { get; }

    internal IDeviceEffectFactory Factory { get; }

    public IDeviceEffectProperties Storage { get; }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal EffectInputAccessor(int index, IDeviceEffectFactory factory, IDeviceEffectProperties storage)
    {
        Index = index.IsNotNegative();
        Factory = factory;
        Storage = storage;
    }

    public bool IsSet
    {
        get
        {
            using ByRefHandle<IDeviceEffect> effect = Storage.TryCastOrCreateRefUnsafe<IDeviceEffect>();
            return effect.Ref.IsInputSet(Index);
        }
    }

    public IDeviceImage? Get()
    {
        using ByRefHandle<IDeviceEffect> effect = Storage.TryCastOrCreateRefUnsafe<IDeviceEffect>();
        return effect.Ref.GetInput(Index);
    }

    public void Set(IDeviceImage? input, bool invalidate = true)
    {
        using ByRefHandle<IDeviceEffect> effect = Storage.TryCastOrCreateRefUnsafe<IDeviceEffect>();
        effect.Ref.SetInput(Index, input, invalidate);
        return;
    }

    /// <summary>
    /// Get returns null when Storage is null instead of calling into the storage; set always calls
    /// Set with invalidation on.
    /// </summary>
    internal IDeviceImage? Value { get => this.Storage is not null ? this.Get() : null; set => this.Set(value); }
}
