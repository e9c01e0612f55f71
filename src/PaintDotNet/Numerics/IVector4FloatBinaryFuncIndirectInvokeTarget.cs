/*
 * Target side: Invoke receives the context by in reference and a struct IVector4FloatBinaryFunc as
 * a type argument.
 */
namespace PaintDotNet.Numerics
{
    internal interface IVector4FloatBinaryFuncIndirectInvokeTarget<TContext>
    {
        void Invoke<TFunc>(
            in TContext context,
            TFunc func)
            where TFunc : struct, IVector4FloatBinaryFunc;
    }
}
