/*
 * Converts angles between degrees and radians for any scalar type that has an IScalarMath<T>
 * implementation. The nested generic class builds its constants once for each T and TMath pair,
 * using a default TMath instance to turn double values into T. Both conversions read those cached
 * values.
 */
using PointerToolkit.Arithmetic;
using System.Runtime.CompilerServices;

namespace PaintDotNet
{
    internal static class ScalarMathExtensions
    {
        private static class Constants<T, TMath>
            where T : struct
            where TMath : struct, IScalarMath<T>
        {
            private static readonly TMath math = default;
            public static readonly T Sqrt2 = math.FromDouble(double.Sqrt(2.0));
            public static readonly T PI = math.FromDouble(double.Pi);
            public static readonly T _180 = math.FromInt32(180);
        }

        public static T DegreesToRadians<T, TMath>(this TMath math, T angle)
            where T : struct
            where TMath : struct, IScalarMath<T>
        {
            // Multiplies before dividing. For example, 90 degrees becomes 90·π, which is then
            // divided by 180 to give π/2.
            return math.Divide(
                math.Multiply(
                    angle,
                    Constants<T, TMath>.PI),
                Constants<T, TMath>._180);
        }

        public static T RadiansToDegrees<T, TMath>(this TMath math, T angle)
            where T : struct
            where TMath : struct, IScalarMath<T>
        {
            return math.Divide(
                math.Multiply(
                    angle,
                    Constants<T, TMath>._180),
                Constants<T, TMath>.PI);
        }
    }
}
