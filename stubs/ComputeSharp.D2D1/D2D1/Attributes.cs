// Stand-in for the shader attributes of ComputeSharp.D2D1 (see the project file). They describe a
// pixel shader to Direct2D; ID2D1PixelShaderDescriptor<T> reads them when a shader has no
// generated descriptor.
//
// Here the struct-level ones allow repeats: the project's shaders stand in several partial parts
// (one with Execute, one with the effect's factory method, ...), each written with the shader's
// attributes, and the parts repeat the same values. The descriptor reads the first of each.
namespace ComputeSharp.D2D1;

/// <summary>The number of inputs the shader takes.</summary>
[AttributeUsage(AttributeTargets.Struct, AllowMultiple = true)]
public sealed class D2DInputCountAttribute(int count) : Attribute
{
    public int Count { get; } = count;
}

/// <summary>An input read only at the output pixel's own position.</summary>
[AttributeUsage(AttributeTargets.Struct, AllowMultiple = true)]
public sealed class D2DInputSimpleAttribute(int index) : Attribute
{
    public int Index { get; } = index;
}

/// <summary>An input that the shader may sample anywhere.</summary>
[AttributeUsage(AttributeTargets.Struct, AllowMultiple = true)]
public sealed class D2DInputComplexAttribute(int index) : Attribute
{
    public int Index { get; } = index;
}

/// <summary>The filter and level-of-detail count of one input.</summary>
[AttributeUsage(AttributeTargets.Struct, AllowMultiple = true)]
public sealed class D2DInputDescriptionAttribute(int index, D2D1Filter filter = D2D1Filter.MinMagMipPoint) : Attribute
{
    public int Index { get; } = index;

    public D2D1Filter Filter { get; } = filter;

    public int LevelOfDetailCount { get; init; }
}

[AttributeUsage(AttributeTargets.Struct, AllowMultiple = true)]
public sealed class D2DPixelOptionsAttribute(D2D1PixelOptions pixelOptions) : Attribute
{
    public D2D1PixelOptions PixelOptions { get; } = pixelOptions;
}

/// <summary>The precision and channel count of the shader's output buffer.</summary>
[AttributeUsage(AttributeTargets.Struct, AllowMultiple = true)]
public sealed class D2DOutputBufferAttribute(D2D1BufferPrecision bufferPrecision, D2D1ChannelDepth channelDepth = D2D1ChannelDepth.Default) : Attribute
{
    public D2D1BufferPrecision BufferPrecision { get; } = bufferPrecision;

    public D2D1ChannelDepth ChannelDepth { get; } = channelDepth;
}

[AttributeUsage(AttributeTargets.Struct | AttributeTargets.Method | AttributeTargets.Assembly, AllowMultiple = true)]
public sealed class D2DShaderProfileAttribute(D2D1ShaderProfile shaderProfile) : Attribute
{
    public D2D1ShaderProfile ShaderProfile { get; } = shaderProfile;
}

[AttributeUsage(AttributeTargets.Struct | AttributeTargets.Assembly, AllowMultiple = true)]
public sealed class D2DCompileOptionsAttribute(D2D1CompileOptions options) : Attribute
{
    public D2D1CompileOptions Options { get; } = options;
}

/// <summary>The shader reads the scene position (D2D.GetScenePosition).</summary>
[AttributeUsage(AttributeTargets.Struct, AllowMultiple = true)]
public sealed class D2DRequiresScenePositionAttribute : Attribute
{
}

/// <summary>Asks for a generated descriptor (ID2D1PixelShaderDescriptor&lt;T&gt;) of the shader.</summary>
[AttributeUsage(AttributeTargets.Struct, AllowMultiple = true)]
public sealed class D2DGeneratedPixelShaderDescriptorAttribute : Attribute
{
}

/// <summary>The resource texture slot of a D2D1ResourceTexture field.</summary>
[AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
public sealed class D2DResourceTextureIndexAttribute(int index) : Attribute
{
    public int Index { get; } = index;
}
