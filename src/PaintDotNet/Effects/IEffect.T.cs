namespace PaintDotNet.Effects
{
    /// <summary>
    /// An effect whose configuration token is of type TToken; its config forms and proxies are
    /// typed by it. It adds no members to IEffect.
    /// </summary>
    public interface IEffect<TToken>
        : IEffect
        where TToken : EffectConfigToken
    {
    }
}
