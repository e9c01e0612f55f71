using PaintDotNet.ComponentModel;

namespace PaintDotNet.Animation;

// Members as forwarded by AnimationObjectProxy.cs.
/// <summary>
/// The root of the animation wrappers: an animation object is a reference-counted object
/// reference, so it can be proxied and disposed like any other.
/// </summary>
public interface IAnimationObject
    : IObjectRef
{
}
