/*
 * Render info for a pixel shader: selects a shader by Guid with options, and supplies its constant
 * buffer through a raw pointer and a length.
 */
using PaintDotNet.Interop;
using System;

namespace PaintDotNet.Direct2D1
{
    [NativeInterfaceID("693ce632-7f2f-45de-93fe-18d88b37aa21")]
    public interface IDrawInfo
        : IRenderInfo
    {
        unsafe void SetPixelShaderConstantBuffer(void* pBuffer, int length);
        void SetPixelShader(Guid shaderID, PixelOptions options);
    }
}
