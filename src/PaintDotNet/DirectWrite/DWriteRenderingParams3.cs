/*
 * Exposes the text rendering settings of a native DirectWrite rendering-params object through its
 * third interface version, as read-only properties. Each property takes a SelfHandle, calls one
 * native getter and returns the result. Nothing is cached, so every read is a fresh native call.
 * Enum results are cast by numeric value to managed enums, so each managed enum's values must
 * match the native ones. Static helpers build the wrapper or a proxy from a raw pointer, or from
 * QueryInterface, which yields null when the interface is missing.
 */
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using static System.Runtime.InteropServices.CallingConvention;
using static TerraFX.Interop.DirectX.DirectX;
using static TerraFX.Interop.Windows.IID;
using static TerraFX.Interop.Windows.Windows;
using HRESULT = System.Int32;
using BOOL = System.Boolean;

using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
namespace PaintDotNet.DirectWrite;
/// <inheritdoc/>
[ComObjectRefImpl<IDWriteRenderingParams3>]
internal class DWriteRenderingParams3
    : ComObjectRef,
        ITextRenderingParameters
{
    /// <summary>
    /// Initializes a <see cref="DWriteRenderingParams3"/> instance that wraps the specified unmanaged <see cref="IDWriteRenderingParams3"/> value.
    /// </summary>
    public unsafe DWriteRenderingParams3(IDWriteRenderingParams3* pObject) : base(pObject)
    {
    }
    /// <inheritdoc/>
    public unsafe float Gamma
    {
        get
        {
            using var self = AcquireSelfHandle();
            // The float is returned as the native object reports it, with no range check or
            // conversion.
            return self.pDWriteRenderingParams3->GetGamma();
        }
    }
    /// <inheritdoc/>
    public unsafe float EnhancedContrast
    {
        get
        {
            using var self = AcquireSelfHandle();
            return self.pDWriteRenderingParams3->GetEnhancedContrast();
        }
    }
    /// <inheritdoc/>
    public unsafe float GrayscaleEnhancedContrast
    {
        get
        {
            using var self = AcquireSelfHandle();
            // This is the grayscale counterpart of EnhancedContrast, read through its own native
            // getter.
            return self.pDWriteRenderingParams3->GetGrayscaleEnhancedContrast();
        }
    }
    /// <inheritdoc/>
    public unsafe float ClearTypeLevel
    {
        get
        {
            using var self = AcquireSelfHandle();
            return self.pDWriteRenderingParams3->GetClearTypeLevel();
        }
    }
    /// <inheritdoc/>
    public unsafe PixelGeometry PixelGeometry
    {
        get
        {
            using var self = AcquireSelfHandle();
            // The native pixel-geometry value maps to PixelGeometry by number alone.
            return (PixelGeometry)self.pDWriteRenderingParams3->GetPixelGeometry();
        }
    }
    /// <inheritdoc/>
    public unsafe TextRenderingMode RenderingMode
    {
        get
        {
            using var self = AcquireSelfHandle();
            // GetRenderingMode1 returns the newer DWRITE_RENDERING_MODE1 value, which is cast to
            // TextRenderingMode by number.
            return (TextRenderingMode)self.pDWriteRenderingParams3->GetRenderingMode1();
        }
    }
    /// <inheritdoc/>
    public unsafe GridFitMode GridFitMode
    {
        get
        {
            using var self = AcquireSelfHandle();
            // The grid-fit value is cast by number, so GridFitMode must mirror the native enum.
            return (GridFitMode)self.pDWriteRenderingParams3->GetGridFitMode();
        }
    }

    /// <summary>
    /// Properties dispose this handle through using so the wrapper stays reachable during each
    /// native getter.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected SelfHandle AcquireSelfHandle() => new SelfHandle(this);

    /// <summary>
    /// A ref struct handle cannot escape the property getter that created it.
    /// </summary>
    protected readonly ref struct SelfHandle
        : IDisposable
    {
        private readonly DWriteRenderingParams3 self;

        public unsafe IDWriteRenderingParams3* pDWriteRenderingParams3
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (IDWriteRenderingParams3*)self.DangerousGetNativeObjectNoAddRef();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(DWriteRenderingParams3 self)
        {
            // This throws if the wrapper was disposed, before the pointer is exposed.
            self.VerifyNotDisposed();
            this.self = self;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Dispose() => GC.KeepAlive(self);
    }

    internal static unsafe DWriteRenderingParams3 Create(IDWriteRenderingParams3* pObject)
    {
        return new DWriteRenderingParams3(pObject);
    }

    /// <summary>
    /// The ComPtr releases its reference when its scope ends; a failed query gives null.
    /// </summary>
    internal static unsafe DWriteRenderingParams3? TryCreate(IUnknown* pUnknown)
    {
        using ComPtr<IDWriteRenderingParams3> pObject = default;
        return pUnknown->QueryInterface(__uuidof<IDWriteRenderingParams3>(), (void**)pObject.GetAddressOf()).SUCCEEDED
            ? Create(pObject.Get())
            : null;
    }

    internal static unsafe IObjectRefProxy CreateProxy(IObjectRef innerRef, IDWriteRenderingParams3* pObject, ObjectRefProxyOptions proxyOptions)
    {
        return new Proxies.DWriteRenderingParams3Proxy(innerRef, pObject, proxyOptions);
    }

    /// <summary>
    /// This queries like TryCreate but returns a proxy around innerRef, or null when the interface
    /// is missing.
    /// </summary>
    internal static unsafe IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, ObjectRefProxyOptions proxyOptions)
    {
        using ComPtr<IDWriteRenderingParams3> pObject = default;
        return pUnknown->QueryInterface(__uuidof<IDWriteRenderingParams3>(), (void**)pObject.GetAddressOf()).SUCCEEDED
            ? CreateProxy(innerRef, pObject.Get(), proxyOptions)
            : null;
    }
}
