/*
 * Declares the contract that ties a ComputeSharp-described pixel shader to an object that maps
 * rectangles between the shader's inputs and its output, along with the enumerations used as
 * effect settings. A shader type implements IPixelShader<TDerived> with itself as TDerived. That
 * lets the static abstract CreateTransform be called through the type parameter, with no instance
 * dispatch, and receive the shader's constant values. The returned IPixelShaderTransformImpl
 * answers three questions. The first is how input rectangles and opaque sub-rectangles map forward
 * to an output rectangle. The second is which rectangle each input must supply for a requested
 * output rectangle. The third is how one input's invalid region spreads to the output. Several
 * enums give two names to the same number.
 */
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Descriptors;
using ComputeSharp.D2D1.Interop;
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;
using System;
using System.Buffers.Binary;
using System.Collections.Immutable;
using System.Runtime.CompilerServices;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Direct2D1.Effects
{
    /// <summary>
    /// Contract for custom pixel shaders: ComputeSharp describes the shader through its descriptor,
    /// and the static CreateTransform supplies the rectangle mapping.
    /// </summary>
    internal interface IPixelShader<TDerived>
        : IPixelShader
        , ID2D1PixelShader
        , ID2D1PixelShaderDescriptor<TDerived>
        where TDerived : unmanaged, IPixelShader<TDerived>
    {
        /// <summary>
        /// Takes the shader by readonly reference, so the transform is built from its constant
        /// values as they are at this call.
        /// </summary>
        static abstract IPixelShaderTransformImpl CreateTransform(in TDerived shader);
    }

    /// <summary>
    /// Rectangle mapping for a pixel shader transform. Input spans hold one rectangle per shader
    /// input, in input order.
    /// </summary>
    internal interface IPixelShaderTransformImpl
        : IObjectRef
    {
        /// <summary>
        /// The output opaque sub-rectangle must lie inside the output rectangle; an empty one
        /// claims nothing about opacity.
        /// </summary>
        void MapInputRectsToOutputRect(
            ReadOnlySpan<RectInt32> inputRects,
            ReadOnlySpan<RectInt32> inputOpaqueSubRects,
            out RectInt32 outputRect,
            out RectInt32 outputOpaqueSubRect);

        /// <summary>
        /// Fills every element of inputRects, one per input; the span length is the input count.
        /// </summary>
        void MapOutputRectToInputRects(
            RectInt32 outputRect,
            Span<RectInt32> inputRects);

        /// <summary>
        /// inputIndex selects which input's invalid rectangle is being mapped to the output.
        /// </summary>
        void MapInvalidRect(
            int inputIndex,
            RectInt32 invalidInputRect,
            out RectInt32 invalidOutputRect);
    }

#pragma warning disable format
#pragma warning disable 1591 // disable warnings about missing docs

    /// <summary>
    /// Alpha mode values across these effects mirror D2D1_ALPHA_MODE (premultiplied 1, straight 2);
    /// keep the numbers when reordering members.
    /// </summary>
    public enum ShadowAlphaMode2
    {
        /// <summary>
        /// Neither member is 0, so default(ShadowAlphaMode2) is a value that names no member; set
        /// it explicitly.
        /// </summary>
        Premultiplied = 1,
        Straight = 2,
    }

    /// <summary>
    /// Numbers run 0 to 3 in increasing quality; keep the values, since the numbers are what is
    /// stored or passed on, not the names.
    /// </summary>
    public enum ShadowOptimization2
    {
        /// <summary>
        /// Speed is 0, so a default-initialised ShadowOptimization2 selects Speed rather than
        /// Balanced.
        /// </summary>
        Speed = 0,
        Balanced = 1,
        Quality = 2,
        HighQuality = 3,
    }

    /// <summary>
    /// Straight is listed before Premultiplied here, unlike ShadowAlphaMode2. Each member is given
    /// an explicit value, so declaration order never changes the numbers.
    /// </summary>
    public enum RandomNoiseAlphaMode
    {
        /// <summary>
        /// Neither member is 0, so default(RandomNoiseAlphaMode) matches no named member.
        /// </summary>
        Straight = 2,
        Premultiplied = 1,
    }

    /// <summary>
    /// A separate type from the other alpha-mode enums, though it uses the same numbers; passing
    /// one where another is expected needs an explicit cast.
    /// </summary>
    public enum PixelSwizzleAlphaMode
    {
        Straight = 2,
        Premultiplied = 1,
    }

    /// <summary>
    /// Each byte packs four 2-bit source selectors (R/X=0, G/Y=1, B/Z=2, A/W=3), the first letter
    /// in the lowest bits. For example, ARGB = 3 + 0*4 + 1*16 + 2*64 = 147. XYZW names alias the
    /// RGBA ones.
    /// </summary>
    public enum PixelSwizzle
    {
        /// <summary>
        /// RRRR/XXXX is 0, so a default-initialised value copies red into every channel rather than
        /// passing pixels through; identity is RGBA = 228.
        /// </summary>
        RRRR = 0,
        /// <summary>
        /// Each XYZW member follows the RGBA member with the same value. Enum.ToString or
        /// Enum.GetName on such a value may therefore return either spelling, so compare by value
        /// and not by name.
        /// </summary>
        XXXX = 0,
        /// <summary>
        /// Worked value: G selects 1 in the lowest two bits and the remaining R selectors add 0,
        /// giving 1.
        /// </summary>
        GRRR = 1,
        YXXX = 1,
        BRRR = 2,
        ZXXX = 2,
        ARRR = 3,
        WXXX = 3,
        RGRR = 4,
        XYXX = 4,
        GGRR = 5,
        YYXX = 5,
        BGRR = 6,
        ZYXX = 6,
        AGRR = 7,
        WYXX = 7,
        RBRR = 8,
        XZXX = 8,
        GBRR = 9,
        YZXX = 9,
        BBRR = 10,
        ZZXX = 10,
        ABRR = 11,
        WZXX = 11,
        RARR = 12,
        XWXX = 12,
        GARR = 13,
        YWXX = 13,
        BARR = 14,
        ZWXX = 14,
        AARR = 15,
        WWXX = 15,
        RRGR = 16,
        XXYX = 16,
        GRGR = 17,
        YXYX = 17,
        BRGR = 18,
        ZXYX = 18,
        ARGR = 19,
        WXYX = 19,
        RGGR = 20,
        XYYX = 20,
        GGGR = 21,
        YYYX = 21,
        BGGR = 22,
        ZYYX = 22,
        AGGR = 23,
        WYYX = 23,
        RBGR = 24,
        XZYX = 24,
        GBGR = 25,
        YZYX = 25,
        BBGR = 26,
        ZZYX = 26,
        ABGR = 27,
        WZYX = 27,
        RAGR = 28,
        XWYX = 28,
        GAGR = 29,
        YWYX = 29,
        BAGR = 30,
        ZWYX = 30,
        AAGR = 31,
        WWYX = 31,
        RRBR = 32,
        XXZX = 32,
        GRBR = 33,
        YXZX = 33,
        BRBR = 34,
        ZXZX = 34,
        ARBR = 35,
        WXZX = 35,
        RGBR = 36,
        XYZX = 36,
        GGBR = 37,
        YYZX = 37,
        BGBR = 38,
        ZYZX = 38,
        AGBR = 39,
        WYZX = 39,
        RBBR = 40,
        XZZX = 40,
        GBBR = 41,
        YZZX = 41,
        BBBR = 42,
        ZZZX = 42,
        ABBR = 43,
        WZZX = 43,
        RABR = 44,
        XWZX = 44,
        GABR = 45,
        YWZX = 45,
        BABR = 46,
        ZWZX = 46,
        AABR = 47,
        WWZX = 47,
        RRAR = 48,
        XXWX = 48,
        GRAR = 49,
        YXWX = 49,
        BRAR = 50,
        ZXWX = 50,
        ARAR = 51,
        WXWX = 51,
        RGAR = 52,
        XYWX = 52,
        GGAR = 53,
        YYWX = 53,
        BGAR = 54,
        ZYWX = 54,
        AGAR = 55,
        WYWX = 55,
        RBAR = 56,
        XZWX = 56,
        GBAR = 57,
        YZWX = 57,
        BBAR = 58,
        ZZWX = 58,
        ABAR = 59,
        WZWX = 59,
        RAAR = 60,
        XWWX = 60,
        GAAR = 61,
        YWWX = 61,
        BAAR = 62,
        ZWWX = 62,
        AAAR = 63,
        WWWX = 63,
        /// <summary>
        /// The fourth letter's selector occupies the top two bits. So 64 to 127 end in G, 128 to
        /// 191 end in B, and 192 to 255 end in A.
        /// </summary>
        RRRG = 64,
        XXXY = 64,
        GRRG = 65,
        YXXY = 65,
        BRRG = 66,
        ZXXY = 66,
        ARRG = 67,
        WXXY = 67,
        RGRG = 68,
        XYXY = 68,
        GGRG = 69,
        YYXY = 69,
        BGRG = 70,
        ZYXY = 70,
        AGRG = 71,
        WYXY = 71,
        RBRG = 72,
        XZXY = 72,
        GBRG = 73,
        YZXY = 73,
        BBRG = 74,
        ZZXY = 74,
        ABRG = 75,
        WZXY = 75,
        RARG = 76,
        XWXY = 76,
        GARG = 77,
        YWXY = 77,
        BARG = 78,
        ZWXY = 78,
        AARG = 79,
        WWXY = 79,
        RRGG = 80,
        XXYY = 80,
        GRGG = 81,
        YXYY = 81,
        BRGG = 82,
        ZXYY = 82,
        ARGG = 83,
        WXYY = 83,
        RGGG = 84,
        XYYY = 84,
        GGGG = 85,
        YYYY = 85,
        BGGG = 86,
        ZYYY = 86,
        AGGG = 87,
        WYYY = 87,
        RBGG = 88,
        XZYY = 88,
        GBGG = 89,
        YZYY = 89,
        BBGG = 90,
        ZZYY = 90,
        ABGG = 91,
        WZYY = 91,
        RAGG = 92,
        XWYY = 92,
        GAGG = 93,
        YWYY = 93,
        BAGG = 94,
        ZWYY = 94,
        AAGG = 95,
        WWYY = 95,
        RRBG = 96,
        XXZY = 96,
        GRBG = 97,
        YXZY = 97,
        BRBG = 98,
        ZXZY = 98,
        ARBG = 99,
        WXZY = 99,
        RGBG = 100,
        XYZY = 100,
        GGBG = 101,
        YYZY = 101,
        BGBG = 102,
        ZYZY = 102,
        AGBG = 103,
        WYZY = 103,
        RBBG = 104,
        XZZY = 104,
        GBBG = 105,
        YZZY = 105,
        BBBG = 106,
        ZZZY = 106,
        ABBG = 107,
        WZZY = 107,
        RABG = 108,
        XWZY = 108,
        GABG = 109,
        YWZY = 109,
        BABG = 110,
        ZWZY = 110,
        AABG = 111,
        WWZY = 111,
        RRAG = 112,
        XXWY = 112,
        GRAG = 113,
        YXWY = 113,
        BRAG = 114,
        ZXWY = 114,
        ARAG = 115,
        WXWY = 115,
        RGAG = 116,
        XYWY = 116,
        GGAG = 117,
        YYWY = 117,
        BGAG = 118,
        ZYWY = 118,
        AGAG = 119,
        WYWY = 119,
        RBAG = 120,
        XZWY = 120,
        GBAG = 121,
        YZWY = 121,
        BBAG = 122,
        ZZWY = 122,
        ABAG = 123,
        WZWY = 123,
        RAAG = 124,
        XWWY = 124,
        GAAG = 125,
        YWWY = 125,
        BAAG = 126,
        ZWWY = 126,
        AAAG = 127,
        WWWY = 127,
        RRRB = 128,
        XXXZ = 128,
        GRRB = 129,
        YXXZ = 129,
        BRRB = 130,
        ZXXZ = 130,
        ARRB = 131,
        WXXZ = 131,
        RGRB = 132,
        XYXZ = 132,
        GGRB = 133,
        YYXZ = 133,
        BGRB = 134,
        ZYXZ = 134,
        AGRB = 135,
        WYXZ = 135,
        RBRB = 136,
        XZXZ = 136,
        GBRB = 137,
        YZXZ = 137,
        BBRB = 138,
        ZZXZ = 138,
        ABRB = 139,
        WZXZ = 139,
        RARB = 140,
        XWXZ = 140,
        GARB = 141,
        YWXZ = 141,
        BARB = 142,
        ZWXZ = 142,
        AARB = 143,
        WWXZ = 143,
        RRGB = 144,
        XXYZ = 144,
        GRGB = 145,
        YXYZ = 145,
        BRGB = 146,
        ZXYZ = 146,
        ARGB = 147,
        WXYZ = 147,
        RGGB = 148,
        XYYZ = 148,
        GGGB = 149,
        YYYZ = 149,
        BGGB = 150,
        ZYYZ = 150,
        AGGB = 151,
        WYYZ = 151,
        RBGB = 152,
        XZYZ = 152,
        GBGB = 153,
        YZYZ = 153,
        BBGB = 154,
        ZZYZ = 154,
        ABGB = 155,
        WZYZ = 155,
        RAGB = 156,
        XWYZ = 156,
        GAGB = 157,
        YWYZ = 157,
        BAGB = 158,
        ZWYZ = 158,
        AAGB = 159,
        WWYZ = 159,
        RRBB = 160,
        XXZZ = 160,
        GRBB = 161,
        YXZZ = 161,
        BRBB = 162,
        ZXZZ = 162,
        ARBB = 163,
        WXZZ = 163,
        RGBB = 164,
        XYZZ = 164,
        GGBB = 165,
        YYZZ = 165,
        BGBB = 166,
        ZYZZ = 166,
        AGBB = 167,
        WYZZ = 167,
        RBBB = 168,
        XZZZ = 168,
        GBBB = 169,
        YZZZ = 169,
        BBBB = 170,
        ZZZZ = 170,
        ABBB = 171,
        WZZZ = 171,
        RABB = 172,
        XWZZ = 172,
        GABB = 173,
        YWZZ = 173,
        BABB = 174,
        ZWZZ = 174,
        AABB = 175,
        WWZZ = 175,
        RRAB = 176,
        XXWZ = 176,
        GRAB = 177,
        YXWZ = 177,
        BRAB = 178,
        ZXWZ = 178,
        ARAB = 179,
        WXWZ = 179,
        RGAB = 180,
        XYWZ = 180,
        GGAB = 181,
        YYWZ = 181,
        BGAB = 182,
        ZYWZ = 182,
        AGAB = 183,
        WYWZ = 183,
        RBAB = 184,
        XZWZ = 184,
        GBAB = 185,
        YZWZ = 185,
        BBAB = 186,
        ZZWZ = 186,
        ABAB = 187,
        WZWZ = 187,
        RAAB = 188,
        XWWZ = 188,
        GAAB = 189,
        YWWZ = 189,
        BAAB = 190,
        ZWWZ = 190,
        AAAB = 191,
        WWWZ = 191,
        RRRA = 192,
        XXXW = 192,
        GRRA = 193,
        YXXW = 193,
        BRRA = 194,
        ZXXW = 194,
        ARRA = 195,
        WXXW = 195,
        RGRA = 196,
        XYXW = 196,
        GGRA = 197,
        YYXW = 197,
        /// <summary>
        /// Worked value: B(2) + G(1)*4 + R(0)*16 + A(3)*64 = 2 + 4 + 0 + 192 = 198.
        /// </summary>
        BGRA = 198,
        ZYXW = 198,
        AGRA = 199,
        WYXW = 199,
        RBRA = 200,
        XZXW = 200,
        GBRA = 201,
        YZXW = 201,
        BBRA = 202,
        ZZXW = 202,
        ABRA = 203,
        WZXW = 203,
        RARA = 204,
        XWXW = 204,
        GARA = 205,
        YWXW = 205,
        BARA = 206,
        ZWXW = 206,
        AARA = 207,
        WWXW = 207,
        RRGA = 208,
        XXYW = 208,
        GRGA = 209,
        YXYW = 209,
        BRGA = 210,
        ZXYW = 210,
        ARGA = 211,
        WXYW = 211,
        RGGA = 212,
        XYYW = 212,
        GGGA = 213,
        YYYW = 213,
        BGGA = 214,
        ZYYW = 214,
        AGGA = 215,
        WYYW = 215,
        RBGA = 216,
        XZYW = 216,
        GBGA = 217,
        YZYW = 217,
        BBGA = 218,
        ZZYW = 218,
        ABGA = 219,
        WZYW = 219,
        RAGA = 220,
        XWYW = 220,
        GAGA = 221,
        YWYW = 221,
        BAGA = 222,
        ZWYW = 222,
        AAGA = 223,
        WWYW = 223,
        RRBA = 224,
        XXZW = 224,
        GRBA = 225,
        YXZW = 225,
        BRBA = 226,
        ZXZW = 226,
        ARBA = 227,
        WXZW = 227,
        /// <summary>
        /// Worked value: R(0) + G(1)*4 + B(2)*16 + A(3)*64 = 0 + 4 + 32 + 192 = 228, with each
        /// channel reading from itself.
        /// </summary>
        RGBA = 228,
        XYZW = 228,
        GGBA = 229,
        YYZW = 229,
        BGBA = 230,
        ZYZW = 230,
        AGBA = 231,
        WYZW = 231,
        RBBA = 232,
        XZZW = 232,
        GBBA = 233,
        YZZW = 233,
        BBBA = 234,
        ZZZW = 234,
        ABBA = 235,
        WZZW = 235,
        RABA = 236,
        XWZW = 236,
        GABA = 237,
        YWZW = 237,
        BABA = 238,
        ZWZW = 238,
        AABA = 239,
        WWZW = 239,
        RRAA = 240,
        XXWW = 240,
        GRAA = 241,
        YXWW = 241,
        BRAA = 242,
        ZXWW = 242,
        ARAA = 243,
        WXWW = 243,
        RGAA = 244,
        XYWW = 244,
        GGAA = 245,
        YYWW = 245,
        BGAA = 246,
        ZYWW = 246,
        AGAA = 247,
        WYWW = 247,
        RBAA = 248,
        XZWW = 248,
        GBAA = 249,
        YZWW = 249,
        BBAA = 250,
        ZZWW = 250,
        ABAA = 251,
        WZWW = 251,
        RAAA = 252,
        XWWW = 252,
        GAAA = 253,
        YWWW = 253,
        BAAA = 254,
        ZWWW = 254,
        /// <summary>
        /// Members cover every byte value from 0 to 255, so any byte cast to PixelSwizzle has a
        /// name. Output channel i reads from selector (value &gt;&gt; (2*i)) &amp; 3. For 198: 198
        /// &amp; 3 = 2 (B), (198 &gt;&gt; 2) &amp; 3 = 1 (G), (198 &gt;&gt; 4) &amp; 3 = 0 (R),
        /// (198 &gt;&gt; 6) &amp; 3 = 3 (A).
        /// </summary>
        AAAA = 255,
        WWWW = 255,
    }

    /// <summary>
    /// Chooses which 16-bit half of a packed 32-bit value is unpacked.
    /// </summary>
    public enum UnpackFloat16Channel
    {
        /// <summary>
        /// Low is 0, so an unset UnpackFloat16Channel selects Low.
        /// </summary>
        Low = 0,
        High = 1,
    }

    /// <summary>
    /// Floor is 0, so a default-initialised PackFloat32Mode is Floor.
    /// </summary>
    public enum PackFloat32Mode
    {
        Floor = 0,
        Ceiling = 1,
    }

    /// <summary>
    /// Neither member is 0; the default value of this type matches no member and must be replaced
    /// before use.
    /// </summary>
    public enum InputSwizzleAlphaMode
    {
        Straight = 2,
        Premultiplied = 1,
    }

    /// <summary>
    /// Holds the same numbers as InvertAlphaMode2 but is a distinct type. Converting between the
    /// two requires a cast through the underlying int.
    /// </summary>
    public enum InvertAlphaAlphaMode
    {
        Straight = 2,
        Premultiplied = 1,
    }

    /// <summary>
    /// Premultiplied is declared first here and Straight first in InvertAlphaAlphaMode; the values
    /// agree regardless.
    /// </summary>
    public enum InvertAlphaMode2
    {
        Premultiplied = 1,
        Straight = 2,
    }

    /// <summary>
    /// Like the other alpha-mode enums, 0 is not a member, so default(MedianBlurAlphaMode) is
    /// unnamed.
    /// </summary>
    public enum MedianBlurAlphaMode
    {
        Straight = 2,
        Premultiplied = 1,
    }

    /// <summary>
    /// Auto is 0, so leaving the setting unset selects Auto rather than Fast or Accurate.
    /// </summary>
    public enum MedianBlurDynamicRange
    {
        Auto = 0,
        Fast = 1,
        Accurate = 2,
    }

    /// <summary>
    /// Clamp is 0 and is the default; the four members run 0 to 3 with no gaps.
    /// </summary>
    public enum MedianBlurEdgeMode
    {
        Clamp = 0,
        Wrap = 1,
        Mirror = 2,
        Transparent = 3,
    }

    /// <summary>
    /// Internal, unlike the other alpha-mode enums here. The language forbids it in the signature
    /// of any public member of a public type.
    /// </summary>
    internal enum PerPixelInputSelectorAlphaMode
    {
        Straight = 2,
        Premultiplied = 1,
    }

    /// <summary>
    /// Same numbers as ShadowAlphaMode2 and SepiaAlphaMode2, but a different type.
    /// </summary>
    public enum PosterizeAlphaMode2
    {
        Premultiplied = 1,
        Straight = 2,
    }

    /// <summary>
    /// No member is 0, so default(SepiaAlphaMode2) names no alpha mode.
    /// </summary>
    public enum SepiaAlphaMode2
    {
        Premultiplied = 1,
        Straight = 2,
    }

    /// <summary>
    /// Linear is 0, so an unset SepiaInputGamma2 is Linear and not Srgb.
    /// </summary>
    public enum SepiaInputGamma2
    {
        Linear = 0,
        Srgb = 1,
    }

    /// <summary>
    /// Straight is 2 and Premultiplied is 1, as in every alpha-mode enum in this namespace.
    /// </summary>
    public enum LinearToSrgbAlphaMode
    {
        Straight = 2,
        Premultiplied = 1,
    }

    /// <summary>
    /// A separate type with the same numbering as the other alpha-mode enums; values do not convert
    /// implicitly between them.
    /// </summary>
    public enum LuminosityTableTransferAlphaMode
    {
        Straight = 2,
        Premultiplied = 1,
    }

    /// <summary>
    /// Neither member is 0, so a default MixAlphaMode matches no member.
    /// </summary>
    public enum MixAlphaMode
    {
        Straight = 2,
        Premultiplied = 1,
    }

    /// <summary>
    /// Values are grouped by thousands: 0-12 composite operators, 1000s blend modes, 2000s extra
    /// blends, 3000 alpha mask. New members belong in their group's range.
    /// </summary>
    public enum MixMode
    {
        /// <summary>
        /// CompositeSourceOver is 0, so a default-initialised MixMode is source-over. Integer
        /// division by 1000 recovers the group, for example 1025 / 1000 = 1 and 12 / 1000 = 0.
        /// </summary>
        CompositeSourceOver = 0,
        CompositeDestinationOver = 1,
        CompositeSourceIn = 2,
        CompositeDestinationIn = 3,
        CompositeSourceOut = 4,
        CompositeDestinationOut = 5,
        CompositeSourceAtop = 6,
        CompositeDestinationAtop = 7,
        CompositeXor = 8,
        CompositePlus = 9,
        CompositeSourceCopy = 10,
        CompositeBoundedSourceCopy = 11,
        CompositeMaskInvert = 12,
        /// <summary>
        /// The blend group starts at 1000 and runs without gaps to 1025.
        /// </summary>
        BlendMultiply = 1000,
        BlendScreen = 1001,
        BlendDarken = 1002,
        BlendLighten = 1003,
        BlendDissolve = 1004,
        BlendColorBurn = 1005,
        BlendLinearBurn = 1006,
        BlendDarkerColor = 1007,
        BlendLighterColor = 1008,
        BlendColorDodge = 1009,
        BlendLinearDodge = 1010,
        BlendOverlay = 1011,
        BlendSoftLight = 1012,
        BlendHardLight = 1013,
        BlendVividLight = 1014,
        BlendLinearLight = 1015,
        BlendPinLight = 1016,
        BlendHardMix = 1017,
        BlendDifference = 1018,
        BlendExclusion = 1019,
        BlendHue = 1020,
        BlendSaturation = 1021,
        BlendColor = 1022,
        BlendLuminosity = 1023,
        BlendSubtract = 1024,
        /// <summary>
        /// 1025 is the highest blend value; a new member of this group would take 1026.
        /// </summary>
        BlendDivision = 1025,

        /// <summary>
        /// Named by PdnSoftenPortraitEffect and defined nowhere. Taken as the screen blend of
        /// premultiplied colour, which the program's Glow effect uses for its glow
        /// (GlowEffect.d2d1.cs), as that effect describes itself as "a subtle glow type filter".
        /// </summary>
        Mathematical_Premultiplied = BlendScreen,

        /// <summary>
        /// The second blend group starts at 2000 and runs without gaps to 2007.
        /// </summary>
        Blend2Additive = 2000,
        Blend2Reflect = 2001,
        Blend2Glow = 2002,
        Blend2Negation = 2003,
        Blend2Min = 2004,
        Blend2Max = 2005,
        Blend2XorInt8 = 2006,
        Blend2XorInt16 = 2007,
        /// <summary>
        /// The only member in the 3000 range.
        /// </summary>
        AlphaMask = 3000,
    }

    /// <summary>
    /// Neither member is 0, so default(ReplaceChannelAlphaMode) is unnamed.
    /// </summary>
    public enum ReplaceChannelAlphaMode
    {
        Straight = 2,
        Premultiplied = 1,
    }

    /// <summary>
    /// Names give the channels written: XY01 fills z with 0 and w with 1, XY00 fills both with 0.
    /// </summary>
    public enum ScenePositionFormat
    {
        /// <summary>
        /// XY01 is 0 and therefore the default. Raw sits numerically between XY01 and XY00, so the
        /// numbers do not follow the order of the names.
        /// </summary>
        XY01 = 0,
        Raw = 1,
        XY00 = 2,
        /// <summary>
        /// An alias of XY01, so ToString on 0 may return either name; the two are indistinguishable
        /// at run time.
        /// </summary>
        Normalized = XY01,
    }

    /// <summary>
    /// Premultiplied is declared first, but only the values 1 and 2 matter.
    /// </summary>
    public enum SquareBlurAlphaMode
    {
        Premultiplied = 1,
        Straight = 2,
    }

    /// <summary>
    /// Same numbering as LinearToSrgbAlphaMode, but a separate type.
    /// </summary>
    public enum SrgbToLinearAlphaMode
    {
        Straight = 2,
        Premultiplied = 1,
    }

    /// <summary>
    /// No member is 0, so a default TableTransferAlphaMode2 names no alpha mode.
    /// </summary>
    public enum TableTransferAlphaMode2
    {
        Premultiplied = 1,
        Straight = 2,
    }
}
