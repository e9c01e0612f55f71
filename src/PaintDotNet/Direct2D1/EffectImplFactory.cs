/*
 * Parameterless delegate type that returns an IEffectImpl, so effect implementations can be
 * produced on demand.
 */
namespace PaintDotNet.Direct2D1
{
    public delegate IEffectImpl EffectImplFactory();
}
