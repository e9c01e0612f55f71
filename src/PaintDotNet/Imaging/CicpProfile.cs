using System;

namespace PaintDotNet.Imaging
{
    /// <summary>
    /// Specifies the color primaries in effect, per CICP (ITU-T H.273).
    /// </summary>
    /// <remarks>
    /// Field names match numbers in <see href="https://www.itu.int/rec/T-REC-H.273-201612-I/en">ITU-T H.273</see>.
    /// </remarks>
    // https://www.itu.int/rec/T-REC-H.273-201612-I/en - Table 2
    public enum CicpColorPrimaries : byte
    {
        /// <summary>
        /// ITU-R BT.709-6<br />
        /// ITU-R BT.1361 conventional color gamut system and extended color gamut system<br />
        /// IEC 61966-2-1 sRGB or sYCC<br />
        /// IEC 61966-2-4<br />
        /// SMPTE RP 177 (1993) Annex B
        /// </summary>
        Bt709 = 1,

        /// <summary>
        /// Image characteristics are unknown or are determined by the application.
        /// </summary>
        Unspecified = 2,

        /// <summary>
        /// ITU-R BT.470-6 System M (historical)<br />
        /// United States National Television System Committee 1953 Recommendation for transmission standards for color television<br />
        /// United States Federal Communications Commission Title 47 Code of Federal Regulations (2003) 73.682 (a)(20)
        /// </summary>
        Bt470M = 4,

        /// <summary>
        /// ITU-R BT.470-6 System B, G (historical)<br />
        /// ITU-R BT.601-7 625<br />
        /// ITU-R BT.1358 625<br />
        /// ITU-R BT.1700-0 625 PAL and 625 SECAM
        /// </summary>
        Bt470Bg = 5,

        /// <summary>
        /// ITU-R BT.601-7 525<br />
        /// SMPTE 170M (2004)<br />
        /// (functionally the same as the value 7)
        /// </summary>
        Smpte170M = 6,

        /// <summary>
        /// SMPTE 240M (1999) (historical)<br />
        /// (functionally the same as the value 6)
        /// </summary>
        Smpte240M = 7,

        /// <summary>
        /// Generic film (color filters using illuminant C)
        /// </summary>
        GenericFilm = 8,

        /// <summary>
        /// ITU-R BT.2020-2<br />
        /// ITU-R BT.2100-0
        /// </summary>
        Bt2020 = 9,

        /// <summary>
        /// SMPTE ST 428-1
        /// </summary>
        Smpte428 = 10,

        /// <summary>
        /// SMPTE RP 431-2 (2011)
        /// </summary>
        Smpte431 = 11,

        /// <summary>
        /// SMPTE EG 432-1 (2010)
        /// </summary>
        Smpte432 = 12,

        /// <summary>
        /// EBU Tech. 3213-E (1975)
        /// </summary>
        Ebu3213 = 22,
    }

    /// <summary>
    /// Specifies the matrix coefficients in effect, per CICP (ITU-T H.273).
    /// </summary>
    /// <remarks>
    /// Field names match numbers in <see href="https://www.itu.int/rec/T-REC-H.273-201612-I/en">ITU-T H.273</see>.
    /// </remarks>
    // https://www.itu.int/rec/T-REC-H.273-201612-I/en - Table 4
    public enum CicpMatrixCoefficients : byte
    {
        /// <summary>
        /// Identity matrix
        /// </summary>
        Identity = 0,

        /// <summary>
        /// ITU-R BT.709-6<br />
        /// ITU-R BT.1361 conventional color gamut system and extended color gamut system<br />
        /// IEC 61966-2-1 sRGB or sYCC<br />
        /// IEC 61966-2-4 xvYCC<br />
        /// Rec. ITU-R BT.1361-0 extended colour gamut system (historical)
        /// </summary>
        Bt709 = 1,

        /// <summary>
        /// Image characteristics are unknown or are determined by the application.
        /// </summary>
        Unspecified = 2,

        /// <summary>
        /// United States Federal Communications Commission Title 47 Code of Federal Regulations (2003) 73.682 (a)(20)
        /// </summary>
        Fcc = 4,

        /// <summary>
        /// ITU-R BT.470-6 System B, G (historical)<br />
        /// ITU-R BT.601-7 625<br />
        /// ITU-R BT.1358 625<br />
        /// ITU-R BT.1700-0 625 PAL and 625 SECAM
        /// </summary>
        Bt470Bg = 5,

        /// <summary>
        /// ITU-R BT.601-7 525<br />
        /// SMPTE 170M (2004)<br />
        /// (functionally the same as the value 7)
        /// </summary>
        Smpte170M = 6,

        /// <summary>
        /// SMPTE 240M (1999) (historical)<br />
        /// (functionally the same as the value 6)
        /// </summary>
        Smpte240M = 7,

        /// <summary>
        /// YCgCo
        /// </summary>
        YCgCo = 8,

        /// <summary>
        /// ITU-R BT.2020-2, non-constant luminance<br />
        /// ITU-R BT.2100-0 YCbCr BT.2020
        /// </summary>
        Bt2020Ncl = 9,

        /// <summary>
        /// ITU-R BT.2020-2, constant luminance
        /// </summary>
        Bt2020Cl = 10,

        /// <summary>
        /// SMPTE ST 2085 (2015)
        /// </summary>
        SmpteSt2085 = 11,

