/*
 * Declares opaque, fixed-size value types for native DirectWrite objects, and managed wrapper
 * classes that each hold a typed pointer to one of them. The structs give only a byte size and a
 * single alignment field, so managed code can point at native memory without knowing its layout.
 * The wrapper classes build on one another through inheritance: the text renderer derives from the
 * pixel-snapping wrapper, and each class keeps its own pointer field.
 */
using System.Drawing;
using System.Runtime.InteropServices;

#region DirectWrite

namespace PaintDotNet.SystemLayer.Native.x64.DirectWrite
{
    /// <summary>
    /// Size makes the struct 104 bytes in total. The lone long field only sets 8-byte alignment, so
    /// the native members inside stay hidden.
    /// </summary>
    [Microsoft.VisualC.MiscellaneousBits(64), 
           System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Sequential, Size = 104, CharSet = global::System.Runtime.InteropServices.CharSet.Ansi), 
           Microsoft.VisualC.DebugInfoInPDB, System.Runtime.CompilerServices.NativeCppClass]
    internal struct CInlineObjectCcw
    {
        private long alignment;
    }

    [Microsoft.VisualC.MiscellaneousBits(64), 
           System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Sequential, Size = 104, CharSet = global::System.Runtime.InteropServices.CharSet.Ansi), 
           Microsoft.VisualC.DebugInfoInPDB, 
           System.Runtime.CompilerServices.NativeCppClass]
    internal struct CFontCollectionCcw
    {
        private long alignment;
    }
}

/// <summary>
/// These 8 bytes match one 64-bit pointer slot, and managed code reaches this type through pointers
/// such as m_pPixelSnapping.
/// </summary>
[Microsoft.VisualC.MiscellaneousBits(65), 
       System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Sequential, Size = 8, CharSet = global::System.Runtime.InteropServices.CharSet.Ansi), 
       Microsoft.VisualC.DebugInfoInPDB, System.Runtime.CompilerServices.NativeCppClass]
internal struct IDWritePixelSnapping
{
    private long alignment;
}

[Microsoft.VisualC.MiscellaneousBits(65), 
       System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Sequential, Size = 8, CharSet = global::System.Runtime.InteropServices.CharSet.Ansi), 
       Microsoft.VisualC.DebugInfoInPDB, System.Runtime.CompilerServices.NativeCppClass]
internal struct IDWriteFontFace
{
    private long alignment;
}

[Microsoft.VisualC.MiscellaneousBits(65), 
       System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Sequential, Size = 8, CharSet = global::System.Runtime.InteropServices.CharSet.Ansi), 
       Microsoft.VisualC.DebugInfoInPDB, System.Runtime.CompilerServices.NativeCppClass]
internal struct IDWriteNumberSubstitution
{
    private long alignment;
}

/// <summary>
/// Unlike the interface stubs, this struct is 28 bytes with an int field, which gives 4-byte
/// alignment instead of 8.
/// </summary>
[Microsoft.VisualC.MiscellaneousBits(65), 
       System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Sequential, Size = 28, CharSet = global::System.Runtime.InteropServices.CharSet.Ansi), 
       Microsoft.VisualC.DebugInfoInPDB, System.Runtime.CompilerServices.NativeCppClass]
internal struct DWRITE_GLYPH_METRICS
{
    private int alignment;
}

namespace PaintDotNet.SystemLayer.Native.x64.DirectWrite
{
    /// <summary>
    /// Adds a text-renderer pointer to the pixel-snapping pointer it inherits, so each instance
    /// carries at least two native interface pointers.
    /// </summary>
    internal class DWTextRenderer
        : DWPixelSnapping, PaintDotNet.DirectWrite.ITextRenderer
    {
        private unsafe global::IDWriteTextRenderer* m_pTextRenderer;
    }

    internal class DWPixelSnapping
        : DWObject, PaintDotNet.DirectWrite.IPixelSnapping
    {
        private unsafe global::IDWritePixelSnapping* m_pPixelSnapping;
    }

    internal class DWFontFace
        : DWObject, PaintDotNet.DirectWrite.IFontFace
    {
        private unsafe global::IDWriteFontFace* m_pFontFace;
    }

    internal class DWNumberSubstitution
        : DWObject, PaintDotNet.DirectWrite.INumberSubstitution
    {
        private unsafe global::IDWriteNumberSubstitution* m_pNumberSubstitution;
    }
}
#endregion // DirectWrite
