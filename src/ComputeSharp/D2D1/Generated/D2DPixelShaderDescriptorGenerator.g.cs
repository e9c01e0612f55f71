#pragma warning disable

namespace ComputeSharp.D2D1.Generated
{
    /// <summary>
    /// A constant buffer used in pixel shaders.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    [global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Explicit, Size = 16)]
    internal struct Float4Constant
    {
        /// <summary>
        /// The first value in the constant buffer.
        /// </summary>
        [global::System.Runtime.InteropServices.FieldOffset(0)]
        public global::ComputeSharp.Float4 value2;
    }

    /// <summary>
    /// A constant buffer used in pixel shaders.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    [global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Explicit, Size = 16)]
    internal struct SingleFloat4Constant
    {
        /// <summary>
        /// The first value in the constant buffer.
        /// </summary>
        [global::System.Runtime.InteropServices.FieldOffset(0)]
        public global::ComputeSharp.Float4 value1;
    }

    /// <summary>
    /// A constant buffer used in pixel shaders.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    [global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Explicit, Size = 32)]
    internal struct TwoFloat4Constants
    {
        /// <summary>
        /// The first value in the constant buffer.
        /// </summary>
        [global::System.Runtime.InteropServices.FieldOffset(0)]
        public global::ComputeSharp.Float4 value2;

        /// <summary>
        /// The second value in the constant buffer.
        /// </summary>
        [global::System.Runtime.InteropServices.FieldOffset(16)]
        public global::ComputeSharp.Float4 value3;
    }

    /// <summary>
    /// A constant buffer used in pixel shaders.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    [global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Explicit, Size = 32)]
    internal struct Float4ConstantGapPair
    {
        /// <summary>
        /// The first value in the constant buffer.
        /// </summary>
        [global::System.Runtime.InteropServices.FieldOffset(0)]
        public global::ComputeSharp.Float4 value1;

        /// <summary>
        /// The second value in the constant buffer.
        /// </summary>
        [global::System.Runtime.InteropServices.FieldOffset(16)]
        public global::ComputeSharp.Float4 value3;
    }

    /// <summary>
    /// A constant buffer used in pixel shaders.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    [global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Explicit, Size = 32)]
    internal struct Float4ConstantPair
    {
        /// <summary>
        /// The first value in the constant buffer.
        /// </summary>
        [global::System.Runtime.InteropServices.FieldOffset(0)]
        public global::ComputeSharp.Float4 value1;

        /// <summary>
        /// The second value in the constant buffer.
        /// </summary>
        [global::System.Runtime.InteropServices.FieldOffset(16)]
        public global::ComputeSharp.Float4 value2;
    }

    /// <summary>
    /// A constant buffer used in pixel shaders.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    [global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Explicit, Size = 48)]
    internal struct ThreeFloat4Constants
    {
        /// <summary>
        /// The first value in the constant buffer.
        /// </summary>
        [global::System.Runtime.InteropServices.FieldOffset(0)]
        public global::ComputeSharp.Float4 value1;

        /// <summary>
        /// The second value in the constant buffer.
        /// </summary>
        [global::System.Runtime.InteropServices.FieldOffset(16)]
        public global::ComputeSharp.Float4 value2;

        /// <summary>
        /// The third value in the constant buffer.
        /// </summary>
        [global::System.Runtime.InteropServices.FieldOffset(32)]
        public global::ComputeSharp.Float4 value3;
    }

    /// <summary>
    /// A constant buffer used in pixel shaders.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    [global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Explicit, Size = 4)]
    internal struct TableLengthParameter
    {
        /// <summary>
        /// The first value in the constant buffer.
        /// </summary>
        [global::System.Runtime.InteropServices.FieldOffset(0)]
        public int tableLength;
    }

    /// <summary>
    /// A constant buffer used in pixel shaders.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    [global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Explicit, Size = 16)]
    internal struct ChannelSwizzleParameters
    {
        /// <summary>
        /// The first value in the constant buffer.
        /// </summary>
        [global::System.Runtime.InteropServices.FieldOffset(0)]
        public int redInputChannel;

        /// <summary>
        /// The second value in the constant buffer.
        /// </summary>
        [global::System.Runtime.InteropServices.FieldOffset(4)]
        public int greenInputChannel;

        /// <summary>
        /// The third value in the constant buffer.
        /// </summary>
        [global::System.Runtime.InteropServices.FieldOffset(8)]
        public int blueInputChannel;

        /// <summary>
        /// The fourth value in the constant buffer.
        /// </summary>
        [global::System.Runtime.InteropServices.FieldOffset(12)]
        public int alphaInputChannel;
    }

    /// <summary>
    /// A constant buffer used in pixel shaders.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    [global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Explicit, Size = 32)]
    internal struct SelectMinOrMaxSampling
    {
        /// <summary>
        /// The first value in the constant buffer.
        /// </summary>
        [global::System.Runtime.InteropServices.FieldOffset(0)]
        public global::ComputeSharp.Bool selectMinOrMax;

        /// <summary>
        /// The second value in the constant buffer.
        /// </summary>
        [global::System.Runtime.InteropServices.FieldOffset(16)]
        public global::ComputeSharp.Int4 samplingRectXYWH;
    }

    /// <summary>
    /// A constant buffer used in pixel shaders.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    [global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Explicit, Size = 4)]
    internal struct MaxParameter
    {
        /// <summary>
        /// The first value in the constant buffer.
        /// </summary>
        [global::System.Runtime.InteropServices.FieldOffset(0)]
        public float max;
    }