        /// <summary>
        /// Chromaticity-derived non-constant luminance system
        /// </summary>
        ChromaticityDerivedNcl = 12,

        /// <summary>
        /// Chromaticity-derived constant luminance system
        /// </summary>
        ChromaticityDerivedCl = 13,

        /// <summary>
        /// ITU-R BT.2100-0 ICTCP
        /// </summary>
        ICtCp = 14
    }

    /// <summary>
    /// Specifies the transfer characteristics in effect, per CICP (ITU-T H.273).
    /// </summary>
    /// <remarks>
    /// Field names match numbers in <see href="https://www.itu.int/rec/T-REC-H.273-201612-I/en">ITU-T H.273</see>.
    /// </remarks>
    // https://www.itu.int/rec/T-REC-H.273-201612-I/en - Table 3
    public enum CicpTransferCharacteristics : byte
    {
        /// <summary>
        /// ITU-R BT.709-6<br />
        /// ITU-R BT.1361 conventional color gamut system (historical)<br />
        /// ITU-R BT.2020-2 (10-bit system)<br />
        /// (functionally the same as the values 6, 14 and 15)<br />
        /// ITU-R BT.2100-0
        /// </summary>
        Bt709 = 1,

        /// <summary>
        /// Image characteristics are unknown or are determined by the application.
        /// </summary>
        Unspecified = 2,

        /// <summary>
        /// United States National Television System Committee 1953 Recommendation for transmission standards for color television<br />
        /// United States Federal Communications Commission Title 47 Code of Federal Regulations (2003) 73.682 (a)(20)<br />
        /// ITU-R BT.470-6 System M (historical)
        /// </summary>
        Gamma22 = 4,

        /// <summary>
        /// ITU-R BT.470-6 System B, G (historical)<br />
        /// ITU-R BT.1700-0 625 PAL and 625 SECAM
        /// </summary>
        Gamma28 = 5,

        /// <summary>
        /// ITU-R BT.601-7 525 or 625<br />
        /// ITU-R BT.1358 525 or 625<br />
        /// ITU-R BT.1700-0 NTSC<br />
        /// SMPTE 170M (2004)<br />
        /// (functionally the same as the values 1, 14 and 15)
        /// </summary>
        Bt601 = 6,

        /// <summary>
        /// SMPTE 240M
        /// </summary>
        Smpte240M = 7,

        /// <summary>
        /// Linear transfer characteristics
        /// </summary>
        Linear = 8,

        /// <summary>
        /// Logarithmic transfer characteristic (100:1 range)
        /// </summary>
        Log100 = 9,

        /// <summary>
        /// Logarithmic transfer characteristic (316.22777:1 range)
        /// </summary>
        Log100Sqrt10 = 10,

        /// <summary>
        /// IEC 61966-2-4
        /// </summary>
        Iec6196624 = 11,

        /// <summary>
        /// ITU-R BT.1361 extended color gamut system (historical)
        /// </summary>
        Bt1361 = 12,

        /// <summary>
        /// IEC 61966-2-1 sRGB or sYCC
        /// </summary>
        Srgb = 13,

        /// <summary>
        /// ITU-R BT.2020-2 (10-bit system)<br />
        /// ITU-R BT.2100-0 BT.2020 10-bit<br />
        /// (functionally the same as the values 1, 6 and 15)
        /// </summary>
        Bt2020TenBit = 14,

        /// <summary>
        /// ITU-R BT.2020-2 (12-bit system)<br />
        /// ITU-R BT.2100-0 BT.2020 12-bit<br />
        /// (functionally the same as the values 1, 6 and 14)
        /// </summary>
        Bt2020TwelveBit = 15,

        /// <summary>The short names some callers use for the 10-bit and 12-bit BT.2020 values.</summary>
        Bt2020_10 = Bt2020TenBit,
        Bt2020_12 = Bt2020TwelveBit,

        /// <summary>
        /// SMPTE ST 2084<br />
        /// ITU-R BT.2100-0 PQ
        /// </summary>
        SmpteSt2084PQ = 16,

        /// <summary>
        /// SMPTE ST 428-1
        /// </summary>
        SmpteSt428 = 17,

        /// <summary>
        /// ARIB STD-B67<br />
        /// ITU-R BT.2100-0 HLG
        /// </summary>
        AribStdB67Hlg = 18,

        TRC_ARIB_STD_B67 = AribStdB67Hlg,
    }

    /// <summary>
    /// Specifies the full range flag in effect, per CICP (ITU-T H.273).
    /// </summary>
    /// <remarks>
    /// Field names match numbers in <see href="https://www.itu.int/rec/T-REC-H.273-201612-I/en">ITU-T H.273</see>.
    /// </remarks>
    public enum CicpVideoFullRangeFlag : byte
    {
        /// <summary>
        /// Narrow range
        /// </summary>
        Narrow = 0,

        /// <summary>
        /// Full range
        /// </summary>
        Full = 1
    }

    /// <summary>
    /// Bit flags, so one check can report several unsupported parts at once. For example, 1 | 8 = 9
    /// means the primaries are unsupported and the range is narrow.
    /// </summary>
    [Flags]
    internal enum CicpProfileErrors
    {
        None = 0,
        UnsupportedPrimaries = 1,
        UnsupportedTransfer = 2,
        UnsupportedMatrix = 4,
        /// <summary>
        /// Set when the range flag is not Full, meaning narrow range is not supported.
        /// </summary>
        NotFullRange = 8
    }
}
