/*
 * Declares opaque value types that only reserve the byte size and alignment of native types, so
 * managed code can hold pointers to them, embed them in other structs, or pass them to native
 * calls without knowing their fields. Each struct uses sequential layout with an explicit Size and
 * has one private field. That field's type, int or long, sets the alignment to 4 or 8 bytes. The
 * types share no state and need no call order, since none has methods. The bytes beyond the field
 * have no names, so any meaning they carry is defined outside managed code.
 */
#nullable disable

using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

#pragma warning disable CS0169 // The field '...' is never used

/// <summary>
/// Size 320 reserves 320 bytes per instance. The long field gives 8-byte alignment, and 320 divides
/// evenly by 8 (40 × 8), so an array of these has a stride of exactly 320 with no tail padding.
/// UnsafeValueType tells the runtime that the type may hold a buffer that can overflow, which lets
/// the JIT add stack overrun checks around locals of this type.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 320)]
[NativeCppClass]
[UnsafeValueType]
internal struct DXGI_ADAPTER_DESC3
{
    /// <summary>
    /// The field sits at offset 0 and covers only the first 8 of the 320 bytes. Because nothing
    /// names the rest, reading any other part means taking the struct's address and using pointer
    /// arithmetic in unsafe code.
    /// </summary>
    long alignment;
}

/// <summary>
/// Unlike most descriptor structs here, this one has NativeCppClass but not UnsafeValueType, so no
/// stack overrun checks are requested for locals of this 16-byte type.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
internal struct DXGI_MAPPED_RECT
{
    /// <summary>
    /// CS0169 is disabled near the top of the file with no matching restore, so the warning stays
    /// off for every field down to the end of the file, including fields added later.
    /// </summary>
    long alignment;
}

/// <summary>
/// The struct is 96 bytes with 8-byte alignment, and default(DXGI_OUTPUT_DESC) yields 96 zero
/// bytes. That zeroed value is what a caller holds until something writes into the instance.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 96)]
[NativeCppClass]
[UnsafeValueType]
internal struct DXGI_OUTPUT_DESC
{
    long alignment;
}

[StructLayout(LayoutKind.Sequential, Size = 32)]
[NativeCppClass]
internal struct DXGI_PRESENT_PARAMETERS
{
    long alignment;
}

/// <summary>
/// Here the declared Size equals the width of the long field, so the struct is exactly that one
/// 8-byte value with no padding at all.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct DXGI_SHARED_RESOURCE
{
    long alignment;
}

/// <summary>
/// The field is an int, which gives 4-byte alignment. 20 is a multiple of 4 but not of 8 (20 / 8 =
/// 2.5). With a long field, the second element of an array would start at offset 20, which is not
/// an 8-byte boundary. Keep this field an int unless the Size changes to a multiple of 8.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 20)]
[NativeCppClass]
[UnsafeValueType]
internal struct DXGI_SURFACE_DESC
{
    int alignment;
}

[StructLayout(LayoutKind.Sequential, Size = 72)]
[NativeCppClass]
[UnsafeValueType]
internal struct DXGI_SWAP_CHAIN_DESC
{
    long alignment;
}

/// <summary>
/// 48 is divisible by 8, so the size alone does not force the int field here. The int keeps
/// alignment at 4 bytes, which matters when this struct is embedded in another sequential struct:
/// it may then start on any 4-byte boundary instead of being padded to the next multiple of 8.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 48)]
[NativeCppClass]
[UnsafeValueType]
internal struct DXGI_SWAP_CHAIN_DESC1
{
    int alignment;
}

/// <summary>
/// This has the same shape as DXGI_SURFACE_DESC: 20 bytes, int field, 4-byte alignment. The two are
/// still distinct types, and a pointer to one does not convert implicitly to a pointer to the
/// other.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 20)]
[NativeCppClass]
[UnsafeValueType]
internal struct DXGI_SWAP_CHAIN_FULLSCREEN_DESC
{
    int alignment;
}

/// <summary>
/// The struct is 64 bytes with 8-byte alignment, and 64 / 8 = 8, so arrays have no padding. It is
/// not marked UnsafeValueType, so locals get no extra overrun checks.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 64)]
[NativeCppClass]
internal struct EHExceptionRecord
{
    long alignment;
}

