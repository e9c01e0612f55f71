using System;
using System.Runtime.InteropServices;

using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;

namespace PaintDotNet.Direct2D1.Effects
{
    partial class PixelSwizzleTransform
    {
        /// <summary>
        /// Swizzles the input, replacing its red channel with green, its green channel
        /// with blue, and its alpha channel with red.
        /// </summary>
        internal readonly partial struct SwizzleYZZXShader : IPixelShader<SwizzleYZZXShader>
        {
            /// <summary>
            /// Direct2D invokes this factory directly, so it must stay static and stdcall, and must
            /// not let an exception escape.
            /// </summary>
            [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(System.Runtime.CompilerServices.CallConvStdcall) })]
            internal static unsafe int CreateEffect(void** effectImpl)
            {
                // The created effect is written through effectImpl, and the HRESULT goes back to
                // the native caller.
                return D2D1PixelShaderEffect.CreateEffectUnsafe<SwizzleYZZXShader>(effectImpl);
            }
        }
    }
}
