namespace PaintDotNet.Reflection
{
    // Imported by four imaging proxies, which use no member of it; declared so the import resolves.
}

// Imported by Direct2D wrappers and PdnToolStrip, which use no member of them yet.

namespace PaintDotNet.Primitives
{
}

namespace PaintDotNet.Direct2D1.Primitives
{
}

namespace PaintDotNet.Numerics
{
    /// <summary>Imported with <c>using static</c> by the SVG wrappers, which call none of its members yet.</summary>
    internal static class UnsafeNumericCasts
    {
    }
}

// Imported by D2D1CommandList.cs.
namespace PaintDotNet.Direct2D1.Specialized
{
}

// Imported by D2D1LinearGradientBrush.cs and D2D1OffsetTransform.cs.
namespace PaintDotNet.Direct2D1.Styles
{
}

namespace PaintDotNet
{
    /// <summary>Imported with <c>using static</c> by WICBitmapSource.cs, which calls none of its members.</summary>
    internal static class NativeConstructs
    {
    }
}

// Imported by CD2D1BrushCcw.cs, which uses no member of it yet.
namespace PaintDotNet.Direct2D1.Effects.Builtin
{
}

// Imported by CD2D1TransformGraphCcw.g.cs, which uses no member of them yet.
namespace PaintDotNet.Collections.Pooled
{
}

namespace PaintDotNet.Primitives.Immutable
{
}

namespace PaintDotNet.ComponentModel
{
    /// <summary>Imported with <c>using static</c> by CD2D1TransformGraphCcw.g.cs, which calls none of its members.</summary>
    internal static class __PointerToolkit
    {
    }
}

namespace PaintDotNet
{
    /// <summary>Imported with <c>using static</c> by CD2D1SpriteBatchCCW.cs, which calls none of its members.</summary>
    internal static class NativeConversions
    {
    }
}

namespace System.Text.Unicode
{
    /// <summary>
    /// Imported with <c>using static</c> by CWICBitmapDecoderCcw.cs, which calls none of its
    /// members; the runtime keeps its own UTF-16 helpers internal, so the import needs this name.
    /// </summary>
    internal static class Utf16
    {
    }
}
