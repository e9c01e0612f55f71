/*
 * Wraps a native glyph-run analysis so callers can read its alpha texture's bounds, fill a caller
 * buffer with that texture, and get the parameters for blending it. Each instance method first
 * takes a SelfHandle, which throws if the wrapper is disposed and exposes the native pointer
 * without adding a reference. The handle keeps the wrapper reachable until its using scope ends,
 * so the wrapper cannot be collected while the raw pointer is in use. The static Create and
 * CreateProxy wrap a pointer directly; TryCreate and TryCreateProxy first ask the object for the
 * interface and return null when it is not there.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.DirectWrite;

/// <summary>
/// Wraps a native IDWriteGlyphRunAnalysis: the alpha coverage of one glyph run, as an aliased
/// or a ClearType texture.
/// </summary>
[ComObjectRefImpl<IDWriteGlyphRunAnalysis>]
internal unsafe class DWriteGlyphRunAnalysis
    : ComObjectRef,
      IGlyphRunAnalysis
{
    public DWriteGlyphRunAnalysis(IDWriteGlyphRunAnalysis* pObject)
        : base((IUnknown*)pObject)
    {
    }

    public RectInt32 GetAlphaTextureBounds(GlyphRunAnalysisTextureType textureType)
    {
        using var self = AcquireSelfHandle();

        RECT bounds;
        // The managed texture type is cast straight to DWRITE_TEXTURE_TYPE, so the cast relies on
        // both enums sharing values; a failing HRESULT becomes an exception.
        self.pDWriteGlyphRunAnalysis->GetAlphaTextureBounds((DWRITE_TEXTURE_TYPE)textureType, &bounds).ThrowOnError();
        return RectInt32.FromEdges(bounds.left, bounds.top, bounds.right, bounds.bottom);
    }

    /// <summary>
    /// The buffer size passed to the native call is the length of alphaValues, so the native
    /// call fails when it is smaller than the bounds need.
    /// </summary>
    public void CreateAlphaTexture(GlyphRunAnalysisTextureType textureType, RectInt32 textureBounds, ExtentPtr<byte> alphaValues)
    {
        using var self = AcquireSelfHandle();

        // The bounds arrive as position and size and are turned back into edges, e.g. X 2, Y 3,
        // Width 8, Height 4 gives left 2, top 3, right 10, bottom 7.
        RECT bounds = new RECT
        {
            left = textureBounds.X,
            top = textureBounds.Y,
            right = textureBounds.X + textureBounds.Width,
            bottom = textureBounds.Y + textureBounds.Height
        };

        // The buffer's pointer and length are passed for the duration of this call only, and a
        // failing HRESULT is thrown.
        self.pDWriteGlyphRunAnalysis->CreateAlphaTexture(
            (DWRITE_TEXTURE_TYPE)textureType,
            &bounds,
            alphaValues.Ptr,
            (uint)alphaValues.Length).ThrowOnError();
    }

    /// <summary>
    /// IDWriteGlyphRunAnalysis::GetAlphaBlendParams, called through its vtable slot: the gamma,
    /// enhanced contrast and ClearType level to blend this run's texture with.
    /// </summary>
    public GlyphRunAlphaBlendParameters GetAlphaBlendParameters(ITextRenderingParameters renderingParameters)
    {
        using var self = AcquireSelfHandle();

        using ComPtr<IDWriteRenderingParams> spParams = default;
        // Gets the native rendering-params pointer from the managed wrapper; spParams releases it
        // when the method returns, and a failure throws before the native call.
        ComObject.GetIUnknown(renderingParameters, spParams.GetAddressOf()).ThrowOnError();

        float gamma;
        float enhancedContrast;
        float clearTypeLevel;
        // The function pointer's signature must match the native method exactly: the object first,
        // then the params, then the three float outputs, returning an int HRESULT that is checked
        // before the floats are used.
        var pObject = self.pDWriteGlyphRunAnalysis;
        ((HRESULT)((delegate* unmanaged[MemberFunction]<IDWriteGlyphRunAnalysis*, IDWriteRenderingParams*, float*, float*, float*, int>)(pObject->lpVtbl[5]))(
            pObject,
            spParams.Get(),
            &gamma,
            &enhancedContrast,
            &clearTypeLevel)).ThrowOnError();

        return new GlyphRunAlphaBlendParameters(gamma, enhancedContrast, clearTypeLevel);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected SelfHandle AcquireSelfHandle()
    {
        // Constructing the handle is what throws when this wrapper is already disposed.
        return new SelfHandle(this);
    }

    internal static DWriteGlyphRunAnalysis Create(IDWriteGlyphRunAnalysis* pObject)
    {
        return new DWriteGlyphRunAnalysis(pObject);
    }

    /// <summary>
    /// Returns null when the interface is not supported.
    /// </summary>
    internal static DWriteGlyphRunAnalysis? TryCreate(IUnknown* pUnknown)
    {
        using ComPtr<IDWriteGlyphRunAnalysis> spObject = default;
        // spObject holds the reference QueryInterface adds and releases it on return, after Create
        // has built the wrapper.
        return pUnknown->QueryInterface(__uuidof<IDWriteGlyphRunAnalysis>(), (void**)spObject.GetAddressOf()).SUCCEEDED
            ? Create(spObject.Get())
            : null;
    }

    internal static IObjectRefProxy CreateProxy(IObjectRef innerRef, IDWriteGlyphRunAnalysis* pObject, ObjectRefProxyOptions proxyOptions)
    {
        return new Proxies.DWriteGlyphRunAnalysisProxy(innerRef, pObject, proxyOptions);
    }

    internal static IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, ObjectRefProxyOptions proxyOptions)
    {
        using ComPtr<IDWriteGlyphRunAnalysis> spObject = default;
        return pUnknown->QueryInterface(__uuidof<IDWriteGlyphRunAnalysis>(), (void**)spObject.GetAddressOf()).SUCCEEDED
            ? CreateProxy(innerRef, spObject.Get(), proxyOptions)
            : null;
    }

    /// <summary>
    /// A ref struct, so it can only live on the stack inside the method that took it and cannot
    /// outlive the call.
    /// </summary>
    protected readonly ref struct SelfHandle
    {
        private readonly DWriteGlyphRunAnalysis self;

        public IDWriteGlyphRunAnalysis* pDWriteGlyphRunAnalysis
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (IDWriteGlyphRunAnalysis*)this.self.DangerousGetNativeObjectNoAddRef();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(DWriteGlyphRunAnalysis self)
        {
            self.VerifyNotDisposed();
            this.self = self;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Dispose()
        {
            // Ends the span in which the wrapper must stay reachable; nothing is released here.
            GC.KeepAlive(this.self);
        }
    }
}
