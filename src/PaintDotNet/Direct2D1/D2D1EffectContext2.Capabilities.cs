using System;
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct3D;
using PaintDotNet.Interop;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Direct2D1
{
    // The two capability queries of IDeviceEffectContext that the rest of the wrapper forwards to.
    internal partial class D2D1EffectContext2
    {
        /// <summary>
        /// The highest of the given levels that the device supports, or null when it supports none
        /// of them (the native call then fails with D2DERR_INSUFFICIENT_DEVICE_CAPABILITIES).
        /// </summary>
        public unsafe D3DFeatureLevel? GetMaximumSupportedFeatureLevel(ReadOnlySpan<D3DFeatureLevel> featureLevels)
        {
            using SelfHandle self = AcquireSelfHandle();

            fixed (D3DFeatureLevel* pFeatureLevels = &featureLevels.GetPinnableReference())
            {
                using (EnterFactoryLock())
                {
                    D3D_FEATURE_LEVEL maximumSupportedFeatureLevel;
                    HRESULT hr = self.pD2D1EffectContext2->GetMaximumSupportedFeatureLevel(
                        (D3D_FEATURE_LEVEL*)pFeatureLevels,
                        (uint)featureLevels.Length,
                        &maximumSupportedFeatureLevel);

                    if (hr == D2DERR.D2DERR_INSUFFICIENT_DEVICE_CAPABILITIES)
                    {
                        return null;
                    }

                    hr.ThrowOnError();
                    return (D3DFeatureLevel)maximumSupportedFeatureLevel;
                }
            }
        }

        /// <summary>
        /// Whether bytecode has already been loaded under this ID by LoadPixelShader or
        /// LoadComputeShader.
        /// </summary>
        public unsafe bool IsShaderLoaded(in ShaderID shaderID)
        {
            using SelfHandle self = AcquireSelfHandle();

            fixed (ShaderID* pShaderID = &shaderID)
            {
                using (EnterFactoryLock())
                {
                    return self.pD2D1EffectContext2->IsShaderLoaded((Guid*)pShaderID);
                }
            }
        }

        /// <summary>
        /// Binds an object this context created (a transform, a resource texture) to this
        /// context's factory, so calls on it take the same factory lock.
        /// </summary>
        private void EnsureFactoryBoundTo(IObjectRef target)
        {
            D2D1ThreadUnsafeObject.EnsureBoundToFactory(target, this.Factory);
        }

        /// <summary>
        /// Throws for a failed LoadPixelShader or LoadComputeShader; the message names the size of
        /// the bytecode that was handed in.
        /// </summary>
        private static unsafe void ThrowOnLoadShaderError(HRESULT hr, byte* pShaderBuffer, int shaderBufferLength)
        {
            if (hr.FAILED)
            {
                hr.ThrowOnError(pShaderBuffer == null
                    ? "Loading a shader failed: no bytecode was given"
                    : $"Loading a shader of {shaderBufferLength} bytes of bytecode failed");
            }
        }
    }
}
