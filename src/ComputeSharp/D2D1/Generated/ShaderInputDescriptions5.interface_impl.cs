using ComputeSharp.D2D1.Interop;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

namespace ComputeSharp.D2D1.Generated
{
    [GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0")]
    [DebuggerNonUserCode]
    [ExcludeFromCodeCoverage]
    internal static class ShaderInputDescriptions5
    {
        public static readonly D2D1InputDescription[] InputDescriptions = new D2D1InputDescription[1]
        {
            new D2D1InputDescription(0u, D2D1Filter.MinMagMipPoint)
            {
                LevelOfDetailCount = 0
            }
        };
    }
}
