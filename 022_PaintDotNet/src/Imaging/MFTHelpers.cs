using TerraFX.Interop.DirectX;

namespace PaintDotNet.Imaging
{
    /// <summary>
    /// STAND-IN (Windows-only engine): the Media Foundation transform probe that HeifCodecInfos asks
    /// whether an encoder or decoder (the Store's HEVC codec) is installed for a pixel format. On
    /// Windows it enumerates the installed Media Foundation transforms; this build does not, and
    /// answers that the codec is not installed, so the HEIC file type reports its codec missing.
    /// </summary>
    internal static class MFTHelpers
    {
        public static bool FindEncoder<TFilter>(DXGI_FORMAT format)
        {
            return false;
        }

        public static bool FindDecoder<TFilter>(DXGI_FORMAT format)
        {
            return false;
        }
    }

    /// <summary>
    /// The type argument of the MFTHelpers probe (a filter over the enumerated transforms, made of
    /// the two marker types below); the stand-in probe does not read it.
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
