/*
 * Invoke takes a struct target and its context by in reference. The target's own Invoke then
 * receives the func.
 */
namespace PaintDotNet.Numerics
{
    internal interface IVector4FloatBinaryFuncIndirectInvokeSource
    {
        void Invoke<TTarget, TContext>(
            in TTarget target, 
            in TContext context)
            where TTarget : struct, IVector4FloatBinaryFuncIndirectInvokeTarget<TContext>;
    }
}
