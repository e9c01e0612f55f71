using System;
using System.Runtime.InteropServices;
using PaintDotNet.Interop;

namespace PaintDotNet.SystemLayer;

internal static partial class HeifCodecInfos
{
    /// <summary>
    /// Failure is ignored: the handle is simply zero.
    /// </summary>
    private static nint LoadMFPlatDll()
    {
        // If DLL can't be loaded successfully, Windows.Media.Imaging will throw appropriate TypeLoadException later.
        NativeLibrary.TryLoad("mfplat.dll", typeof(HeifCodecInfos).Assembly, DllImportSearchPath.System32, out IntPtr hMFPlatDLL);

        return hMFPlatDLL;
    }

    // We need to make sure that mfplat.dll gets loaded before attempting to use any APIs from Windows.Media.Imaging
    private static readonly nint hMFPlatDLL = LoadMFPlatDll();

    /// <summary>
    /// Decoding and encoding share the same three extensions, and availability is checked per
    /// category on demand.
    /// </summary>
    public static MicrosoftStoreCodecInfo Heic { get; } = new MicrosoftStoreCodecInfo(
        WindowsUtil.IsWin10v1809OrLater,
        [".heic", ".heif", ".hif"],
        [".heic", ".heif", ".hif"],
        () => IsCodecInstalled(CodecCategory.Decoder),
        () => IsCodecInstalled(CodecCategory.Encoder),
        WindowsUtil.IsWin10v1809OrLater,
        "https://www.microsoft.com/p/hevc-video-extensions/9nmzlz57r3t7");

    private enum CodecCategory
    {
        Encoder,
        Decoder,
    }
}
