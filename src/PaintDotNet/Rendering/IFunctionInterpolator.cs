/*
 * Sample maps one double input to one double output; implementers also carry IInternalImpl.
 */
namespace PaintDotNet.Rendering
{
    public interface IFunctionInterpolator
        : IInternalImpl
    {
        double Sample(double x);
    }
}
