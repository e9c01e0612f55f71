using System.Runtime.CompilerServices;
using static System.Math;

namespace PaintDotNet.Imaging
{
    /// <summary>
    /// Contains constant values necessary for implementing ARIB-STD-B67 HLG transfer functions.
    /// </summary>
    internal static class AribStdB67HlgConstants
    {
        /* 
         * Constants from:
         *
         * https://www.itu.int/dms_pubrec/itu-r/rec/bt/R-REC-BT.2100-2-201807-I!!PDF-E.pdf
         * https://www.arib.or.jp/english/html/overview/doc/2-STD-B67v1_0.pdf
         */
        public const float A = (float)(0.17883277);
        /// <summary>
        /// A, B and C are the HLG curve constants, held as float.
        /// </summary>
        public const float B = (float)(0.28466892);
        public const float C = (float)(0.55991073);

        /// <summary>
        /// BT.2020 luma weights for R, G and B. They sum to 0.2627 + 0.678 + 0.0593 = 1.0.
        /// </summary>
        public const float LumaR = 0.2627f;
        public const float LumaG = 0.678f;
        public const float LumaB = 0.0593f;

        // Prevents division by zero in the OOTF (due to floating point error)
        public const float MinOotfLuma = 1e-09f;
    }
}
