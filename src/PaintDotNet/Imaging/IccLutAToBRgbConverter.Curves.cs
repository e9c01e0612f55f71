using System;
using System.Buffers.Binary;

namespace PaintDotNet.Imaging;

internal sealed partial class IccLutAToBRgbConverter
{
    /// <summary>
    /// Reads the curve element at position in the tag, an ICC 'curv' (identity, a u8Fixed8 gamma or
    /// a table of uint16 samples) or 'para' (a parametric function of type 0 to 4 with its
    /// s15Fixed16 parameters), samples it at curve.Length evenly spaced inputs from 0 to 1 into
    /// curve, and moves position to the end of the element. Returns false for any other element
    /// type, an unknown function type, or an element that runs past the end of the tag.
    /// </summary>
    private static bool TryEvaluateCurve(
        ReadOnlySpan<byte> tag,
        ref int position,
        Span<float> curve)
    {
        if (position < 0 || position > tag.Length - 12)
        {
            return false;
        }

        var element = tag.Slice(position);
        var last = curve.Length - 1;

        if (IccPrimitives.FourCcEquals(element, 0, "curv"))
        {
            var count = BinaryPrimitives.ReadUInt32BigEndian(element.Slice(8, 4));
            if (count > (uint)((element.Length - 12) / 2))
            {
                return false;
            }

            var n = (int)count;
            var samples = element.Slice(12, n * 2);

            for (var i = 0; i <= last; ++i)
            {
                var x = (float)i / last;

                if (n == 0)
                {
                    curve[i] = x;
                }
                else if (n == 1)
                {
                    var gamma = BinaryPrimitives.ReadUInt16BigEndian(samples) / 256f;
                    curve[i] = MathF.Pow(x, gamma);
                }
                else
                {
                    // Linear interpolation between the two nearest samples.
                    var t = x * (n - 1);
                    var j = Math.Min((int)t, n - 2);
                    var f = t - j;
                    var y0 = BinaryPrimitives.ReadUInt16BigEndian(samples.Slice(j * 2, 2)) / 65535f;
                    var y1 = BinaryPrimitives.ReadUInt16BigEndian(samples.Slice((j + 1) * 2, 2)) / 65535f;
                    curve[i] = y0 + ((y1 - y0) * f);
                }
            }

            position += 12 + (n * 2);
            return true;
        }

        if (IccPrimitives.FourCcEquals(element, 0, "para"))
        {
            int functionType = BinaryPrimitives.ReadUInt16BigEndian(element.Slice(8, 2));
            var parameterCount = functionType switch
            {
                0 => 1,
                1 => 3,
                2 => 4,
                3 => 5,
                4 => 7,
                _ => -1
            };

            if (parameterCount < 0 || 12 + (parameterCount * 4) > element.Length)
            {
                return false;
            }

            Span<float> parameters = stackalloc float[parameterCount];
            for (var k = 0; k < parameterCount; ++k)
            {
                parameters[k] = (float)IccPrimitives.ReadS15Fixed16(element.Slice(12 + (k * 4), 4));
            }

            for (var i = 0; i <= last; ++i)
            {
                curve[i] = EvaluateParametric(functionType, parameters, (float)i / last);
            }

            position += 12 + (parameterCount * 4);
            return true;
        }

        return false;
    }
}
