using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;
using System.Buffers;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PaintDotNet.Direct2D1.Effects
{
    internal sealed partial class HlslBinaryOperatorTransform
    {
        internal readonly partial struct ModulusValueInputShader
            : IValue1Shader<ModulusValueInputShader>
        {
            public Float4 Execute()
            {
                // Per channel, the constant is the dividend and the input pixel the divisor:
                // (5,5,5,5) % (2,3,4,5) gives (1,2,1,0).
                return value1 % D2D.GetInput(0);
            }

            [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
            internal static unsafe int CreateModulusValueInputEffect(void** effectImpl)
            {
                return D2D1PixelShaderEffect.CreateEffectUnsafe<ModulusValueInputShader>(effectImpl);
            }
        }
    }
}
