namespace PaintDotNet.Direct2D1.Effects;

/// <summary>
/// Handle to the variable-length input list of an input selector effect; copies share the same
/// effect.
/// </summary>
public readonly struct InputSelectorEffectInputListAccessor
{
    internal IDeviceEffectFactory? Factory { get; }

    public IDeviceEffectProperties Storage { get; }

    internal InputSelectorEffectInputListAccessor(IDeviceEffectFactory? factory, IDeviceEffectProperties storage)
    {
        Factory = factory;
        Storage = storage;
    }

    public int Count
    {
        get
        {
            using ByRefHandle<IDeviceEffect> effect = Storage.TryCastOrCreateRefUnsafe<IDeviceEffect>();
            return effect.Ref.InputCount;
        }
    }

    public IDeviceImage? Get(int index)
    {
        using ByRefHandle<IDeviceEffect> effect = Storage.TryCastOrCreateRefUnsafe<IDeviceEffect>();
        return effect.Ref.GetInput(index);
    }

    /// <summary>
    /// Resizes the effect's input list to the given inputs and sets each of them in order.
    /// </summary>
    public void Set(ReadOnlySpan<IDeviceImage> inputs, bool invalidate = true)
    {
        using ByRefHandle<IDeviceEffect> effect = Storage.TryCastOrCreateRefUnsafe<IDeviceEffect>();
        effect.Ref.InputCount = inputs.Length;
        for (int i = 0; i < inputs.Length; ++i)
        {
            effect.Ref.SetInput(i, inputs[i], invalidate);
        }
    }
}
