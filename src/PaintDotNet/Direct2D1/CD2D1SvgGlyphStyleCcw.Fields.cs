/*
 * Holds the per-instance state of a COM wrapper that presents a managed ISvgGlyphStyle as an
 * ID2D1SvgGlyphStyle: two vtable pointers, the controlling outer IUnknown, a GC handle to the
 * managed object, a dispose flag and a reference count. The two vtables and the offset of the
 * second vtable pointer are built once and shared by every instance.
 */
using System.Runtime.CompilerServices;
using System.Diagnostics.CodeAnalysis;
using PaintDotNet.Interop;
using PaintDotNet.Runtime;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

// Auto-generated COM Callable Wrapper (CCW) implementation
namespace PaintDotNet.Direct2D1;

unsafe partial struct CD2D1SvgGlyphStyleCcw
{
    private struct GeneratedFields
    {
        public ID2D1SvgGlyphStyle.Vtbl<CD2D1SvgGlyphStyleCcw>* vtbl;
        /// <summary>
        /// Native calls through this vtable pass this field's address as their this pointer, so
        /// GetThisFromInternalIUnknownThis subtracts its offset to get back to the struct.
        /// </summary>
        public IUnknown.Vtbl<CD2D1SvgGlyphStyleCcw>* vtblInternalIUnknown;
        public IUnknown* pUnkOuter;
        public GCHandleT<ISvgGlyphStyle> objectHandle;
        public bool disposeObject;
        public int refCount;
    }

#pragma warning disable CS0169
#pragma warning disable CS0414
    private GeneratedFields generatedFields;
#pragma warning restore CS0414
#pragma warning restore CS0169

    private static readonly ID2D1SvgGlyphStyle.Vtbl<CD2D1SvgGlyphStyleCcw>* vtblStatic = CreateVtbl();

    private static readonly IUnknown.Vtbl<CD2D1SvgGlyphStyleCcw>* vtblStaticInternalIUnknown = CreateVtblInternalIUnknown();

    private static readonly long offsetof_vtblInternalIUnknown = GetOffsetOfVtblInternalIUnknown();
}
