#pragma warning disable
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
#nullable enable

namespace ComputeSharp.D2D1.Generated
{
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    [System.Diagnostics.DebuggerNonUserCode]
    [StructLayout(LayoutKind.Explicit, Size = 176)]
    [GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0")]
    internal struct InputRectAffineMultisample16xConstants
    {
        /// <summary>The <see cref="global::ComputeSharp.Int4"/> field for <c>borderConstants_baseConstants_inputRectLTRB</c>.</summary>
        [FieldOffset(0)]
        public global::ComputeSharp.Int4 borderConstants_baseConstants_inputRectLTRB;

        /// <summary>The <see cref="global::ComputeSharp.Float2"/> field for <c>transformConstants_matrixRow1</c>.</summary>
        [FieldOffset(16)]
        public global::ComputeSharp.Float2 transformConstants_matrixRow1;

        /// <summary>The <see cref="global::ComputeSharp.Float2"/> field for <c>transformConstants_matrixRow2</c>.</summary>
        [FieldOffset(24)]
        public global::ComputeSharp.Float2 transformConstants_matrixRow2;

        /// <summary>The <see cref="global::ComputeSharp.Float2"/> field for <c>transformConstants_matrixRow3</c>.</summary>
        [FieldOffset(32)]
        public global::ComputeSharp.Float2 transformConstants_matrixRow3;

        /// <summary>The <see cref="global::ComputeSharp.Float2"/> field for <c>multisample16xConstants_offset0</c>.</summary>
        [FieldOffset(48)]
        public global::ComputeSharp.Float2 multisample16xConstants_offset0;

        /// <summary>The <see cref="global::ComputeSharp.Float2"/> field for <c>multisample16xConstants_offset1</c>.</summary>
        [FieldOffset(56)]
        public global::ComputeSharp.Float2 multisample16xConstants_offset1;

        /// <summary>The <see cref="global::ComputeSharp.Float2"/> field for <c>multisample16xConstants_offset2</c>.</summary>
        [FieldOffset(64)]
        public global::ComputeSharp.Float2 multisample16xConstants_offset2;

        /// <summary>The <see cref="global::ComputeSharp.Float2"/> field for <c>multisample16xConstants_offset3</c>.</summary>
        [FieldOffset(72)]
        public global::ComputeSharp.Float2 multisample16xConstants_offset3;

        /// <summary>The <see cref="global::ComputeSharp.Float2"/> field for <c>multisample16xConstants_offset4</c>.</summary>
        [FieldOffset(80)]
        public global::ComputeSharp.Float2 multisample16xConstants_offset4;

        /// <summary>The <see cref="global::ComputeSharp.Float2"/> field for <c>multisample16xConstants_offset5</c>.</summary>
        [FieldOffset(88)]
        public global::ComputeSharp.Float2 multisample16xConstants_offset5;

        /// <summary>The <see cref="global::ComputeSharp.Float2"/> field for <c>multisample16xConstants_offset6</c>.</summary>
        [FieldOffset(96)]
        public global::ComputeSharp.Float2 multisample16xConstants_offset6;

        /// <summary>The <see cref="global::ComputeSharp.Float2"/> field for <c>multisample16xConstants_offset7</c>.</summary>
        [FieldOffset(104)]
        public global::ComputeSharp.Float2 multisample16xConstants_offset7;

        /// <summary>The <see cref="global::ComputeSharp.Float2"/> field for <c>multisample16xConstants_offset8</c>.</summary>
        [FieldOffset(112)]
        public global::ComputeSharp.Float2 multisample16xConstants_offset8;

        /// <summary>The <see cref="global::ComputeSharp.Float2"/> field for <c>multisample16xConstants_offset9</c>.</summary>
        [FieldOffset(120)]
        public global::ComputeSharp.Float2 multisample16xConstants_offset9;

        /// <summary>The <see cref="global::ComputeSharp.Float2"/> field for <c>multisample16xConstants_offset10</c>.</summary>
        [FieldOffset(128)]
        public global::ComputeSharp.Float2 multisample16xConstants_offset10;

        /// <summary>The <see cref="global::ComputeSharp.Float2"/> field for <c>multisample16xConstants_offset11</c>.</summary>
        [FieldOffset(136)]
        public global::ComputeSharp.Float2 multisample16xConstants_offset11;

        /// <summary>The <see cref="global::ComputeSharp.Float2"/> field for <c>multisample16xConstants_offset12</c>.</summary>
        [FieldOffset(144)]
        public global::ComputeSharp.Float2 multisample16xConstants_offset12;

        /// <summary>The <see cref="global::ComputeSharp.Float2"/> field for <c>multisample16xConstants_offset13</c>.</summary>
        [FieldOffset(152)]
        public global::ComputeSharp.Float2 multisample16xConstants_offset13;

        /// <summary>The <see cref="global::ComputeSharp.Float2"/> field for <c>multisample16xConstants_offset14</c>.</summary>
        [FieldOffset(160)]
        public global::ComputeSharp.Float2 multisample16xConstants_offset14;

        /// <summary>The <see cref="global::ComputeSharp.Float2"/> field for <c>multisample16xConstants_offset15</c>.</summary>
        [FieldOffset(168)]
        public global::ComputeSharp.Float2 multisample16xConstants_offset15;
    }

    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    [System.Diagnostics.DebuggerNonUserCode]
    [StructLayout(LayoutKind.Explicit, Size = 24)]
    [GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0")]
    internal struct InputRectOffsetConstants
    {
        /// <summary>The <see cref="global::ComputeSharp.Int4"/> field for <c>borderConstants_baseConstants_inputRectLTRB</c>.</summary>
        [FieldOffset(0)]
        public global::ComputeSharp.Int4 borderConstants_baseConstants_inputRectLTRB;

        /// <summary>The <see cref="global::ComputeSharp.Float2"/> field for <c>transformConstants_offset</c>.</summary>
        [FieldOffset(16)]
        public global::ComputeSharp.Float2 transformConstants_offset;
    }

    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    [System.Diagnostics.DebuggerNonUserCode]
    [StructLayout(LayoutKind.Explicit, Size = 40)]
    [GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0")]
    internal struct BorderOffsetConstants
    {
        /// <summary>The <see cref="global::ComputeSharp.Int4"/> field for <c>borderConstants_baseConstants_baseConstants_inputRectLTRB</c>.</summary>
        [FieldOffset(0)]
        public global::ComputeSharp.Int4 borderConstants_baseConstants_baseConstants_inputRectLTRB;

        /// <summary>The <see cref="global::ComputeSharp.Float4"/> field for <c>borderConstants_baseConstants_inputRectHardClampLTRB</c>.</summary>
        [FieldOffset(16)]
        public global::ComputeSharp.Float4 borderConstants_baseConstants_inputRectHardClampLTRB;

        /// <summary>The <see cref="global::ComputeSharp.Float2"/> field for <c>transformConstants_offset</c>.</summary>
        [FieldOffset(32)]
        public global::ComputeSharp.Float2 transformConstants_offset;
    }

    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    [System.Diagnostics.DebuggerNonUserCode]
    [StructLayout(LayoutKind.Explicit, Size = 48)]
    [GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0")]
    internal struct BorderScaleOffsetConstants
    {
        /// <summary>The <see cref="global::ComputeSharp.Int4"/> field for <c>borderConstants_baseConstants_baseConstants_inputRectLTRB</c>.</summary>
        [FieldOffset(0)]
        public global::ComputeSharp.Int4 borderConstants_baseConstants_baseConstants_inputRectLTRB;

        /// <summary>The <see cref="global::ComputeSharp.Float4"/> field for <c>borderConstants_baseConstants_inputRectHardClampLTRB</c>.</summary>
        [FieldOffset(16)]
        public global::ComputeSharp.Float4 borderConstants_baseConstants_inputRectHardClampLTRB;

        /// <summary>The <see cref="global::ComputeSharp.Float2"/> field for <c>transformConstants_scale</c>.</summary>
        [FieldOffset(32)]
        public global::ComputeSharp.Float2 transformConstants_scale;

        /// <summary>The <see cref="global::ComputeSharp.Float2"/> field for <c>transformConstants_offset</c>.</summary>
        [FieldOffset(40)]
        public global::ComputeSharp.Float2 transformConstants_offset;
    }

    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    [System.Diagnostics.DebuggerNonUserCode]
    [StructLayout(LayoutKind.Explicit, Size = 40)]
    [GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0")]
    internal struct BorderScaleConstants
    {
        /// <summary>The <see cref="global::ComputeSharp.Int4"/> field for <c>borderConstants_baseConstants_baseConstants_inputRectLTRB</c>.</summary>
        [FieldOffset(0)]
        public global::ComputeSharp.Int4 borderConstants_baseConstants_baseConstants_inputRectLTRB;

        /// <summary>The <see cref="global::ComputeSharp.Float4"/> field for <c>borderConstants_baseConstants_inputRectHardClampLTRB</c>.</summary>
        [FieldOffset(16)]
        public global::ComputeSharp.Float4 borderConstants_baseConstants_inputRectHardClampLTRB;

        /// <summary>The <see cref="global::ComputeSharp.Float2"/> field for <c>transformConstants_scale</c>.</summary>
        [FieldOffset(32)]
        public global::ComputeSharp.Float2 transformConstants_scale;
    }

    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    [System.Diagnostics.DebuggerNonUserCode]
    [StructLayout(LayoutKind.Explicit, Size = 192)]
    [GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0")]
    internal struct BorderAffineMultisample16xConstants
    {
        /// <summary>The <see cref="global::ComputeSharp.Int4"/> field for <c>borderConstants_baseConstants_baseConstants_inputRectLTRB</c>.</summary>
        [FieldOffset(0)]
        public global::ComputeSharp.Int4 borderConstants_baseConstants_baseConstants_inputRectLTRB;

        /// <summary>The <see cref="global::ComputeSharp.Float4"/> field for <c>borderConstants_baseConstants_inputRectHardClampLTRB</c>.</summary>
        [FieldOffset(16)]
        public global::ComputeSharp.Float4 borderConstants_baseConstants_inputRectHardClampLTRB;

        /// <summary>The <see cref="global::ComputeSharp.Float2"/> field for <c>transformConstants_matrixRow1</c>.</summary>
        [FieldOffset(32)]
        public global::ComputeSharp.Float2 transformConstants_matrixRow1;

        /// <summary>The <see cref="global::ComputeSharp.Float2"/> field for <c>transformConstants_matrixRow2</c>.</summary>
        [FieldOffset(40)]
        public global::ComputeSharp.Float2 transformConstants_matrixRow2;

        /// <summary>The <see cref="global::ComputeSharp.Float2"/> field for <c>transformConstants_matrixRow3</c>.</summary>
        [FieldOffset(48)]
        public global::ComputeSharp.Float2 transformConstants_matrixRow3;

        /// <summary>The <see cref="global::ComputeSharp.Float2"/> field for <c>multisample16xConstants_offset0</c>.</summary>
        [FieldOffset(64)]
        public global::ComputeSharp.Float2 multisample16xConstants_offset0;

        /// <summary>The <see cref="global::ComputeSharp.Float2"/> field for <c>multisample16xConstants_offset1</c>.</summary>
        [FieldOffset(72)]
        public global::ComputeSharp.Float2 multisample16xConstants_offset1;

        /// <summary>The <see cref="global::ComputeSharp.Float2"/> field for <c>multisample16xConstants_offset2</c>.</summary>
        [FieldOffset(80)]
        public global::ComputeSharp.Float2 multisample16xConstants_offset2;

        /// <summary>The <see cref="global::ComputeSharp.Float2"/> field for <c>multisample16xConstants_offset3</c>.</summary>
        [FieldOffset(88)]
        public global::ComputeSharp.Float2 multisample16xConstants_offset3;

        /// <summary>The <see cref="global::ComputeSharp.Float2"/> field for <c>multisample16xConstants_offset4</c>.</summary>
        [FieldOffset(96)]
        public global::ComputeSharp.Float2 multisample16xConstants_offset4;

        /// <summary>The <see cref="global::ComputeSharp.Float2"/> field for <c>multisample16xConstants_offset5</c>.</summary>
        [FieldOffset(104)]
        public global::ComputeSharp.Float2 multisample16xConstants_offset5;

        /// <summary>The <see cref="global::ComputeSharp.Float2"/> field for <c>multisample16xConstants_offset6</c>.</summary>
        [FieldOffset(112)]
        public global::ComputeSharp.Float2 multisample16xConstants_offset6;

        /// <summary>The <see cref="global::ComputeSharp.Float2"/> field for <c>multisample16xConstants_offset7</c>.</summary>
        [FieldOffset(120)]
        public global::ComputeSharp.Float2 multisample16xConstants_offset7;

        /// <summary>The <see cref="global::ComputeSharp.Float2"/> field for <c>multisample16xConstants_offset8</c>.</summary>
        [FieldOffset(128)]
        public global::ComputeSharp.Float2 multisample16xConstants_offset8;

        /// <summary>The <see cref="global::ComputeSharp.Float2"/> field for <c>multisample16xConstants_offset9</c>.</summary>
        [FieldOffset(136)]
        public global::ComputeSharp.Float2 multisample16xConstants_offset9;

        /// <summary>The <see cref="global::ComputeSharp.Float2"/> field for <c>multisample16xConstants_offset10</c>.</summary>
        [FieldOffset(144)]
        public global::ComputeSharp.Float2 multisample16xConstants_offset10;

        /// <summary>The <see cref="global::ComputeSharp.Float2"/> field for <c>multisample16xConstants_offset11</c>.</summary>
        [FieldOffset(152)]
        public global::ComputeSharp.Float2 multisample16xConstants_offset11;

        /// <summary>The <see cref="global::ComputeSharp.Float2"/> field for <c>multisample16xConstants_offset12</c>.</summary>
        [FieldOffset(160)]
        public global::ComputeSharp.Float2 multisample16xConstants_offset12;

        /// <summary>The <see cref="global::ComputeSharp.Float2"/> field for <c>multisample16xConstants_offset13</c>.</summary>
        [FieldOffset(168)]
        public global::ComputeSharp.Float2 multisample16xConstants_offset13;

        /// <summary>The <see cref="global::ComputeSharp.Float2"/> field for <c>multisample16xConstants_offset14</c>.</summary>
        [FieldOffset(176)]
        public global::ComputeSharp.Float2 multisample16xConstants_offset14;

        /// <summary>The <see cref="global::ComputeSharp.Float2"/> field for <c>multisample16xConstants_offset15</c>.</summary>
        [FieldOffset(184)]
        public global::ComputeSharp.Float2 multisample16xConstants_offset15;
    }

    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    [System.Diagnostics.DebuggerNonUserCode]
    [StructLayout(LayoutKind.Explicit, Size = 176)]
    [GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0")]
    internal struct BorderScaleMultisample16xConstants
    {
        /// <summary>The <see cref="global::ComputeSharp.Int4"/> field for <c>borderConstants_baseConstants_baseConstants_inputRectLTRB</c>.</summary>
        [FieldOffset(0)]
        public global::ComputeSharp.Int4 borderConstants_baseConstants_baseConstants_inputRectLTRB;

        /// <summary>The <see cref="global::ComputeSharp.Float4"/> field for <c>borderConstants_baseConstants_inputRectHardClampLTRB</c>.</summary>
        [FieldOffset(16)]
        public global::ComputeSharp.Float4 borderConstants_baseConstants_inputRectHardClampLTRB;

        /// <summary>The <see cref="global::ComputeSharp.Float2"/> field for <c>transformConstants_scale</c>.</summary>
        [FieldOffset(32)]
        public global::ComputeSharp.Float2 transformConstants_scale;

        /// <summary>The <see cref="global::ComputeSharp.Float2"/> field for <c>multisample16xConstants_offset0</c>.</summary>
        [FieldOffset(48)]
        public global::ComputeSharp.Float2 multisample16xConstants_offset0;

        /// <summary>The <see cref="global::ComputeSharp.Float2"/> field for <c>multisample16xConstants_offset1</c>.</summary>
        [FieldOffset(56)]
        public global::ComputeSharp.Float2 multisample16xConstants_offset1;

        /// <summary>The <see cref="global::ComputeSharp.Float2"/> field for <c>multisample16xConstants_offset2</c>.</summary>
        [FieldOffset(64)]
        public global::ComputeSharp.Float2 multisample16xConstants_offset2;

        /// <summary>The <see cref="global::ComputeSharp.Float2"/> field for <c>multisample16xConstants_offset3</c>.</summary>
        [FieldOffset(72)]
        public global::ComputeSharp.Float2 multisample16xConstants_offset3;

        /// <summary>The <see cref="global::ComputeSharp.Float2"/> field for <c>multisample16xConstants_offset4</c>.</summary>
        [FieldOffset(80)]
        public global::ComputeSharp.Float2 multisample16xConstants_offset4;

        /// <summary>The <see cref="global::ComputeSharp.Float2"/> field for <c>multisample16xConstants_offset5</c>.</summary>
        [FieldOffset(88)]
        public global::ComputeSharp.Float2 multisample16xConstants_offset5;

        /// <summary>The <see cref="global::ComputeSharp.Float2"/> field for <c>multisample16xConstants_offset6</c>.</summary>
        [FieldOffset(96)]
        public global::ComputeSharp.Float2 multisample16xConstants_offset6;

        /// <summary>The <see cref="global::ComputeSharp.Float2"/> field for <c>multisample16xConstants_offset7</c>.</summary>
        [FieldOffset(104)]
        public global::ComputeSharp.Float2 multisample16xConstants_offset7;

        /// <summary>The <see cref="global::ComputeSharp.Float2"/> field for <c>multisample16xConstants_offset8</c>.</summary>
        [FieldOffset(112)]
        public global::ComputeSharp.Float2 multisample16xConstants_offset8;

        /// <summary>The <see cref="global::ComputeSharp.Float2"/> field for <c>multisample16xConstants_offset9</c>.</summary>
        [FieldOffset(120)]
        public global::ComputeSharp.Float2 multisample16xConstants_offset9;

        /// <summary>The <see cref="global::ComputeSharp.Float2"/> field for <c>multisample16xConstants_offset10</c>.</summary>
        [FieldOffset(128)]
        public global::ComputeSharp.Float2 multisample16xConstants_offset10;

        /// <summary>The <see cref="global::ComputeSharp.Float2"/> field for <c>multisample16xConstants_offset11</c>.</summary>
        [FieldOffset(136)]
        public global::ComputeSharp.Float2 multisample16xConstants_offset11;

        /// <summary>The <see cref="global::ComputeSharp.Float2"/> field for <c>multisample16xConstants_offset12</c>.</summary>
        [FieldOffset(144)]
        public global::ComputeSharp.Float2 multisample16xConstants_offset12;

        /// <summary>The <see cref="global::ComputeSharp.Float2"/> field for <c>multisample16xConstants_offset13</c>.</summary>
        [FieldOffset(152)]
        public global::ComputeSharp.Float2 multisample16xConstants_offset13;

        /// <summary>The <see cref="global::ComputeSharp.Float2"/> field for <c>multisample16xConstants_offset14</c>.</summary>
        [FieldOffset(160)]
        public global::ComputeSharp.Float2 multisample16xConstants_offset14;

        /// <summary>The <see cref="global::ComputeSharp.Float2"/> field for <c>multisample16xConstants_offset15</c>.</summary>
        [FieldOffset(168)]
        public global::ComputeSharp.Float2 multisample16xConstants_offset15;
    }

    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    [System.Diagnostics.DebuggerNonUserCode]
    [StructLayout(LayoutKind.Explicit, Size = 24)]
    [GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0")]
    internal struct InputRectScaleConstants
    {
        /// <summary>The <see cref="global::ComputeSharp.Int4"/> field for <c>borderConstants_baseConstants_inputRectLTRB</c>.</summary>
        [FieldOffset(0)]
        public global::ComputeSharp.Int4 borderConstants_baseConstants_inputRectLTRB;

        /// <summary>The <see cref="global::ComputeSharp.Float2"/> field for <c>transformConstants_scale</c>.</summary>
        [FieldOffset(16)]
        public global::ComputeSharp.Float2 transformConstants_scale;
    }

    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    [System.Diagnostics.DebuggerNonUserCode]
    [StructLayout(LayoutKind.Explicit, Size = 32)]
    [GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0")]
    internal struct InputRectScaleOffsetConstants
    {
        /// <summary>The <see cref="global::ComputeSharp.Int4"/> field for <c>borderConstants_baseConstants_inputRectLTRB</c>.</summary>
        [FieldOffset(0)]
        public global::ComputeSharp.Int4 borderConstants_baseConstants_inputRectLTRB;

        /// <summary>The <see cref="global::ComputeSharp.Float2"/> field for <c>transformConstants_scale</c>.</summary>
        [FieldOffset(16)]
        public global::ComputeSharp.Float2 transformConstants_scale;

        /// <summary>The <see cref="global::ComputeSharp.Float2"/> field for <c>transformConstants_offset</c>.</summary>
        [FieldOffset(24)]
        public global::ComputeSharp.Float2 transformConstants_offset;
    }

    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    [System.Diagnostics.DebuggerNonUserCode]
    [StructLayout(LayoutKind.Explicit, Size = 40)]
    [GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0")]
    internal struct InputRectAffineConstants
    {
        /// <summary>The <see cref="global::ComputeSharp.Int4"/> field for <c>borderConstants_baseConstants_inputRectLTRB</c>.</summary>
        [FieldOffset(0)]
        public global::ComputeSharp.Int4 borderConstants_baseConstants_inputRectLTRB;

        /// <summary>The <see cref="global::ComputeSharp.Float2"/> field for <c>transformConstants_matrixRow1</c>.</summary>
        [FieldOffset(16)]
        public global::ComputeSharp.Float2 transformConstants_matrixRow1;

        /// <summary>The <see cref="global::ComputeSharp.Float2"/> field for <c>transformConstants_matrixRow2</c>.</summary>
        [FieldOffset(24)]
        public global::ComputeSharp.Float2 transformConstants_matrixRow2;

        /// <summary>The <see cref="global::ComputeSharp.Float2"/> field for <c>transformConstants_matrixRow3</c>.</summary>
        [FieldOffset(32)]
        public global::ComputeSharp.Float2 transformConstants_matrixRow3;
    }

    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    [System.Diagnostics.DebuggerNonUserCode]
    [StructLayout(LayoutKind.Explicit, Size = 56)]
    [GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0")]
    internal struct BorderAffineConstants
    {
        /// <summary>The <see cref="global::ComputeSharp.Int4"/> field for <c>borderConstants_baseConstants_baseConstants_inputRectLTRB</c>.</summary>
        [FieldOffset(0)]
        public global::ComputeSharp.Int4 borderConstants_baseConstants_baseConstants_inputRectLTRB;

        /// <summary>The <see cref="global::ComputeSharp.Float4"/> field for <c>borderConstants_baseConstants_inputRectHardClampLTRB</c>.</summary>
        [FieldOffset(16)]
        public global::ComputeSharp.Float4 borderConstants_baseConstants_inputRectHardClampLTRB;

        /// <summary>The <see cref="global::ComputeSharp.Float2"/> field for <c>transformConstants_matrixRow1</c>.</summary>
        [FieldOffset(32)]
        public global::ComputeSharp.Float2 transformConstants_matrixRow1;

        /// <summary>The <see cref="global::ComputeSharp.Float2"/> field for <c>transformConstants_matrixRow2</c>.</summary>
        [FieldOffset(40)]
        public global::ComputeSharp.Float2 transformConstants_matrixRow2;

        /// <summary>The <see cref="global::ComputeSharp.Float2"/> field for <c>transformConstants_matrixRow3</c>.</summary>
        [FieldOffset(48)]
        public global::ComputeSharp.Float2 transformConstants_matrixRow3;
    }
}
#nullable restore
#pragma warning restore
