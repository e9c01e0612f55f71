using System.Runtime.CompilerServices;
using ComputeSharp.D2D1.Interop;

namespace ComputeSharp.D2D1.Generated;

[System.CodeDom.Compiler.GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0")]
[System.Diagnostics.DebuggerNonUserCode]
[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
static class MosaicInputDescriptions3
{
    public static readonly D2D1InputDescription[] InputDescriptions =
    {
        new D2D1InputDescription(0u, D2D1Filter.MinMagMipPoint)
        {
            LevelOfDetailCount = 0
        },
        new D2D1InputDescription(1u, D2D1Filter.MinMagMipPoint)
        {
            LevelOfDetailCount = 0
        },
        new D2D1InputDescription(2u, D2D1Filter.MinMagMipPoint)
        {
            LevelOfDetailCount = 0
        }
    };
}
