/*
 * Single-method contract for creating an effect by ID, shared by IDeviceContext and
 * IEffectContext.
 */
using PaintDotNet.Interop;

namespace PaintDotNet.Direct2D1
{
    public interface IEffectFactory
    {
        InteropErrorInfo TryCreateEffect(EffectID effectID, out IEffect effect);
    }
}
