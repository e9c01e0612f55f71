using ComputeSharp.D2D1;
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace PaintDotNet.Direct2D1.Effects;

/// <summary>
/// Compiles HLSL source to shader bytecode for Direct2D with the system's HLSL compiler
/// (d3dcompiler_47, D3DCompile). Unlike the shader library's compiler it also takes the compute
/// shader profile, which the analysis and sampling effects use.
/// </summary>
internal static unsafe class D2D1ShaderCompiler2
{
    /// <summary>
    /// The options that have D3DCOMPILE flags of the same bit; the others (linking, stripping
    /// reflection data) concern linked pixel shaders only and are not passed to the compiler.
    /// </summary>
    private const D2D1CompileOptions CompilerFlagOptions =
        D2D1CompileOptions.PackMatrixRowMajor
        | D2D1CompileOptions.OptimizationLevel3
        | D2D1CompileOptions.WarningsAreErrors;

    /// <summary>
    /// Throws with the compiler's messages when the source does not compile.
    /// </summary>
    public static ReadOnlyMemory<byte> Build(
        ReadOnlySpan<char> source,
        ReadOnlySpan<char> entryPoint,
        D2D1ShaderProfile2 shaderProfile,
        D2D1CompileOptions options)
    {
        byte[] sourceBytes = Encoding.UTF8.GetBytes(source.ToArray());
        byte[] entryPointBytes = GetNullTerminatedAscii(entryPoint);
        byte[] targetBytes = GetNullTerminatedAscii(GetTarget(shaderProfile));
        uint flags = (uint)(options & CompilerFlagOptions);

        void* pCode = null;
        void* pErrors = null;
        try
        {
            int hr;
            fixed (byte* pSource = sourceBytes)
            fixed (byte* pEntryPoint = entryPointBytes)
            fixed (byte* pTarget = targetBytes)
            {
                hr = D3DCompile(pSource, (nuint)sourceBytes.Length, null, null, null, pEntryPoint, pTarget, flags, 0, &pCode, &pErrors);
            }

            if (hr < 0)
            {
                string message = pErrors is null
                    ? $"HLSL compilation failed (0x{hr:X8})"
                    : Marshal.PtrToStringAnsi((nint)BlobGetBufferPointer(pErrors), checked((int)BlobGetBufferSize(pErrors))).TrimEnd('\0');
                throw new InvalidOperationException(message);
            }

            return new ReadOnlySpan<byte>(BlobGetBufferPointer(pCode), checked((int)BlobGetBufferSize(pCode))).ToArray();
        }
        finally
        {
            BlobRelease(pCode);
            BlobRelease(pErrors);
        }
    }

    private static string GetTarget(D2D1ShaderProfile2 shaderProfile)
        => shaderProfile switch
        {
            D2D1ShaderProfile2.PixelShader40Level91 => "ps_4_0_level_9_1",
            D2D1ShaderProfile2.PixelShader40Level93 => "ps_4_0_level_9_3",
            D2D1ShaderProfile2.PixelShader40 => "ps_4_0",
            D2D1ShaderProfile2.PixelShader41 => "ps_4_1",
            D2D1ShaderProfile2.PixelShader50 => "ps_5_0",
            D2D1ShaderProfile2.ComputeShader50 => "cs_5_0",
            _ => throw ExceptionUtil.InvalidEnumArgumentException(shaderProfile, nameof(shaderProfile))
        };

    private static byte[] GetNullTerminatedAscii(ReadOnlySpan<char> text)
    {
        byte[] bytes = new byte[text.Length + 1];
        Encoding.ASCII.GetBytes(text, bytes);
        return bytes;
    }

    // ID3DBlob: IUnknown's three slots (Release is slot 2), then GetBufferPointer and GetBufferSize.
    private static void* BlobGetBufferPointer(void* pBlob)
        => ((delegate* unmanaged[Stdcall]<void*, void*>)(*(void***)pBlob)[3])(pBlob);

    private static nuint BlobGetBufferSize(void* pBlob)
        => ((delegate* unmanaged[Stdcall]<void*, nuint>)(*(void***)pBlob)[4])(pBlob);

    private static void BlobRelease(void* pBlob)
    {
        if (pBlob is not null)
        {
            ((delegate* unmanaged[Stdcall]<void*, uint>)(*(void***)pBlob)[2])(pBlob);
        }
    }

    [DllImport("d3dcompiler_47.dll", ExactSpelling = true)]
    private static extern int D3DCompile(
        void* pSrcData,
        nuint srcDataSize,
        byte* pSourceName,
        void* pDefines,
        void* pInclude,
        byte* pEntrypoint,
        byte* pTarget,
        uint flags1,
        uint flags2,
        void** ppCode,
        void** ppErrorMsgs);
}
