namespace PaintDotNet.Native.LibPng;

/// <summary>
/// Which unknown chunks libpng keeps (png_set_keep_unknown_chunks' PNG_HANDLE_CHUNK_* values).
/// </summary>
internal enum LibPngHandleChunk
{
    AsDefault = 0,
    Never = 1,
    IfSafe = 2,
    Always = 3
}
