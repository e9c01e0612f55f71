/*
 * Exposes the pixel-shader setup calls of a Direct2D draw-info object through IDrawInfo. Each
 * method opens a SelfHandle and prepares its arguments, either by pinning managed data or by
 * fetching the native interface of a passed object. It then makes the native call inside the
 * factory lock, and ThrowOnError turns a failed HRESULT into an exception.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1.Proxies;
using PaintDotNet.Interop;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using TFXWindows = TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Direct2D1
{
    [ComObjectRefImpl<ID2D1DrawInfo>]
    internal unsafe partial class D2D1DrawInfo
        : D2D1RenderInfo
        , IDrawInfo
    {
        /// <summary>
        /// The pointer is passed up to the base constructor as its ID2D1RenderInfo base interface.
        /// </summary>
        public D2D1DrawInfo(ID2D1DrawInfo* pObject)
            : base((ID2D1RenderInfo*)pObject)
        {
        }

        public void SetPixelShader(in ShaderID shaderID, PixelOptions options)
        {
            using var selfLockScope = AcquireSelfHandle();

            using (EnterFactoryLock())
            {
                // Pins the caller's ShaderID so that its address can be passed as the Guid* the
                // native method expects.
                fixed (ShaderID* pShaderId = &shaderID)
                {
                    selfLockScope.pD2D1DrawInfo->SetPixelShader((Guid*)pShaderId, (D2D1_PIXEL_OPTIONS)options)
                        .ThrowOnError();
                }
            }
        }

        public void SetPixelShaderConstantBuffer(ReadOnlySpan<byte> buffer)
        {
            using var selfLockScope = AcquireSelfHandle();

            // For an empty span the pinned pointer is null and the length passed is 0.
            fixed (byte* pBuffer = &buffer.GetPinnableReference())
            {
                using var multithreadFactoryLock = EnterFactoryLock();

                selfLockScope.pD2D1DrawInfo->SetPixelShaderConstantBuffer(
                    pBuffer,
                    (uint)buffer.Length)
                    .ThrowOnError();
            }
        }

        public void SetResourceTexture(
            int textureIndex,
            IResourceTexture resourceTexture)
        {
            using var selfLockScope = AcquireSelfHandle();

            // The native texture is fetched before the lock is entered; the cast throws if the
            // object is not an IGetHandle, and ThrowOnError throws if it does not expose
            // ID2D1ResourceTexture.
            using var resourceTextureComPtr = default(ComPtr<ID2D1ResourceTexture>);
            ((IGetHandle)resourceTexture).GetIUnknown<ID2D1ResourceTexture>(&resourceTextureComPtr).ThrowOnError();

            using (EnterFactoryLock())
            {
                // Checked conversion: a negative index such as -1 throws OverflowException instead
                // of reaching native code as 4294967295.
                selfLockScope.pD2D1DrawInfo->SetResourceTexture(
                    checked((uint)textureIndex),
                    resourceTextureComPtr)
                    .ThrowOnError();
            }
        }

        /// <summary>
        /// Forwards to the public method; the None default applies only to calls made through the
        /// interface.
        /// </summary>
        void IDrawInfo.SetPixelShader(in ShaderID shaderID, PixelOptions options = PixelOptions.None)
        {
            SetPixelShader(in shaderID, options);
        }
    }
}
