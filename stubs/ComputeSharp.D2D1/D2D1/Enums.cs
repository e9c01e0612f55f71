// Stand-in for the enums of ComputeSharp.D2D1 (see the project file). Their values are those of
// Direct2D (D2D1_FILTER, D2D1_PIXEL_OPTIONS, D2D1_BUFFER_PRECISION, D2D1_CHANNEL_DEPTH) and of the
// HLSL compiler's flags (D3DCOMPILE_*), since they are handed to those.
namespace ComputeSharp.D2D1;

public enum D2D1Filter
{
    MinMagMipPoint = 0x00,
    MinMagMipLinear = 0x15,
}

[Flags]
public enum D2D1PixelOptions
{
    None = 0,
    /// <summary>The shader reads each simple input only at the output pixel's position.</summary>
    TrivialSampling = 1,
    /// <summary>Older names of <see cref="TrivialSampling"/>.</summary>
    Trivial = TrivialSampling,
    TransformMapsToOutput = TrivialSampling,
}

public enum D2D1BufferPrecision
{
    Unknown = 0,
    Float32 = 5,
}

public enum D2D1ChannelDepth
{
    Default = 0,
    Four = 4,
}

public enum D2D1ShaderProfile
{
    PixelShader41 = 1,
    PixelShader50 = 2,
}

[Flags]
public enum D2D1CompileOptions
{
    PackMatrixRowMajor = 1 << 3,
    OptimizationLevel3 = 1 << 15,
    WarningsAreErrors = 1 << 18,
    /// <summary>The library's own option (no compiler flag): lets shaders use its linear colour types.</summary>
    EnableLinearTypes = 1 << 29,
    /// <summary>Drops the reflection data from the compiled shader.</summary>
    StripReflectionData = 1 << 30,
    /// <summary>Compiles the shader as an export function too, so Direct2D can link it with others.</summary>
    EnableLinking = unchecked((int)(1u << 31)),
    Default = OptimizationLevel3 | WarningsAreErrors | PackMatrixRowMajor | EnableLinking,
}
