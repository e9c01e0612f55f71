namespace PaintDotNet.Clipboard;

/// <summary>
/// The clipboard's predefined format IDs as the readers name them (the same values as
/// <see cref="NativeDataFormats"/>).
/// </summary>
internal static class NativeMethods
{
    internal static class ClipboardFormatCode
    {
        public const uint EnhancedMetafile = (uint)NativeDataFormats.CF_ENHMETAFILE;
        public const uint FileDrop = (uint)NativeDataFormats.CF_HDROP;
    }
}
