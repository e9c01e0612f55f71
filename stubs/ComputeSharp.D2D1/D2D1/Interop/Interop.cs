// Stand-in for ComputeSharp.D2D1.Interop (see the project file): the description of a pixel shader
// that Direct2D takes (input types and descriptions, resource textures, constant buffer), read
// from the shader's descriptor, and the effect factory that Direct2D calls.
using System.Runtime.CompilerServices;
using ComputeSharp.D2D1.Descriptors;

namespace ComputeSharp.D2D1.Interop;

public enum D2D1PixelShaderInputType
{
    /// <summary>Read only at the output pixel's own position.</summary>
    Simple = 0,
    /// <summary>May be sampled anywhere.</summary>
    Complex = 1,
}

/// <summary>The filter and level-of-detail count of one shader input.</summary>
public readonly struct D2D1InputDescription(int index, D2D1Filter filter)
{
    public D2D1InputDescription(uint index, D2D1Filter filter)
        : this((int)index, filter)
    {
    }

    public int Index { get; } = index;

    public D2D1Filter Filter { get; } = filter;

    public int LevelOfDetailCount { get; init; }
}

/// <summary>The slot and rank (1 to 3) of one resource texture.</summary>
public readonly struct D2D1ResourceTextureDescription(int index, int dimensions)
{
    public int Index { get; } = index;

    public int Dimensions { get; } = dimensions;
}

/// <summary>What is known of a compiled shader.</summary>
public readonly struct D2D1ShaderInfo(string hlslSource, int bytecodeSize)
{
    public string HlslSource { get; } = hlslSource;

    public int BytecodeSize { get; } = bytecodeSize;
}

public static class D2D1ReflectionServices
{
    public static D2D1ShaderInfo GetShaderInfo<T>()
        where T : unmanaged, ID2D1PixelShader, ID2D1PixelShaderDescriptor<T>
    {
        return new D2D1ShaderInfo(T.HlslSource, T.HlslBytecode.Length);
    }
}

/// <summary>Reads a shader's description from its descriptor.</summary>
public static class D2D1PixelShader
{
    public static int GetInputCount<T>()
        where T : unmanaged, ID2D1PixelShader, ID2D1PixelShaderDescriptor<T>
        => T.InputCount;

    public static ReadOnlyMemory<D2D1PixelShaderInputType> GetInputTypes<T>()
        where T : unmanaged, ID2D1PixelShader, ID2D1PixelShaderDescriptor<T>
        => T.InputTypes;

    public static ReadOnlyMemory<D2D1InputDescription> GetInputDescriptions<T>()
        where T : unmanaged, ID2D1PixelShader, ID2D1PixelShaderDescriptor<T>
        => T.InputDescriptions;

    public static ReadOnlyMemory<D2D1ResourceTextureDescription> GetResourceTextureDescriptions<T>()
        where T : unmanaged, ID2D1PixelShader, ID2D1PixelShaderDescriptor<T>
        => T.ResourceTextureDescriptions;

    public static int GetConstantBufferSize<T>()
        where T : unmanaged, ID2D1PixelShader, ID2D1PixelShaderDescriptor<T>
        => T.ConstantBufferSize;

    /// <summary>The shader's constant buffer, as the shader would receive it.</summary>
    public static ReadOnlyMemory<byte> GetConstantBuffer<T>(ref T shader)
        where T : unmanaged, ID2D1PixelShader, ID2D1PixelShaderDescriptor<T>
    {
        ArrayLoader loader = default;
        T.LoadConstantBuffer(in shader, ref loader);
        return loader.Data ?? [];
    }

    /// <summary>Writes the shader's constant buffer into <paramref name="span"/> and returns its size.</summary>
    public static int GetConstantBuffer<T>(ref T shader, Span<byte> span)
        where T : unmanaged, ID2D1PixelShader, ID2D1PixelShaderDescriptor<T>
    {
        ReadOnlyMemory<byte> data = GetConstantBuffer(ref shader);
        if (span.Length < data.Length)
        {
            throw new ArgumentException("The span is smaller than the constant buffer.", nameof(span));
        }

        data.Span.CopyTo(span);
        return data.Length;
    }

    private struct ArrayLoader : ID2D1ConstantBufferLoader
    {
        public byte[]? Data;

        public void LoadConstantBuffer(scoped ReadOnlySpan<byte> data)
        {
            Data = data.ToArray();
        }
    }
}

/// <summary>
/// Creates the Direct2D effect (ID2D1EffectImpl) of a shader. That object lives in Direct2D's
/// native effect system, which is not here: the stand-in answers E_NOTIMPL.
/// </summary>
public static unsafe class D2D1PixelShaderEffect
{
    private const int E_NOTIMPL = unchecked((int)0x80004001);
    private const int E_POINTER = unchecked((int)0x80004003);

    public static int CreateEffectUnsafe<T>(void** effectImpl)
        where T : unmanaged, ID2D1PixelShader, ID2D1PixelShaderDescriptor<T>
    {
        if (effectImpl == null)
        {
            return E_POINTER;
        }

        *effectImpl = null;
        return E_NOTIMPL;
    }
}
