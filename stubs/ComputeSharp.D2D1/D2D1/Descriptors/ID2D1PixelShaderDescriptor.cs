// Stand-in for ComputeSharp.D2D1.Descriptors (see the project file). The library's source
// generator writes each shader's descriptor; without it, each member here defaults to what the
// shader's attributes ([D2DInputCount], [D2DInputSimple], [D2DInputDescription], ...) and fields
// say, read once per shader type. A shader may still implement the members itself.
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using ComputeSharp.D2D1.Interop;

namespace ComputeSharp.D2D1.Descriptors;

/// <summary>Receives a shader's constant buffer.</summary>
public interface ID2D1ConstantBufferLoader
{
    void LoadConstantBuffer(scoped ReadOnlySpan<byte> data);
}

/// <summary>Describes a pixel shader to Direct2D.</summary>
public interface ID2D1PixelShaderDescriptor<T>
    where T : unmanaged, ID2D1PixelShaderDescriptor<T>
{
    static virtual string? EffectDisplayName => null;

    static virtual string? EffectDescription => null;

    static virtual string? EffectCategory => null;

    static virtual string? EffectAuthor => null;

    static virtual int ConstantBufferSize => D2D1ShaderAttributes<T>.ConstantBufferSize;

    static virtual int InputCount => D2D1ShaderAttributes<T>.InputCount;

    static virtual int ResourceTextureCount => D2D1ShaderAttributes<T>.ResourceTextureDescriptions.Length;

    static virtual ReadOnlyMemory<D2D1PixelShaderInputType> InputTypes => D2D1ShaderAttributes<T>.InputTypes;

    static virtual ReadOnlyMemory<D2D1InputDescription> InputDescriptions => D2D1ShaderAttributes<T>.InputDescriptions;

    static virtual ReadOnlyMemory<D2D1ResourceTextureDescription> ResourceTextureDescriptions => D2D1ShaderAttributes<T>.ResourceTextureDescriptions;

    static virtual D2D1PixelOptions PixelOptions => D2D1ShaderAttributes<T>.PixelOptions;

    static virtual D2D1BufferPrecision BufferPrecision => D2D1ShaderAttributes<T>.BufferPrecision;

    static virtual D2D1ChannelDepth ChannelDepth => D2D1ShaderAttributes<T>.ChannelDepth;

    static virtual D2D1ShaderProfile ShaderProfile => D2D1ShaderAttributes<T>.ShaderProfile;

    static virtual D2D1CompileOptions CompileOptions => D2D1ShaderAttributes<T>.CompileOptions;

    /// <summary>The HLSL source; the generator translates it from Execute, which is not done here.</summary>
    static virtual string HlslSource => string.Empty;

    /// <summary>The compiled shader; no HLSL compiler runs here.</summary>
    static virtual ReadOnlyMemory<byte> HlslBytecode => ReadOnlyMemory<byte>.Empty;

    /// <summary>Rebuilds a shader from its constant buffer (the shader's own bytes here).</summary>
    static virtual T CreateFromConstantBuffer(ReadOnlySpan<byte> data)
    {
        return data.Length >= Unsafe.SizeOf<T>() ? MemoryMarshal.Read<T>(data) : default;
    }

    /// <summary>Hands the shader's constant buffer to <paramref name="loader"/> (the shader's own bytes here).</summary>
    static virtual void LoadConstantBuffer<TLoader>(in T shader, ref TLoader loader)
        where TLoader : ID2D1ConstantBufferLoader, allows ref struct
    {
        loader.LoadConstantBuffer(MemoryMarshal.AsBytes(new ReadOnlySpan<T>(in shader)).Slice(0, T.ConstantBufferSize));
    }
}

/// <summary>What a shader type's attributes and fields say, read once per type.</summary>
internal static class D2D1ShaderAttributes<T>
    where T : unmanaged
{
    public static readonly int InputCount = typeof(T).GetCustomAttributes<D2DInputCountAttribute>().FirstOrDefault()?.Count ?? 0;

    public static readonly D2D1PixelShaderInputType[] InputTypes = GetInputTypes();

    public static readonly D2D1InputDescription[] InputDescriptions = typeof(T)
        .GetCustomAttributes<D2DInputDescriptionAttribute>()
        .DistinctBy(a => a.Index)
        .Select(a => new D2D1InputDescription(a.Index, a.Filter) { LevelOfDetailCount = a.LevelOfDetailCount })
        .OrderBy(d => d.Index)
        .ToArray();

    public static readonly D2D1ResourceTextureDescription[] ResourceTextureDescriptions = GetResourceTextures();

    /// <summary>The shader's own bytes, which hold no resource texture (those are empty structs).</summary>
    public static readonly int ConstantBufferSize =
        typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Length == 0 ? 0 : Unsafe.SizeOf<T>();

    public static readonly D2D1PixelOptions PixelOptions = typeof(T).GetCustomAttributes<D2DPixelOptionsAttribute>().FirstOrDefault()?.PixelOptions ?? D2D1PixelOptions.None;

    public static readonly D2D1BufferPrecision BufferPrecision = typeof(T).GetCustomAttributes<D2DOutputBufferAttribute>().FirstOrDefault()?.BufferPrecision ?? D2D1BufferPrecision.Unknown;

    public static readonly D2D1ChannelDepth ChannelDepth = typeof(T).GetCustomAttributes<D2DOutputBufferAttribute>().FirstOrDefault()?.ChannelDepth ?? D2D1ChannelDepth.Default;

    public static readonly D2D1ShaderProfile ShaderProfile =
        typeof(T).GetCustomAttributes<D2DShaderProfileAttribute>().FirstOrDefault()?.ShaderProfile
        ?? typeof(T).Assembly.GetCustomAttribute<D2DShaderProfileAttribute>()?.ShaderProfile
        ?? D2D1ShaderProfile.PixelShader50;

    public static readonly D2D1CompileOptions CompileOptions =
        typeof(T).GetCustomAttributes<D2DCompileOptionsAttribute>().FirstOrDefault()?.Options
        ?? typeof(T).Assembly.GetCustomAttribute<D2DCompileOptionsAttribute>()?.Options
        ?? D2D1CompileOptions.Default;

    // Inputs not named by [D2DInputComplex] are simple.
    private static D2D1PixelShaderInputType[] GetInputTypes()
    {
        var types = new D2D1PixelShaderInputType[InputCount];
        foreach (D2DInputComplexAttribute complex in typeof(T).GetCustomAttributes<D2DInputComplexAttribute>())
        {
            if ((uint)complex.Index < (uint)types.Length)
            {
                types[complex.Index] = D2D1PixelShaderInputType.Complex;
            }
        }

        return types;
    }

    private static D2D1ResourceTextureDescription[] GetResourceTextures()
    {
        var list = new List<D2D1ResourceTextureDescription>();
        foreach (FieldInfo field in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
        {
            if (field.GetCustomAttribute<D2DResourceTextureIndexAttribute>() is { } index && field.FieldType.IsGenericType)
            {
                Type definition = field.FieldType.GetGenericTypeDefinition();
                int dimensions = definition == typeof(D2D1ResourceTexture1D<>) ? 1 : definition == typeof(D2D1ResourceTexture2D<>) ? 2 : 3;
                list.Add(new D2D1ResourceTextureDescription(index.Index, dimensions));
            }
        }

        return list.OrderBy(d => d.Index).ToArray();
    }
}
