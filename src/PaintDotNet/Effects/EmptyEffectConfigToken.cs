/*
 * A config token carrying no settings; Clone returns a new instance.
 */
namespace PaintDotNet.Effects
{
    internal sealed class EmptyEffectConfigToken
        : EffectConfigToken
    {
        public EmptyEffectConfigToken()
        {
        }

        public override object Clone()
        {
            return new EmptyEffectConfigToken();
        }
    }
}