    /// <summary>
    /// A constant buffer used in pixel shaders.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    [global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Explicit, Size = 12)]
    internal struct RangeParameters
    {
        /// <summary>
        /// The first value in the constant buffer.
        /// </summary>
        [global::System.Runtime.InteropServices.FieldOffset(0)]
        public float min;

        /// <summary>
        /// The second value in the constant buffer.
        /// </summary>
        [global::System.Runtime.InteropServices.FieldOffset(4)]
        public float max;

        /// <summary>
        /// The third value in the constant buffer.
        /// </summary>
        [global::System.Runtime.InteropServices.FieldOffset(8)]
        public float invDelta;
    }

    /// <summary>
    /// A constant buffer used in pixel shaders.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    [global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Explicit, Size = 48)]
    internal struct SeededNoiseParameters
    {
        /// <summary>
        /// The first value in the constant buffer.
        /// </summary>
        [global::System.Runtime.InteropServices.FieldOffset(0)]
        public uint seed;

        /// <summary>
        /// The second value in the constant buffer.
        /// </summary>
        [global::System.Runtime.InteropServices.FieldOffset(16)]
        public global::ComputeSharp.Float4 min;

        /// <summary>
        /// The third value in the constant buffer.
        /// </summary>
        [global::System.Runtime.InteropServices.FieldOffset(32)]
        public global::ComputeSharp.Float4 delta;
    }

    /// <summary>
    /// A constant buffer used in pixel shaders.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    [global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Explicit, Size = 16)]
    internal struct Float4Parameter
    {
        /// <summary>
        /// The first value in the constant buffer.
        /// </summary>
        [global::System.Runtime.InteropServices.FieldOffset(0)]
        public global::ComputeSharp.Float4 value;
    }

    /// <summary>
    /// A constant buffer used in pixel shaders.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    [global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Explicit, Size = 32)]
    internal struct TableLengthsAndMask
    {
        /// <summary>
        /// The first value in the constant buffer.
        /// </summary>
        [global::System.Runtime.InteropServices.FieldOffset(0)]
        public global::ComputeSharp.UInt4 tableLengths;

        /// <summary>
        /// The second value in the constant buffer.
        /// </summary>
        [global::System.Runtime.InteropServices.FieldOffset(16)]
        public global::ComputeSharp.Bool4 outputMask;
    }

    /// <summary>
    /// A constant buffer used in pixel shaders.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    [global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Explicit, Size = 32)]
    internal struct GaussianSamplingParameters
    {
        /// <summary>
        /// The first value in the constant buffer.
        /// </summary>
        [global::System.Runtime.InteropServices.FieldOffset(0)]
        public int samplesCount;

        /// <summary>
        /// The second value in the constant buffer.
        /// </summary>
        [global::System.Runtime.InteropServices.FieldOffset(4)]
        public float weightsSum;

        /// <summary>
        /// The third value in the constant buffer.
        /// </summary>
        [global::System.Runtime.InteropServices.FieldOffset(16)]
        public int samplingRectXYWH_x;

        /// <summary>
        /// The third value in the constant buffer.
        /// </summary>
        [global::System.Runtime.InteropServices.FieldOffset(20)]
        public int samplingRectXYWH_y;

        /// <summary>
        /// The third value in the constant buffer.
        /// </summary>
        [global::System.Runtime.InteropServices.FieldOffset(24)]
        public int samplingRectXYWH_width;

        /// <summary>
        /// The third value in the constant buffer.
        /// </summary>
        [global::System.Runtime.InteropServices.FieldOffset(28)]
        public int samplingRectXYWH_height;
    }

    /// <summary>
    /// A constant buffer used in pixel shaders.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    [global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Explicit, Size = 16)]
    internal struct KernelRadiusParameters
    {
        /// <summary>
        /// The first value in the constant buffer.
        /// </summary>
        [global::System.Runtime.InteropServices.FieldOffset(0)]
        public int radiusCeil;

        /// <summary>
        /// The second value in the constant buffer.
        /// </summary>
        [global::System.Runtime.InteropServices.FieldOffset(4)]
        public int radiusFloor;

        /// <summary>
        /// The third value in the constant buffer.
        /// </summary>
        [global::System.Runtime.InteropServices.FieldOffset(8)]
        public float radius;

        /// <summary>
        /// The fourth value in the constant buffer.
        /// </summary>
        [global::System.Runtime.InteropServices.FieldOffset(12)]
        public float invTotalWeight;
    }

    /// <summary>
    /// A constant buffer used in pixel shaders.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    [global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Explicit, Size = 16)]
    internal struct BoxKernelRadiusParameters
    {
        /// <summary>
        /// The first value in the constant buffer.
        /// </summary>
        [global::System.Runtime.InteropServices.FieldOffset(0)]
        public int radiusCeil;

        /// <summary>
        /// The second value in the constant buffer.
        /// </summary>
        [global::System.Runtime.InteropServices.FieldOffset(4)]
        public int radiusFloor;

        /// <summary>
        /// The third value in the constant buffer.
        /// </summary>
        [global::System.Runtime.InteropServices.FieldOffset(8)]
        public float radius;

        /// <summary>
        /// The fourth value in the constant buffer.
        /// </summary>
        [global::System.Runtime.InteropServices.FieldOffset(12)]
        public float invTotalWeight;
    }

    /// <summary>
    /// A constant buffer used in pixel shaders.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    [global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Explicit, Size = 16)]
    internal struct InputRectParameter
    {
        /// <summary>
        /// The first value in the constant buffer.
        /// </summary>
        [global::System.Runtime.InteropServices.FieldOffset(0)]
        public global::ComputeSharp.Int4 inputRectLTRB;
    }
}