/// <summary>
/// Size 4 equals the width of the int field, so each of the H-prefixed structs that follow is
/// exactly one 4-byte value. They are separate types with identical layout, so code that mixes up
/// an HWND__* and an HDC__* fails to compile unless it uses an explicit cast.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal struct HBITMAP__
{
    int alignment;
}

[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal struct HDC__
{
    int alignment;
}

[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal struct HICON__
{
    int alignment;
}

[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal struct HINSTANCE__
{
    int alignment;
}

[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal struct HMONITOR__
{
    int alignment;
}

[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal struct HPALETTE__
{
    int alignment;
}

[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal struct HWND__
{
    int alignment;
}

/// <summary>
/// From here on, every struct is 8 bytes, aligned to 8, and differs from the others only in its
/// name. Sequential layout with a single long means each instance is laid out exactly like one
/// 64-bit integer.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ICLRRuntimeHost
{
    long alignment;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ICorRuntimeHost
{
    long alignment;
}

/// <summary>
/// ID2D1Bitmap and ID2D1Bitmap1 have the same layout, but C# structs cannot inherit from each
/// other. Turning a pointer to one into a pointer to the other therefore always needs an explicit
/// cast, and no conversion is checked at run time.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ID2D1Bitmap
{
    long alignment;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ID2D1Bitmap1
{
    long alignment;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ID2D1BitmapBrush
{
    long alignment;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ID2D1BitmapBrush1
{
    long alignment;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ID2D1BitmapRenderTarget
{
    long alignment;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ID2D1BlendTransform
{
    long alignment;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ID2D1BorderTransform
{
    long alignment;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ID2D1BoundsAdjustmentTransform
{
    long alignment;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ID2D1Brush
{
    long alignment;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ID2D1ColorContext
{
    long alignment;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ID2D1CommandList
{
    long alignment;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ID2D1ConcreteTransform
{
    long alignment;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ID2D1DCRenderTarget
{
    long alignment;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ID2D1Device
{
    long alignment;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ID2D1Device1
{
    long alignment;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ID2D1Device2
{
    long alignment;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ID2D1DeviceContext
{
    long alignment;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ID2D1DeviceContext1
{
    long alignment;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ID2D1DeviceContext2
{
    long alignment;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ID2D1DeviceContext3
{
    long alignment;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ID2D1DeviceContext4
{
    long alignment;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ID2D1DeviceContext5
{
    long alignment;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ID2D1DrawInfo
{
    long alignment;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ID2D1DrawingStateBlock
{
    long alignment;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ID2D1DrawingStateBlock1
{
    long alignment;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ID2D1Effect
{
    long alignment;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ID2D1EffectContext
{
    long alignment;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ID2D1EllipseGeometry
{
    long alignment;
}

/// <summary>
/// The numbered variants (ID2D1Factory, ID2D1Factory1, and similar pairs throughout) are unrelated
/// types to the compiler. Identical Size and field type are the only things that keep their layouts
/// in step.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ID2D1Factory
{
    long alignment;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ID2D1Factory1
{
    long alignment;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ID2D1GdiInteropRenderTarget
{
    long alignment;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ID2D1Geometry
{
    long alignment;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ID2D1GeometryGroup
{
    long alignment;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ID2D1GeometryRealization
{
    long alignment;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ID2D1GeometrySink
{
    long alignment;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ID2D1GradientStopCollection
{
    long alignment;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ID2D1GradientStopCollection1
{
    long alignment;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ID2D1HwndRenderTarget
{
    long alignment;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ID2D1Image
{
    long alignment;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ID2D1ImageBrush
{
    long alignment;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ID2D1ImageSource
{
    long alignment;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ID2D1ImageSourceFromWic
{
    long alignment;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ID2D1Layer
{
    long alignment;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ID2D1LinearGradientBrush
{
    long alignment;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ID2D1Mesh
{
    long alignment;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ID2D1Multithread
{
    long alignment;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ID2D1OffsetTransform
{
    long alignment;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ID2D1PathGeometry
{
    long alignment;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ID2D1PathGeometry1
{
    long alignment;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ID2D1Properties
{
    long alignment;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ID2D1RadialGradientBrush
{
    long alignment;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ID2D1RectangleGeometry
{
    long alignment;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ID2D1RenderInfo
{
    long alignment;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ID2D1RenderTarget
{
    long alignment;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ID2D1Resource
{
    long alignment;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ID2D1RoundedRectangleGeometry
{
    long alignment;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ID2D1SimplifiedGeometrySink
{
    long alignment;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ID2D1SolidColorBrush
{
    long alignment;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ID2D1StrokeStyle
{
    long alignment;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ID2D1StrokeStyle1
{
    long alignment;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ID2D1SvgDocument
{
    long alignment;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ID2D1SvgElement
{
    long alignment;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ID2D1TessellationSink
{
    long alignment;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ID2D1Transform
{
    long alignment;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ID2D1TransformGraph
{
    long alignment;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ID2D1TransformNode
{
    long alignment;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ID2D1TransformedGeometry
{
    long alignment;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ID2D1TransformedImageSource
{
    long alignment;
}

/// <summary>
/// In unsafe code, pointer arithmetic on an ID3D11Device* steps by this struct's 8-byte size, so p
/// + 1 lands 8 bytes past p. Changing Size here would silently change that stride wherever such
/// pointers are indexed.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ID3D11Device
{
    /// <summary>
    /// Changing this long to an int would drop the alignment to 4 while Size still reserved 8
    /// bytes. Any sequential struct embedding this type could then shift its later fields by 4
    /// bytes.
    /// </summary>
    long alignment;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ID3D11DeviceChild
{
    long alignment;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ID3D11DeviceContext
{
    long alignment;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct IDWriteFactory
{
    long alignment;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct IDWriteFont
{
    long alignment;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct IDWriteFontCollection
{
    long alignment;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct IDWriteFontFamily
{
    long alignment;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct IDWriteFontList
{
    long alignment;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct IDWriteGdiInterop
{
    long alignment;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct IDWriteInlineObject
{
    long alignment;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct IDWriteLocalizedStrings
{
    long alignment;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct IDWriteRenderingParams
{
    long alignment;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct IDWriteTextFormat
{
    long alignment;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct IDWriteTextLayout
{
    long alignment;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct IDWriteTextRenderer
{
    long alignment;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct IDWriteTypography
{
    long alignment;
}

/// <summary>
/// The IDXGIAdapter through IDXGIAdapter4 structs are five separate 8-byte types. Adding a field to
/// any one of them would push its size past the declared 8 and break agreement with the others.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct IDXGIAdapter
{
    long alignment;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct IDXGIAdapter1
{
    long alignment;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct IDXGIAdapter2
{
    long alignment;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct IDXGIAdapter3
{
    long alignment;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct IDXGIAdapter4
{
    long alignment;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct IDXGIDevice
{
    long alignment;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct IDXGIDevice1
{
    long alignment;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct IDXGIDeviceSubObject
{
    long alignment;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct IDXGIFactory
{
    long alignment;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct IDXGIFactory1
{
    long alignment;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct IDXGIFactory2
{
    long alignment;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct IDXGIFactory3
{
    long alignment;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct IDXGIFactory4
{
    long alignment;
}

/// <summary>
/// The 8-byte size and long alignment apply here too; default(IDXGIKeyedMutex) is eight zero bytes
/// and carries no further meaning in managed code.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct IDXGIKeyedMutex
{
    long alignment;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct IDXGIObject
{
    long alignment;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct IDXGIOutput
{
    long alignment;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct IDXGISurface
{
    long alignment;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct IDXGISwapChain
{
    long alignment;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct IDXGISwapChain1
{
    long alignment;
}

/// <summary>
/// IEnumString and IEnumUnknown follow the same 8-byte, long-aligned pattern. Treat them only as
/// fixed-size placeholders, since their contents cannot be reached through any managed member.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct IEnumString
{
    long alignment;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct IEnumUnknown
{
    long alignment;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct IErrorLog
{
    long alignment;
}

/// <summary>
/// This is the last declaration. A new opaque type should copy the same pattern: sequential layout,
/// the native size in Size, NativeCppClass (plus UnsafeValueType where overrun checks are wanted),
/// and one private field whose type gives the alignment the native side expects. Use int for 4
/// bytes and long for 8, and make sure the Size is a multiple of that alignment.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct IPropertyBag2
{
    long alignment;
}
