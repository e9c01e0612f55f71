using System;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows._MFT_ENUM_FLAG;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Imaging
{
    /// <summary>
    /// The Media Foundation transform probe that HeifCodecInfos asks whether an HEVC encoder or
    /// decoder (the Store's HEVC codec) is installed: it enumerates the installed video encoders
    /// that put out HEVC, or the video decoders that take it in (MFTEnumEx). The uncompressed side
    /// (the pixel format the image codec works in) is left open, since the image codec converts
    /// its pixels to whatever the transform takes. Without Media Foundation (mfplat.dll, missing
    /// from the N editions of Windows) no codec is installed.
    /// </summary>
    internal static class MFTHelpers
    {
        private const uint EnumFlags = (uint)(
            MFT_ENUM_FLAG_SYNCMFT
            | MFT_ENUM_FLAG_ASYNCMFT
            | MFT_ENUM_FLAG_HARDWARE
            | MFT_ENUM_FLAG_LOCALMFT
            | MFT_ENUM_FLAG_SORTANDFILTER);

        public static bool FindEncoder<TFilter>(DXGI_FORMAT format)
        {
            return FindHevcTransform(MFT_CATEGORY_VIDEO_ENCODER, hevcIsOutput: true);
        }

        public static bool FindDecoder<TFilter>(DXGI_FORMAT format)
        {
            return FindHevcTransform(MFT_CATEGORY_VIDEO_DECODER, hevcIsOutput: false);
        }

        private static unsafe bool FindHevcTransform(Guid category, bool hevcIsOutput)
        {
            var hevc = new MFT_REGISTER_TYPE_INFO
            {
                guidMajorType = MFMediaType_Video,
                guidSubtype = MFVideoFormat_HEVC
            };

            IMFActivate** ppActivates = null;
            uint count = 0;
            HRESULT hr;
            try
            {
                hr = MFTEnumEx(
                    category,
                    EnumFlags,
                    hevcIsOutput ? null : &hevc,
                    hevcIsOutput ? &hevc : null,
                    &ppActivates,
                    &count);
            }
            catch (Exception ex) when (ex is DllNotFoundException or EntryPointNotFoundException)
            {
                return false;
            }

            // The activation objects are not used, only counted: each is released, then the array.
            if (ppActivates != null)
            {
                for (uint i = 0; i < count; ++i)
                {
                    ppActivates[i]->Release();
                }

                CoTaskMemFree(ppActivates);
            }

            return hr.SUCCEEDED && count > 0;
        }
    }

    /// <summary>
    /// The type argument that HeifCodecInfos passes to the probe (made of the two marker types
    /// below); the enumeration does not depend on it.
    /// </summary>
    internal sealed class NativeInteropFilter<T1, T2>
    {
    }

    internal sealed class NativeInteropDDT
    {
    }

    internal sealed class NativeInteropCR
    {
    }
}
