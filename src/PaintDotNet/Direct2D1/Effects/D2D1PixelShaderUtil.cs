/*
 * Caches reflection data per pixel shader type. Shader info, input descriptions and resource
 * texture descriptions are computed once for each TShader and returned from then on.
 * TryGetInputDescription searches the cached inputs and converts a match into Paint.NET's own
 * InputDescription type.
 */
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Descriptors;
using ComputeSharp.D2D1.Interop;
using System;
using Direct2D1_InputDescription = PaintDotNet.Direct2D1.InputDescription;

namespace PaintDotNet.Direct2D1.Effects
{
    internal static class D2D1PixelShaderUtil
    {
        /// <summary>
        /// Each closed generic type such as ShaderCacheHelper&lt;MyShader&gt; has its own static
        /// fields. The runtime initializes them once per TShader, no later than the first access,
        /// and later calls read the stored values.
        /// </summary>
        private static class ShaderCacheHelper<TShader>
            where TShader : unmanaged, ID2D1PixelShader, ID2D1PixelShaderDescriptor<TShader>
        {
            public static readonly D2D1ShaderInfo ShaderInfo = D2D1ReflectionServices.GetShaderInfo<TShader>();
            public static readonly ReadOnlyMemory<D2D1InputDescription> InputDescriptions = D2D1PixelShader.GetInputDescriptions<TShader>();
            public static readonly ReadOnlyMemory<D2D1ResourceTextureDescription> ResourceTextureDescriptions = D2D1PixelShader.GetResourceTextureDescriptions<TShader>();
        }

        public static D2D1ShaderInfo GetCachedShaderInfo<TShader>()
            where TShader : unmanaged, ID2D1PixelShader, ID2D1PixelShaderDescriptor<TShader>
        {
            return ShaderCacheHelper<TShader>.ShaderInfo;
        }

        public static ReadOnlyMemory<D2D1InputDescription> GetCachedInputDescriptions<TShader>()
            where TShader : unmanaged, ID2D1PixelShader, ID2D1PixelShaderDescriptor<TShader>
        {
            return ShaderCacheHelper<TShader>.InputDescriptions;
        }

        /// <summary>
        /// Matches on each description's declared Index, not on its array position. For example, if
        /// only inputs 0 and 2 have descriptions, asking for 1 returns false while asking for 2
        /// returns the second entry.
        /// </summary>
        public static bool TryGetInputDescription<TShader>(int inputIndex, out Direct2D1_InputDescription inputDescription)
            where TShader : unmanaged, ID2D1PixelShader, ID2D1PixelShaderDescriptor<TShader>
        {
            ReadOnlyMemory<D2D1InputDescription> inputs = ShaderCacheHelper<TShader>.InputDescriptions;

            for (int i = 0; i < inputs.Length; ++i)
            {
                D2D1InputDescription ind = inputs.Span[i];

                if (ind.Index == inputIndex)
                {
                    // The cast keeps the numeric value of the ComputeSharp filter enum.
                    inputDescription = new Direct2D1_InputDescription((TextureFilter)ind.Filter, ind.LevelOfDetailCount);
                    return true;
                }
            }

            // An out parameter must be assigned on every path, so a miss returns the default
            // description alongside false.
            inputDescription = default;
            return false;
        }

        public static ReadOnlyMemory<D2D1ResourceTextureDescription> GetCachedResourceTextureDescriptions<TShader>()
            where TShader : unmanaged, ID2D1PixelShader, ID2D1PixelShaderDescriptor<TShader>
        {
            return ShaderCacheHelper<TShader>.ResourceTextureDescriptions;
        }
    }
}
