using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using ComputeSharp.D2D1.Interop;

namespace ComputeSharp.D2D1.Generated;

/// <summary>
/// Generated descriptors for <see cref="global::PaintDotNet.Effects.Gpu.PdnMosaicEffect.MosaicHexagonShader"/>.
/// </summary>
[DebuggerNonUserCode]
[ExcludeFromCodeCoverage]
[GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0")]
internal static class MosaicInputDescriptions2
{
    /// <summary>
    /// Contains the descriptors for all available inputs.
    /// </summary>
    public static readonly D2D1InputDescription[] InputDescriptions = new D2D1InputDescription[]
    {
        new D2D1InputDescription(0, D2D1Filter.MinMagMipPoint) { LevelOfDetailCount = 0 }
    };
}
