/*
 * Declares fixed-layout constant structs for Direct2D pixel shaders, plus the option enums used by
 * a set of GPU image effects. Each struct pins every field to an explicit byte offset, so its
 * bytes match, field for field, the HLSL constant buffer the shader reads. That packing uses
 * 16-byte rows: a Float3 or Float4 starts a row, scalars fill the bytes left after it, and no
 * member crosses a row boundary. The enums hold no logic, and nothing here keeps state or calls
 * anything else. Each enum member is identified by its numeric value, not by its position, which
 * matters wherever a value is cast to int or stored.
 */
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;
using PaintDotNet;
using PaintDotNet.Collections;
using PaintDotNet.Effects.Gpu;
using ComputeSharp.D2D1.Generated;
using PaintDotNet.PropertySystem;
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using CommunityToolkit.HighPerformance;

namespace ComputeSharp.D2D1.Generated
{
    /// <summary>
    /// Takes five 16-byte rows, 80 bytes in all. The Float3 at 0 uses bytes 0 to 12, and bytes 12
    /// to 16 stay unused so the next Float3 can begin a fresh row at 16. constants_tileSize then
    /// fills the last four bytes of that row, at 28. Moving any field means recomputing every later
    /// offset and keeping Size equal to the end of the last field.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 80)]
    [global::System.CodeDom.Compiler.GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    internal struct TileGroutConstants2
    {
        [FieldOffset(0)]
        public Float3 constants_groutColor;

        [FieldOffset(16)]
        public Float3 constants_lightDirection;

        [FieldOffset(28)]
        public float constants_tileSize;

        [FieldOffset(32)]
        public float constants_invTileSize;

        /// <summary>
        /// A Float2 at 36 ends at 44, inside the 32 to 48 row, so it needs no padding. The float at
        /// 44 then closes that row.
        /// </summary>
        [FieldOffset(36)]
        public Float2 constants_center;

        [FieldOffset(44)]
        public float constants_groutHalfWidth;

        [FieldOffset(48)]
        public float constants_groutInner;

        [FieldOffset(52)]
        public float constants_groutOuter;

        [FieldOffset(56)]
        public float constants_bevelRamp;

        [FieldOffset(60)]
        public float constants_reliefGain;

        [FieldOffset(64)]
        public float constants_bevelDepth;

        [FieldOffset(68)]
        public float constants_jitterAmount;

        [FieldOffset(72)]
        public float constants_lightnessJitter;

        /// <summary>
        /// These are the last four bytes, and 76 + 4 = 80 matches the declared Size.
        /// </summary>
        [FieldOffset(76)]
        public uint constants_seed;
    }

    /// <summary>
    /// Fits one 16-byte row: a signed int at 0 followed by three floats at 4, 8 and 12.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 16)]
    [global::System.CodeDom.Compiler.GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    internal struct DitherLevelsParams
    {
        [FieldOffset(0)]
        public int matrixMask;

        [FieldOffset(4)]
        public float strength;

        [FieldOffset(8)]
        public float levelsMinus1;

        [FieldOffset(12)]
        public float invLevelsMinus1;
    }

    /// <summary>
    /// Fits one row: a Float2 in bytes 0 to 8, then two floats in bytes 8 to 16.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 16)]
    [global::System.CodeDom.Compiler.GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    internal struct RadialScaleParams
    {
        [FieldOffset(0)]
        public Float2 centerOffset;

        [FieldOffset(8)]
        public float radius2;

        [FieldOffset(12)]
        public float scale;
    }

    /// <summary>
    /// Its 80 bytes hold two gaps of padding. startPos, a Float3 at 20, ends exactly at 32, so dsdx
    /// can start there. dsdx ends at 44, and a Float3 at 44 would run to 56 across the row boundary
    /// at 48. Bytes 44 to 48 are therefore left unused.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 80)]
    [global::System.CodeDom.Compiler.GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    internal struct ProjectiveTransformParams
    {
        [FieldOffset(0)]
        public Float2 size;

        [FieldOffset(8)]
        public Float2 offset;

        [FieldOffset(16)]
        public float zoom;

        /// <summary>
        /// A Float3 may begin inside a row when its 12 bytes still fit. Here 20 + 12 = 32 reaches
        /// the row end exactly.
        /// </summary>
        [FieldOffset(20)]
        public Float3 startPos;

        [FieldOffset(32)]
        public Float3 dsdx;

        /// <summary>
        /// Starts at 48, not 44, because of the row rule traced on the struct.
        /// </summary>
        [FieldOffset(48)]
        public Float3 dsdy;

        /// <summary>
        /// Fills the four bytes left in the row that dsdy opens.
        /// </summary>
        [FieldOffset(60)]
        public float divZ;

        /// <summary>
        /// The last row holds two Float2 values, at 64 and 72, ending at the declared Size of 80.
        /// </summary>
        [FieldOffset(64)]
        public Float2 centerPt;

        [FieldOffset(72)]
        public Float2 t;
    }

    /// <summary>
    /// Size is 24, not a multiple of 16. Size marks the end of the last field (20 + 4), not a
    /// padded row count, and the same holds for several other structs here.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 24)]
    [global::System.CodeDom.Compiler.GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    internal struct AngularBlurParams
    {
        [FieldOffset(0)]
        public Float2 center;

        [FieldOffset(8)]
        public float thetaMin;

        [FieldOffset(12)]
        public float thetaMax;

        /// <summary>
        /// An unsigned int sits next to a float in the same row. Each keeps its own four bytes, so
        /// writing one never disturbs the other.
        /// </summary>
        [FieldOffset(16)]
        public uint sampleCount;

        [FieldOffset(20)]
        public float invSampleCount;
    }

    /// <summary>
    /// center, a Float2 at 4, spans bytes 4 to 12 within the first row, and radius fills bytes 12
    /// to 16. invRadius begins the second row, which gives Size 20.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 20)]
    [global::System.CodeDom.Compiler.GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    internal struct BulgeParams
    {
        [FieldOffset(0)]
        public float amountFraction;

        [FieldOffset(4)]
        public Float2 center;

        [FieldOffset(12)]
        public float radius;

        [FieldOffset(16)]
        public float invRadius;
    }

    /// <summary>
    /// Four Float2 values at 8, 16, 24 and 32 pack two to a row. The two floats at 40 and 44 close
    /// the third row, for exactly 48 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 48)]
    [global::System.CodeDom.Compiler.GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    internal struct RotatedOffsetParams
    {
        [FieldOffset(0)]
        public Float2 offset;

        [FieldOffset(8)]
        public Float2 cosineSine;

        [FieldOffset(16)]
        public Float2 negSineCosine;

        [FieldOffset(24)]
        public Float2 cosineNegSine;

        [FieldOffset(32)]
        public Float2 sineCosine;

        [FieldOffset(40)]
        public float scale;

        [FieldOffset(44)]
        public float intensity;
    }

    /// <summary>
    /// An Int4 needs a whole row, so bytes 8 to 16 after the two floats are unused.
    /// samplingRectXYWH starts at 16, and Size is 32.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 32)]
    [global::System.CodeDom.Compiler.GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    internal struct SamplingAreaParams
    {
        [FieldOffset(0)]
        public float area;

        [FieldOffset(4)]
        public float factor;

        [FieldOffset(16)]
        public Int4 samplingRectXYWH;
    }

    /// <summary>
    /// Same row rule as SamplingAreaParams, but with a single float, so bytes 4 to 16 are unused
    /// before the Int4.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 32)]
    [global::System.CodeDom.Compiler.GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    internal struct SlopeWeightParams
    {
        [FieldOffset(0)]
        public float weightSlope;

        [FieldOffset(16)]
        public Int4 samplingRectXYWH;
    }

    /// <summary>
    /// There are three floats at 0, 4 and 8, yet center sits at 16, not 12. A Float2 at 12 would
    /// span 12 to 20 and cross the boundary at 16, so bytes 12 to 16 are left unused. invMaxRad
    /// follows at 24, which gives Size 28.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 28)]
    [global::System.CodeDom.Compiler.GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    internal struct TwirlParams
    {
        [FieldOffset(0)]
        public float amount;

        [FieldOffset(4)]
        public float invSize;

        [FieldOffset(8)]
        public float twist;

        [FieldOffset(16)]
        public Float2 center;

        [FieldOffset(24)]
        public float invMaxRad;
    }

    /// <summary>
    /// The first row holds a Float2 and two floats, and invStrength alone starts the second row,
    /// for Size 20.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 20)]
    [global::System.CodeDom.Compiler.GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    internal struct PinchParams
    {
        [FieldOffset(0)]
        public Float2 centerOffset;

        [FieldOffset(8)]
        public float radiusR;

        [FieldOffset(12)]
        public float strength;

        [FieldOffset(16)]
        public float invStrength;
    }

    /// <summary>
    /// center, a Float2 at 36, ends at 44, and bytes 44 to 48 stay unused so that bounds, a Float4,
    /// starts its own row at 48. Size is 48 + 16 = 64.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 64)]
    [global::System.CodeDom.Compiler.GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    internal struct WavesParams
    {
        /// <summary>
        /// A plain int, not an enum type, so any int can be stored. An enum value must be cast
        /// before it is written here.
        /// </summary>
        [FieldOffset(0)]
        public int pattern;

        [FieldOffset(4)]
        public int waveform;

        [FieldOffset(8)]
        public float amplitude;

        [FieldOffset(12)]
        public float invWaveLength;

        [FieldOffset(16)]
        public float lobes;

        [FieldOffset(20)]
        public float dampingLog2;

        [FieldOffset(24)]
        public Float2 direction;

        [FieldOffset(32)]
        public float phase;

        [FieldOffset(36)]
        public Float2 center;

        [FieldOffset(48)]
        public Float4 bounds;
    }

    /// <summary>
    /// Matches TileGroutConstants2 in type and offset for every field up to offset 64.
    /// TileGroutConstants2 then inserts two floats at 68 and 72, moving its seed from 68 to 76 and
    /// its Size from 72 to 80.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 72)]
    [global::System.CodeDom.Compiler.GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    internal struct LeadedGlassParams
    {
        [FieldOffset(0)]
        public Float3 leadColor;

        [FieldOffset(16)]
        public Float3 lightDirection;

        [FieldOffset(28)]
        public float cellSize;

        [FieldOffset(32)]
        public float invCellSize;

        [FieldOffset(36)]
        public Float2 center;

        [FieldOffset(44)]
        public float borderWidth;

        [FieldOffset(48)]
        public float borderInner;

        [FieldOffset(52)]
        public float borderOuter;

        [FieldOffset(56)]
        public float bevelRamp;

        [FieldOffset(60)]
        public float reliefGain;

        [FieldOffset(64)]
        public float bevelDepth;

        [FieldOffset(68)]
        public uint seed;
    }

    /// <summary>
    /// Takes ten rows, 160 bytes. backgroundColor, a Float4, fills the row at 32 on its own. The
    /// six Float3 fields from 48 to 128 each use the first 12 bytes of their own row and leave the
    /// last four unused.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 160)]
    [global::System.CodeDom.Compiler.GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    internal struct PointillismParams
    {
        [FieldOffset(0)]
        public float cellSize;

        [FieldOffset(4)]
        public float invCellSize;

        [FieldOffset(8)]
        public Float2 center;

        [FieldOffset(16)]
        public float jitter;

        [FieldOffset(20)]
        public float baseRadius;

        [FieldOffset(24)]
        public float toneResponse;

        [FieldOffset(28)]
        public float colorJitter;

        [FieldOffset(32)]
        public Float4 backgroundColor;

        [FieldOffset(48)]
        public Float3 rgbToXyzRed;

        [FieldOffset(64)]
        public Float3 rgbToXyzGreen;

        [FieldOffset(80)]
        public Float3 rgbToXyzBlue;

        [FieldOffset(96)]
        public Float3 xyzToRgbX;

        [FieldOffset(112)]
        public Float3 xyzToRgbY;

        [FieldOffset(128)]
        public Float3 xyzToRgbZ;

        /// <summary>
        /// whitePoint spans 144 to 156 and shares its row with seed, which ends at 160, the
        /// declared Size.
        /// </summary>
        [FieldOffset(144)]
        public Float3 whitePoint;

        [FieldOffset(156)]
        public uint seed;
    }

    /// <summary>
    /// After center, every field is a four-byte scalar, so the three rows pack with no padding.
    /// sampleCount and invSampleCount sit in the same uint-then-float order as in
    /// AngularBlurParams.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 48)]
    [global::System.CodeDom.Compiler.GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    internal struct RadialFadeParams
    {
        [FieldOffset(0)]
        public Float2 center;

        [FieldOffset(8)]
        public float scaleMin;

        [FieldOffset(12)]
        public float scaleMax;

        [FieldOffset(16)]
        public float alphaSubtrahend;

        [FieldOffset(20)]
        public float alphaDenominatorInv;

        [FieldOffset(24)]
        public float alphaExponent;

        [FieldOffset(28)]
        public float alphaMultiplier;

        [FieldOffset(32)]
        public float scaleLo;

        [FieldOffset(36)]
        public float scaleHi;

        [FieldOffset(40)]
        public uint sampleCount;

        [FieldOffset(44)]
        public float invSampleCount;
    }
}

namespace PaintDotNet.Effects.Gpu
{
    /// <summary>
    /// This enum is internal, unlike most here, and Rgb = 0 is the value of
    /// default(CurveTransferMode).
    /// </summary>
    internal enum CurveTransferMode
    {
        Rgb = 0,
        Luminosity = 1,
    }

    /// <summary>
    /// Numbering starts at 1, so default(PdnAddNoiseAlphaMode) is 0, which no member names. A
    /// zero-initialised field of this type holds an unnamed value, and every other AlphaMode enum
    /// here uses the same 1 and 2 values.
    /// </summary>
    public enum PdnAddNoiseAlphaMode
    {
        Premultiplied = 1,
        Straight = 2,
    }

    public enum PdnBrightnessContrastAlphaMode
    {
        Premultiplied = 1,
        Straight = 2,
    }

    /// <summary>
    /// Linear = 0, so a zero-initialised setting reads as Linear.
    /// </summary>
    public enum PdnBrightnessContrastInputGamma
    {
        Linear = 0,
        Srgb = 1,
    }

    public enum PdnCloudsAlphaMode
    {
        Premultiplied = 1,
        Straight = 2,
    }

    public enum PdnDistortionAlphaMode
    {
        Premultiplied = 1,
        Straight = 2,
    }

    /// <summary>
    /// Clamp 0, Wrap 1, Mirror 2 and Transparent 3 are identical in every EdgeMode enum here.
    /// Converting one to another through its number therefore keeps each member's name.
    /// </summary>
    public enum PdnDistortionEdgeMode
    {
        Clamp = 0,
        Wrap = 1,
        Mirror = 2,
        Transparent = 3,
    }

    /// <summary>
    /// The values are not contiguous: Point is 0 and Linear is 21. Only Enum.IsDefined, not a
    /// bounds test, shows whether a number is a named member.
    /// </summary>
    public enum PdnDistortionSamplingMode
    {
        Point = 0,
        Linear = 21,
    }

    public enum PdnDropShadowAlphaMode
    {
        Premultiplied = 1,
        Straight = 2,
    }

    /// <summary>
    /// Numbered 0 to 3 in rising order, so Speed is the default value.
    /// </summary>
    public enum PdnDropShadowOptimization
    {
        Speed = 0,
        Balanced = 1,
        Quality = 2,
        HighQuality = 3,
    }

    public enum PdnEmbossAlphaMode
    {
        Premultiplied = 1,
        Straight = 2,
    }

    public enum PdnFragmentAlphaMode
    {
        Premultiplied = 1,
        Straight = 2,
    }

    public enum PdnGlowAlphaMode
    {
        Premultiplied = 1,
        Straight = 2,
    }

    public enum PdnHalftoneAlphaMode
    {
        Premultiplied = 1,
        Straight = 2,
    }

    public enum PdnHalftoneColorMode
    {
        Cmyk = 0,
        Monochrome = 1,
    }

    /// <summary>
    /// Six contiguous values, 0 to 5, with Dots as the default.
    /// </summary>
    public enum PdnHalftonePattern
    {
        Dots = 0,
        Diamond = 1,
        Ellipse = 2,
        Square = 3,
        Crosshatch = 4,
        Lines = 5,
    }

    public enum PdnHueSaturationLightnessAlphaMode
    {
        Premultiplied = 1,
        Straight = 2,
    }

    public enum PdnInkSketchAlphaMode
    {
        Premultiplied = 1,
        Straight = 2,
    }

    public enum PdnJuliaFractalAlphaMode
    {
        Premultiplied = 1,
        Straight = 2,
    }

    public enum PdnLevelsAlphaMode
    {
        Premultiplied = 1,
        Straight = 2,
    }

    public enum PdnLinocutAlphaMode
    {
        Premultiplied = 1,
        Straight = 2,
    }

    public enum PdnLinocutLineMode
    {
        Parallel = 0,
        Contour = 1,
        CrossHatch = 2,
    }

    public enum PdnMandelbrotFractalAlphaMode
    {
        Premultiplied = 1,
        Straight = 2,
    }

    public enum PdnMosaicAlphaMode
    {
        Premultiplied = 1,
        Straight = 2,
    }

    public enum PdnMosaicTileColorMode
    {
        Average = 0,
        CenterPixel = 1,
    }

    /// <summary>
    /// 21 contiguous members, 0 to 20, with Square as the zero default. Inserting a shape mid-list
    /// would renumber every member after it.
    /// </summary>
    public enum PdnMosaicTileShape
    {
        Square = 0,
        Rhombus = 1,
        Triangle = 2,
        Hexagon = 3,
        OctagonSquare = 4,
        Cairo = 5,
        SnubSquare = 6,
        Brick = 7,
        Herringbone = 8,
        Basketweave = 9,
        FishScale = 10,
        Polar = 11,
        Ashlar = 12,
        Pythagorean = 13,
        Versailles = 14,
        Mondrian = 15,
        Tetromino = 16,
        Pentomino = 17,
        Rhombille = 18,
        Cobblestone = 19,
        Penrose = 20,
    }

    public enum PdnMotionBlurAlphaMode
    {
        Premultiplied = 1,
        Straight = 2,
    }

    /// <summary>
    /// Declared as Clamp, Mirror, Wrap, Transparent, but numbered 0, 2, 1, 3. Enum.GetValues
    /// returns members sorted by value, so Wrap comes before Mirror there.
    /// </summary>
    public enum PdnMotionBlurEdgeMode
    {
        Clamp = 0,
        Mirror = 2,
        Wrap = 1,
        Transparent = 3,
    }

    public enum PdnMotionBlurKernelType
    {
        Constant = 0,
        Gaussian = 1,
    }

    public enum PdnOilPaintingAlphaMode
    {
        Premultiplied = 1,
        Straight = 2,
    }

    public enum PdnOilPaintingEdgeMode
    {
        Clamp = 0,
        Mirror = 2,
        Wrap = 1,
        Transparent = 3,
    }

    public enum PdnOilPaintingKernelShape
    {
        Circle = 0,
        Square = 1,
    }

    public enum PdnOrderedDitherAlphaMode
    {
        Premultiplied = 1,
        Straight = 2,
    }

    /// <summary>
    /// 15 contiguous members, 0 to 14, with Bayer2x2 as the default.
    /// </summary>
    public enum PdnOrderedDitherMatrix
    {
        Bayer2x2 = 0,
        Bayer4x4 = 1,
        Bayer8x8 = 2,
        Bayer16x16 = 3,
        Spiral4x4 = 4,
        Spiral8x8 = 5,
        DualSpiral4x4 = 6,
        DualSpiral8x8 = 7,
        BlueNoise16x16 = 8,
        BlueNoise32x32 = 9,
        BlueNoise64x64 = 10,
        WhiteNoise8x8 = 11,
        WhiteNoise16x16 = 12,
        WhiteNoise32x32 = 13,
        WhiteNoise64x64 = 14,
    }

    public enum PdnOutlineAlphaMode
    {
        Premultiplied = 1,
        Straight = 2,
    }

    public enum PdnOutlineEdgeMode
    {
        Clamp = 0,
        Mirror = 2,
        Wrap = 1,
        Transparent = 3,
    }

    public enum PdnPencilSketchAlphaMode
    {
        Premultiplied = 1,
        Straight = 2,
    }

    public enum PdnPixelateAlphaMode
    {
        Premultiplied = 1,
        Straight = 2,
    }

    /// <summary>
    /// Six contiguous values, 0 to 5, with NearestNeighbor as the zero default.
    /// </summary>
    public enum PdnPixelateInterpolationMode
    {
        NearestNeighbor = 0,
        Linear = 1,
        Cubic = 2,
        MultisampleLinear = 3,
        Anisotropic = 4,
        HighQualityCubic = 5,
    }

    public enum PdnPointillismAlphaMode
    {
        Premultiplied = 1,
        Straight = 2,
    }

    public enum PdnRadialBlurAlphaMode
    {
        Premultiplied = 1,
        Straight = 2,
    }

    public enum PdnReduceNoiseAlphaMode
    {
        Premultiplied = 1,
        Straight = 2,
    }

    public enum PdnReduceNoiseEdgeMode
    {
        Clamp = 0,
        Mirror = 2,
        Wrap = 1,
        Transparent = 3,
    }

    public enum PdnReliefAlphaMode
    {
        Premultiplied = 1,
        Straight = 2,
    }

    public enum PdnSketchBlurAlphaMode
    {
        Premultiplied = 1,
        Straight = 2,
    }

    public enum PdnSketchBlurEdgeMode
    {
        Clamp = 0,
        Wrap = 1,
        Mirror = 2,
        Transparent = 3,
    }

    public enum PdnSoftenPortraitAlphaMode
    {
        Premultiplied = 1,
        Straight = 2,
    }

    public enum PdnStainedGlassAlphaMode
    {
        Premultiplied = 1,
        Straight = 2,
    }

    public enum PdnStainedGlassCellColorMode
    {
        Average = 0,
        CenterPixel = 1,
    }

    public enum PdnSurfaceBlurAlphaMode
    {
        Premultiplied = 1,
        Straight = 2,
    }

    public enum PdnSurfaceBlurEdgeMode
    {
        Clamp = 0,
        Mirror = 2,
        Wrap = 1,
        Transparent = 3,
    }

    public enum PdnVignetteAlphaMode
    {
        Premultiplied = 1,
        Straight = 2,
    }

    public enum PdnVignetteInputGamma
    {
        Linear = 0,
        Srgb = 1,
    }

    /// <summary>
    /// Ten contiguous members, 0 to 9, with Linear as the default.
    /// </summary>
    public enum PdnWavesPattern
    {
        Linear = 0,
        Radial = 1,
        LongitudinalLinear = 2,
        Tangential = 3,
        SquareRings = 4,
        DiamondRings = 5,
        Crossed = 6,
        Angular = 7,
        Spiral = 8,
        FromEdges = 9,
    }

    /// <summary>
    /// Each member is a single bit, so they combine with |. For example, Center | WaveLength = 2 |
    /// 4 = 6. None is 0, and HasFlag(None) is true for any value.
    /// </summary>
    [Flags]
    internal enum PdnWavesPatternCapabilities
    {
        None = 0,
        Angle = 1 << 0,
        Center = 1 << 1,
        WaveLength = 1 << 2,
        Lobes = 1 << 3,
        Damping = 1 << 4,
        TwoAxisDisplacement = 1 << 5,
    }

    /// <summary>
    /// Seven contiguous values, 0 to 6, with Sine as the zero default.
    /// </summary>
    public enum PdnWavesWaveform
    {
        Sine = 0,
        Triangle = 1,
        Sawtooth = 2,
        Square = 3,
        Semicircle = 4,
        Harmonics = 5,
        SteppedSine = 6,
    }

    /// <summary>
    /// Follows the same 1 and 2 numbering as the other AlphaMode enums, so 0 is unnamed here too.
    /// </summary>
    public enum PdnZoomBlurAlphaMode
    {
        Premultiplied = 1,
        Straight = 2,
    }
}
