#nullable enable

using AnimationVariableProxy = PaintDotNet.Animation.Proxies.IAnimationVariableProxy;

namespace PaintDotNet.Animation;

internal sealed class AnimationVariable
    : AnimationVariableProxy
{
    public AnimationVariable(double initialValue)
        : this(AnimationService.Instance, initialValue)
    {
    }

    internal AnimationVariable(IAnimationManager factory, double initialValue)
        // IAnimationVariable isn't always a context-bound object, but we know that ours are,
        // so they are always correct to proxy.
        : base(factory.CreateAnimationVariable(initialValue), ObjectRefProxyOptions.CloneWithPrecheckedValidation)
    {
    }
}
