/*
 * Narrows a double to float by explicit cast, as an IFunc.
 */
using PaintDotNet.Functional;

namespace PaintDotNet.Collections
{
    internal struct CastDoubleToFloatFunc
        : IFunc<double, float>
    {
        public float Invoke(double arg1)
        {
            return (float)arg1;
        }
    }
}
