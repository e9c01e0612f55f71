namespace PaintDotNet.Direct2D1.Effects;

/// <summary>
/// The base class for a custom effect implementation. Parameterized on <typeparamref name="TProperties"/> in
/// order to type down the <see cref="CustomEffectImpl.Properties"/>.
/// </summary>
public abstract class CustomEffectImpl<TProperties>
    : CustomEffectImpl
    where TProperties : CustomEffectProperties, new()
{
    /// <summary>
    /// Initializes a new instance of the <see cref="CustomEffectImpl{TProperties}"/> class.
    /// </summary>
    protected CustomEffectImpl()
    {
    }

    /// <inheritdoc cref="CustomEffectImpl.Properties"/>
    protected internal new TProperties Properties => (TProperties)base.Properties;

    /// <summary>
    /// The new() constraint lets the base class create the typed property collection, so the cast
    /// in Properties always succeeds.
    /// </summary>
    private protected sealed override CustomEffectProperties CreateProperties() => new TProperties();
}
