using ComputeSharp.D2D1.Interop;
using System.Buffers;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace ComputeSharp.D2D1.Generated;

/// <inheritdoc cref="PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.LinearMultisample4xDrawTransform.TranslationOnlyHardBorderShader"/>
[GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0")]
[DebuggerNonUserCode]
[ExcludeFromCodeCoverage]
internal static class PixelShaderInputDescriptions4
{
    /// <summary>
    /// The input descriptions for the loaded shader registration data.
    /// </summary>
    public static readonly D2D1InputDescription[] InputDescriptions = new D2D1InputDescription[]
    {
        new(
            index: 0,
            filter: D2D1Filter.MinMagMipPoint)
        {
            LevelOfDetailCount = 0,
        },
    };
}
