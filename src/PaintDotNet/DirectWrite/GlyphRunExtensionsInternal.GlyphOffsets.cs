using System.Text;
using Newtonsoft.Json;

namespace PaintDotNet.DirectWrite
{
    internal static partial class GlyphRunExtensionsInternal
    {
        /// <summary>
        /// Formats the offsets onto one line, each as a pair of its advance and ascender offsets,
        /// for example "[ [ 0, 1.5 ], [ -2, 0 ] ]".
        /// </summary>
        private static string FormatArray(ReadOnlySpan<GlyphOffset> values)
        {
            var sb = new StringBuilder();

            for (int i = 0; i < values.Length; ++i)
            {
                sb.Append(i == 0 ? "[ " : ", ");
                sb.Append("[ ");
                sb.Append(JsonConvert.ToString(values[i].AdvanceOffset));
                sb.Append(", ");
                sb.Append(JsonConvert.ToString(values[i].AscenderOffset));
                sb.Append(" ]");
            }

            return FinishArray(sb);
        }
    }
}
