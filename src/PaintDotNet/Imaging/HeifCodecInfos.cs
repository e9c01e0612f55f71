using System;
using System.Runtime.InteropServices;

namespace PaintDotNet.Imaging
{
    internal static class HeifCodecInfos
    {
        /// <summary>
        /// A failed load is ignored and yields zero. This lets type initialization go on when
        /// mfplat.dll is missing.
        /// </summary>
        private static nint LoadMFPlatDll()
        {
            _ = NativeLibrary.TryLoad("mfplat.dll", typeof(HeifCodecInfos).Assembly, DllImportSearchPath.System32, out IntPtr hMFPlatDll);
            return hMFPlatDll;
        }
        /// <summary>
        /// Loads the DLL once, when the class is first used, so the native library is present
        /// before the codec probes run.
        /// </summary>
        private static readonly nint hMFPlatDLL = LoadMFPlatDll();

        /// <summary>
        /// The encoder and decoder probes run lazily and at most once, and only when the OS version
        /// check passes.
        /// </summary>
        public static MicrosoftStoreCodecInfo Heic { get; } =
            new MicrosoftStoreCodecInfo(
                Runtime.OSInfo.IsWin10v1809OrLater, // isSupported
                new[] { ".heic", ".heif", ".hif" }, // loadExtensions
                new[] { ".heic", ".heif", ".hif" }, // saveExtensions
                () =>
                {
                    // This fn will load mfplat.dll if it hasn't already been loaded, but if the app isn't installed, it
                    // will load but return false. In that case it shouldn't have a negative impact because we never use it.
                    return MFTHelpers.FindEncoder<NativeInteropFilter<NativeInteropDDT, NativeInteropCR>>(TerraFX.Interop.DirectX.DXGI_FORMAT.DXGI_FORMAT_R8G8B8A8_UNORM);
                },
                () =>
                {
                    return MFTHelpers.FindDecoder<NativeInteropFilter<NativeInteropDDT, NativeInteropCR>>(TerraFX.Interop.DirectX.DXGI_FORMAT.DXGI_FORMAT_R8G8B8A8_UNORM);
                },
                canBeInstalled: Runtime.OSInfo.IsWin10v1809OrLater,
                installUrl: "https://www.microsoft.com/p/hevc-video-extensions/9nmzlz57r3t7");

        /// <summary>
        /// The values 0 and 1 distinguish encoder from decoder.
        /// </summary>
        private enum CodecCategory : int
        {
            Encoder = 0,
            Decoder = 1
        }
    }
}
