using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using ComputeSharp.D2D1.Interop;
using static ComputeSharp.D2D1.Interop.D2D1InputOptions;
using static ComputeSharp.D2D1.Interop.D2D1PixelShaderInputType;
using static ComputeSharp.D2D1.Interop.D2D1Filter;

#pragma warning disable
namespace ComputeSharp.D2D1.Generated;

[GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0")]
[DebuggerNonUserCode]
[ExcludeFromCodeCoverage]
internal static class ScreenShaderInputDescriptors
{
    public static readonly D2D1InputDescription[] InputDescriptions =
    [
         new(0, default) { LevelOfDetailCount = 0 }
    ];
}

#pragma warning restore
