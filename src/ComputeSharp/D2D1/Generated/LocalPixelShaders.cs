using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using d = System.Diagnostics;
using keg = System.Diagnostics.CodeAnalysis;

namespace ComputeSharp.D2D1.Generated
{
    /// <summary>
    /// A generated, re-writable D2D1 pixel shader descriptor.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 16)]
    [GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0")]
    [d::DebuggerNonUserCode]
    [keg::ExcludeFromCodeCoverage]
    internal struct NoiseParams 
    {
        /// <summary>
        /// The local <c>dev</c> field of type <see cref="int"/>.
        /// </summary>
        [FieldOffset(0)]
        public int dev;

        /// <summary>
        /// The local <c>Saturation</c> field of type <see cref="int"/>.
        /// </summary>
        [FieldOffset(4)]
        public int Saturation;

        /// <summary>
        /// The local <c>coverage</c> field of type <see cref="float"/>.
        /// </summary>
        [FieldOffset(8)]
        public float coverage;

        /// <summary>
        /// The local <c>seed</c> field of type <see cref="uint"/>.
        /// </summary>
        [FieldOffset(12)]
        public uint seed;
    }

    /// <summary>
    /// A generated, re-writable D2D1 pixel shader descriptor.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 16)]
    [GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0")]
    [d::DebuggerNonUserCode]
    [keg::ExcludeFromCodeCoverage]
    internal struct LinearRemapParams 
    {
        /// <summary>
        /// The local <c>preAdd</c> field of type <see cref="float"/>.
        /// </summary>
        [FieldOffset(0)]
        public float preAdd;

        /// <summary>
        /// The local <c>multiply</c> field of type <see cref="float"/>.
        /// </summary>
        [FieldOffset(4)]
        public float multiply;

        /// <summary>
        /// The local <c>invDivide</c> field of type <see cref="float"/>.
        /// </summary>
        [FieldOffset(8)]
        public float invDivide;

        /// <summary>
        /// The local <c>postAdd</c> field of type <see cref="float"/>.
        /// </summary>
        [FieldOffset(12)]
        public float postAdd;
    }

    /// <summary>
    /// A generated, re-writable D2D1 pixel shader descriptor.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 4)]
    [GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0")]
    [d::DebuggerNonUserCode]
    [keg::ExcludeFromCodeCoverage]
    internal struct BrightnessParams 
    {
        /// <summary>
        /// The local <c>brightnessNorm</c> field of type <see cref="float"/>.
        /// </summary>
        [FieldOffset(0)]
        public float brightnessNorm;
    }

    /// <summary>
    /// A generated, re-writable D2D1 pixel shader descriptor.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 16)]
    [GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0")]
    [d::DebuggerNonUserCode]
    [keg::ExcludeFromCodeCoverage]
    internal struct VignetteParams 
    {
        /// <summary>
        /// The local <c>strength</c> field of type <see cref="float"/>.
        /// </summary>
        [FieldOffset(0)]
        public float strength;

        /// <summary>
        /// The local <c>invmaxrad</c> field of type <see cref="float"/>.
        /// </summary>
        [FieldOffset(4)]
        public float invmaxrad;

        /// <summary>
        /// The local <c>center</c> field of type <see cref="global::ComputeSharp.Float2"/>.
        /// </summary>
        [FieldOffset(8)]
        public global::ComputeSharp.Float2 center;
    }

    /// <summary>
    /// A generated, re-writable D2D1 pixel shader descriptor.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 60)]
    [GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0")]
    [d::DebuggerNonUserCode]
    [keg::ExcludeFromCodeCoverage]
    internal struct GradientParams 
    {
        /// <summary>
        /// The local <c>size</c> field of type <see cref="global::ComputeSharp.Float2"/>.
        /// </summary>
        [FieldOffset(0)]
        public global::ComputeSharp.Float2 size;

        /// <summary>
        /// The local <c>colorFrom</c> field of type <see cref="global::ComputeSharp.Float4"/>.
        /// </summary>
        [FieldOffset(16)]
        public global::ComputeSharp.Float4 colorFrom;

        /// <summary>
        /// The local <c>colorTo</c> field of type <see cref="global::ComputeSharp.Float4"/>.
        /// </summary>
        [FieldOffset(32)]
        public global::ComputeSharp.Float4 colorTo;

        /// <summary>
        /// The local <c>scale</c> field of type <see cref="float"/>.
        /// </summary>
        [FieldOffset(48)]
        public float scale;

        /// <summary>
        /// The local <c>power</c> field of type <see cref="float"/>.
        /// </summary>
        [FieldOffset(52)]
        public float power;

        /// <summary>
        /// The local <c>seed</c> field of type <see cref="int"/>.
        /// </summary>
        [FieldOffset(56)]
        public int seed;
    }

    /// <summary>
    /// A generated, re-writable D2D1 pixel shader descriptor.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 12)]
    [GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0")]
    [d::DebuggerNonUserCode]
    [keg::ExcludeFromCodeCoverage]
    internal struct CellNoiseParams 
    {
        /// <summary>
        /// The local <c>seed</c> field of type <see cref="uint"/>.
        /// </summary>
        [FieldOffset(0)]
        public uint seed;

        /// <summary>
        /// The local <c>cellSize</c> field of type <see cref="float"/>.
        /// </summary>
        [FieldOffset(4)]
        public float cellSize;

        /// <summary>
        /// The local <c>cellSizeR</c> field of type <see cref="float"/>.
        /// </summary>
        [FieldOffset(8)]
        public float cellSizeR;
    }

    /// <summary>
    /// A generated, re-writable D2D1 pixel shader descriptor.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 56)]
    [GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0")]
    [d::DebuggerNonUserCode]
    [keg::ExcludeFromCodeCoverage]
    internal struct TurbulenceParams 
    {
        /// <summary>
        /// The local <c>center</c> field of type <see cref="global::ComputeSharp.Float2"/>.
        /// </summary>
        [FieldOffset(0)]
        public global::ComputeSharp.Float2 center;

        /// <summary>
        /// The local <c>scaleR</c> field of type <see cref="float"/>.
        /// </summary>
        [FieldOffset(8)]
        public float scaleR;

        /// <summary>
        /// The local <c>theta</c> field of type <see cref="float"/>.
        /// </summary>
        [FieldOffset(12)]
        public float theta;

        /// <summary>
        /// The local <c>detail</c> field of type <see cref="float"/>.
        /// </summary>
        [FieldOffset(16)]
        public float detail;

        /// <summary>
        /// The local <c>turbulence</c> field of type <see cref="float"/>.
        /// </summary>
        [FieldOffset(20)]
        public float turbulence;

        /// <summary>
        /// The local <c>refractionScale</c> field of type <see cref="float"/>.
        /// </summary>
        [FieldOffset(24)]
        public float refractionScale;

        /// <summary>
        /// The local <c>seed</c> field of type <see cref="int"/>.
        /// </summary>
        [FieldOffset(28)]
        public int seed;

        [FieldOffset(32)]
        public global::ComputeSharp.Float2 RotateTx0;
        [FieldOffset(48)]
        public global::ComputeSharp.Float2 RotateTx1;
    }

    /// <summary>
    /// A generated, re-writable D2D1 pixel shader descriptor.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 12)]
    [GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0")]
    [d::DebuggerNonUserCode]
    [keg::ExcludeFromCodeCoverage]
    internal struct FragmentParams 
    {
        /// <summary>
        /// The local <c>fragments</c> field of type <see cref="uint"/>.
        /// </summary>
        [FieldOffset(0)]
        public uint fragments;

        /// <summary>
        /// The local <c>distance</c> field of type <see cref="float"/>.
        /// </summary>
        [FieldOffset(4)]
        public float distance;

        /// <summary>
        /// The local <c>theta</c> field of type <see cref="float"/>.
        /// </summary>
        [FieldOffset(8)]
        public float theta;
    }

    /// <summary>
    /// A generated, re-writable D2D1 pixel shader descriptor.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 20)]
    [GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0")]
    [d::DebuggerNonUserCode]
    [keg::ExcludeFromCodeCoverage]
    internal struct RadialPowerParams 
    {
        /// <summary>
        /// The local <c>instanceSeed</c> field of type <see cref="uint"/>.
        /// </summary>
        [FieldOffset(0)]
        public uint instanceSeed;

        /// <summary>
        /// The local <c>pow</c> field of type <see cref="float"/>.
        /// </summary>
        [FieldOffset(4)]
        public float pow;

        /// <summary>
        /// The local <c>invPow</c> field of type <see cref="float"/>.
        /// </summary>
        [FieldOffset(8)]
        public float invPow;

        /// <summary>
        /// The local <c>minRadiusPow</c> field of type <see cref="float"/>.
        /// </summary>
        [FieldOffset(12)]
        public float minRadiusPow;

        /// <summary>
        /// The local <c>maxRadiusPow</c> field of type <see cref="float"/>.
        /// </summary>
        [FieldOffset(16)]
        public float maxRadiusPow;
    }

    /// <summary>
    /// A generated, re-writable D2D1 pixel shader descriptor.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 64)]
    [GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0")]
    [d::DebuggerNonUserCode]
    [keg::ExcludeFromCodeCoverage]
    internal struct CmykInkParams 
    {
        /// <summary>
        /// The local <c>paperColor</c> field of type <see cref="global::ComputeSharp.Float3"/>.
        /// </summary>
        [FieldOffset(0)]
        public global::ComputeSharp.Float3 paperColor;

        /// <summary>
        /// The local <c>cyanInk</c> field of type <see cref="global::ComputeSharp.Float3"/>.
        /// </summary>
        [FieldOffset(16)]
        public global::ComputeSharp.Float3 cyanInk;

        /// <summary>
        /// The local <c>magentaInk</c> field of type <see cref="global::ComputeSharp.Float3"/>.
        /// </summary>
        [FieldOffset(32)]
        public global::ComputeSharp.Float3 magentaInk;

        /// <summary>
        /// The local <c>yellowInk</c> field of type <see cref="global::ComputeSharp.Float3"/>.
        /// </summary>
        [FieldOffset(48)]
        public global::ComputeSharp.Float3 yellowInk;

        /// <summary>
        /// The local <c>monochrome</c> field of type <see cref="global::ComputeSharp.Bool"/>.
        /// </summary>
        [FieldOffset(60)]
        public global::ComputeSharp.Bool monochrome;
    }

    /// <summary>
    /// A generated, re-writable D2D1 pixel shader descriptor.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 68)]
    [GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0")]
    [d::DebuggerNonUserCode]
    [keg::ExcludeFromCodeCoverage]
    internal struct HalftoneGridParams 
    {
        /// <summary>
        /// The local <c>gridOrigin</c> field of type <see cref="global::ComputeSharp.Float2"/>.
        /// </summary>
        [FieldOffset(0)]
        public global::ComputeSharp.Float2 gridOrigin;

        /// <summary>
        /// The local <c>subPixelOffset</c> field of type <see cref="global::ComputeSharp.Float2"/>.
        /// </summary>
        [FieldOffset(8)]
        public global::ComputeSharp.Float2 subPixelOffset;

        /// <summary>
        /// The local <c>sourceMin</c> field of type <see cref="global::ComputeSharp.Float2"/>.
        /// </summary>
        [FieldOffset(16)]
        public global::ComputeSharp.Float2 sourceMin;

        /// <summary>
        /// The local <c>sourceMax</c> field of type <see cref="global::ComputeSharp.Float2"/>.
        /// </summary>
        [FieldOffset(24)]
        public global::ComputeSharp.Float2 sourceMax;

        /// <summary>
        /// The local <c>cellSize</c> field of type <see cref="float"/>.
        /// </summary>
        [FieldOffset(32)]
        public float cellSize;

        /// <summary>
        /// The local <c>invCellSize</c> field of type <see cref="float"/>.
        /// </summary>
        [FieldOffset(36)]
        public float invCellSize;

        /// <summary>
        /// The local <c>sinAngle</c> field of type <see cref="float"/>.
        /// </summary>
        [FieldOffset(40)]
        public float sinAngle;

        /// <summary>
        /// The local <c>cosAngle</c> field of type <see cref="float"/>.
        /// </summary>
        [FieldOffset(44)]
        public float cosAngle;

        /// <summary>
        /// The local <c>inkMask</c> field of type <see cref="global::ComputeSharp.Float4"/>.
        /// </summary>
        [FieldOffset(48)]
        public global::ComputeSharp.Float4 inkMask;

        /// <summary>
        /// The local <c>pattern</c> field of type <see cref="int"/>.
        /// </summary>
        [FieldOffset(64)]
        public int pattern;
    }

    /// <summary>
    /// A generated, re-writable D2D1 pixel shader descriptor.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 52)]
    [GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0")]
    [d::DebuggerNonUserCode]
    [keg::ExcludeFromCodeCoverage]
    internal struct InkConversionParams 
    {
        /// <summary>
        /// The local <c>toInkRed</c> field of type <see cref="global::ComputeSharp.Float3"/>.
        /// </summary>
        [FieldOffset(0)]
        public global::ComputeSharp.Float3 toInkRed;

        /// <summary>
        /// The local <c>toInkGreen</c> field of type <see cref="global::ComputeSharp.Float3"/>.
        /// </summary>
        [FieldOffset(16)]
        public global::ComputeSharp.Float3 toInkGreen;

        /// <summary>
        /// The local <c>toInkBlue</c> field of type <see cref="global::ComputeSharp.Float3"/>.
        /// </summary>
        [FieldOffset(32)]
        public global::ComputeSharp.Float3 toInkBlue;

        /// <summary>
        /// The local <c>blackGeneration</c> field of type <see cref="float"/>.
        /// </summary>
        [FieldOffset(44)]
        public float blackGeneration;

        /// <summary>
        /// The local <c>monochrome</c> field of type <see cref="global::ComputeSharp.Bool"/>.
        /// </summary>
        [FieldOffset(48)]
        public global::ComputeSharp.Bool monochrome;
    }

    /// <summary>
    /// A generated, re-writable D2D1 pixel shader descriptor.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 8)]
    [GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0")]
    [d::DebuggerNonUserCode]
    [keg::ExcludeFromCodeCoverage]
    internal struct HueSaturationParams 
    {
        /// <summary>
        /// The local <c>hueDelta</c> field of type <see cref="float"/>.
        /// </summary>
        [FieldOffset(0)]
        public float hueDelta;

        /// <summary>
        /// The local <c>saturationFactor</c> field of type <see cref="float"/>.
        /// </summary>
        [FieldOffset(4)]
        public float saturationFactor;
    }

    /// <summary>
    /// A generated, re-writable D2D1 pixel shader descriptor.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 8)]
    [GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0")]
    [d::DebuggerNonUserCode]
    [keg::ExcludeFromCodeCoverage]
    internal struct LerpTargetParams 
    {
        /// <summary>
        /// The local <c>target</c> field of type <see cref="float"/>.
        /// </summary>
        [FieldOffset(0)]
        public float target;

        /// <summary>
        /// The local <c>lerp</c> field of type <see cref="float"/>.
        /// </summary>
        [FieldOffset(4)]
        public float lerp;
    }

    /// <summary>
    /// A generated, re-writable D2D1 pixel shader descriptor.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 4)]
    [GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0")]
    [d::DebuggerNonUserCode]
    [keg::ExcludeFromCodeCoverage]
    internal struct ThresholdParams 
    {
        /// <summary>
        /// The local <c>threshold</c> field of type <see cref="float"/>.
        /// </summary>
        [FieldOffset(0)]
        public float threshold;
    }

    /// <summary>
    /// A generated, re-writable D2D1 pixel shader descriptor.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 44)]
    [GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0")]
    [d::DebuggerNonUserCode]
    [keg::ExcludeFromCodeCoverage]
    internal struct RotateZoomParams 
    {
        /// <summary>
        /// The local <c>size</c> field of type <see cref="global::ComputeSharp.Float2"/>.
        /// </summary>
        [FieldOffset(0)]
        public global::ComputeSharp.Float2 size;

        /// <summary>
        /// The local <c>scenePosOffset</c> field of type <see cref="global::ComputeSharp.Float2"/>.
        /// </summary>
        [FieldOffset(8)]
        public global::ComputeSharp.Float2 scenePosOffset;

        /// <summary>
        /// The local <c>aspect</c> field of type <see cref="float"/>.
        /// </summary>
        [FieldOffset(16)]
        public float aspect;

        /// <summary>
        /// The local <c>invH</c> field of type <see cref="float"/>.
        /// </summary>
        [FieldOffset(20)]
        public float invH;

        /// <summary>
        /// The local <c>factor</c> field of type <see cref="float"/>.
        /// </summary>
        [FieldOffset(24)]
        public float factor;

        /// <summary>
        /// The local <c>zoom</c> field of type <see cref="float"/>.
        /// </summary>
        [FieldOffset(28)]
        public float zoom;

        /// <summary>
        /// The local <c>invZoom</c> field of type <see cref="float"/>.
        /// </summary>
        [FieldOffset(32)]
        public float invZoom;

        /// <summary>
        /// The local <c>angle</c> field of type <see cref="float"/>.
        /// </summary>
        [FieldOffset(36)]
        public float angle;

        /// <summary>
        /// The local <c>angleTheta</c> field of type <see cref="float"/>.
        /// </summary>
        [FieldOffset(40)]
        public float angleTheta;
    }

    /// <summary>
    /// A generated, re-writable D2D1 pixel shader descriptor.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 84)]
    [GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0")]
    [d::DebuggerNonUserCode]
    [keg::ExcludeFromCodeCoverage]
    internal struct LinocutParams 
    {
        /// <summary>
        /// The local <c>lineNormal</c> field of type <see cref="global::ComputeSharp.Float2"/>.
        /// </summary>
        [FieldOffset(0)]
        public global::ComputeSharp.Float2 lineNormal;

        /// <summary>
        /// The local <c>invLineSpacing</c> field of type <see cref="float"/>.
        /// </summary>
        [FieldOffset(8)]
        public float invLineSpacing;

        /// <summary>
        /// The local <c>antialiasHalfWidth</c> field of type <see cref="float"/>.
        /// </summary>
        [FieldOffset(12)]
        public float antialiasHalfWidth;

        /// <summary>
        /// The local <c>contrast</c> field of type <see cref="float"/>.
        /// </summary>
        [FieldOffset(16)]
        public float contrast;

        /// <summary>
        /// The local <c>gamma</c> field of type <see cref="float"/>.
        /// </summary>
        [FieldOffset(20)]
        public float gamma;

        /// <summary>
        /// The local <c>jitterPixels</c> field of type <see cref="float"/>.
        /// </summary>
        [FieldOffset(24)]
        public float jitterPixels;

        /// <summary>
        /// The local <c>invNoiseCellSize</c> field of type <see cref="float"/>.
        /// </summary>
        [FieldOffset(28)]
        public float invNoiseCellSize;

        /// <summary>
        /// The local <c>luminanceWeights</c> field of type <see cref="global::ComputeSharp.Float3"/>.
        /// </summary>
        [FieldOffset(32)]
        public global::ComputeSharp.Float3 luminanceWeights;

        /// <summary>
        /// The local <c>inkColor</c> field of type <see cref="global::ComputeSharp.Float3"/>.
        /// </summary>
        [FieldOffset(48)]
        public global::ComputeSharp.Float3 inkColor;

        /// <summary>
        /// The local <c>paperColor</c> field of type <see cref="global::ComputeSharp.Float3"/>.
        /// </summary>
        [FieldOffset(64)]
        public global::ComputeSharp.Float3 paperColor;

        /// <summary>
        /// The local <c>seed</c> field of type <see cref="uint"/>.
        /// </summary>
        [FieldOffset(76)]
        public uint seed;

        /// <summary>
        /// The local <c>lineMode</c> field of type <see cref="int"/>.
        /// </summary>
        [FieldOffset(80)]
        public int lineMode;
    }

    /// <summary>
    /// A generated, re-writable D2D1 pixel shader descriptor.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 40)]
    [GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0")]
    [d::DebuggerNonUserCode]
    [keg::ExcludeFromCodeCoverage]
    internal struct SceneZoomParams 
    {
        /// <summary>
        /// The local <c>size</c> field of type <see cref="global::ComputeSharp.Float2"/>.
        /// </summary>
        [FieldOffset(0)]
        public global::ComputeSharp.Float2 size;

        /// <summary>
        /// The local <c>scenePosOffset</c> field of type <see cref="global::ComputeSharp.Float2"/>.
        /// </summary>
        [FieldOffset(8)]
        public global::ComputeSharp.Float2 scenePosOffset;

        /// <summary>
        /// The local <c>invH</c> field of type <see cref="float"/>.
        /// </summary>
        [FieldOffset(16)]
        public float invH;

        /// <summary>
        /// The local <c>zoom</c> field of type <see cref="float"/>.
        /// </summary>
        [FieldOffset(20)]
        public float zoom;

        /// <summary>
        /// The local <c>invZoom</c> field of type <see cref="float"/>.
        /// </summary>
        [FieldOffset(24)]
        public float invZoom;

        /// <summary>
        /// The local <c>factor</c> field of type <see cref="float"/>.
        /// </summary>
        [FieldOffset(28)]
        public float factor;

        /// <summary>
        /// The local <c>angle</c> field of type <see cref="float"/>.
        /// </summary>
        [FieldOffset(32)]
        public float angle;

        /// <summary>
        /// The local <c>angleTheta</c> field of type <see cref="float"/>.
        /// </summary>
        [FieldOffset(36)]
        public float angleTheta;
    }
}
