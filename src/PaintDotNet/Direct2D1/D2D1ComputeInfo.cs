/*
 * Wraps a native Direct2D compute-info object so callers can set its compute shader, its constant
 * buffer and its resource textures. Each setter first takes a SelfHandle, which rejects a disposed
 * wrapper and keeps it reachable. It then pins its arguments, enters the factory lock only around
 * the native call, and turns a failed HRESULT into an exception. TryCreate and TryCreateProxy
 * query an IUnknown for the compute-info interface and return null instead of throwing when the
 * query fails.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Direct2D1;

[ComObjectRefImpl<ID2D1ComputeInfo>]
internal unsafe class D2D1ComputeInfo
    : D2D1RenderInfo,
        IComputeInfo
{
    public D2D1ComputeInfo(TerraFX.Interop.DirectX.ID2D1ComputeInfo* pObject)
        : base((ID2D1RenderInfo*)pObject)
    {
    }

    public void SetComputeShader(in ShaderID shaderID)
    {
        using var selfHandle = AcquireSelfHandle();

        // The pinned ShaderID is handed to the native call as a Guid pointer, so its layout has to
        // match a Guid.
        fixed (ShaderID* pShaderID = &shaderID)
        {
            using (EnterFactoryLock())
            {
                HRESULT result = selfHandle.pD2D1ComputeInfo->SetComputeShader((Guid*)pShaderID);
                HRESULTExtensions.ThrowOnError(result);
            }
        }
    }

    public void SetComputeShaderConstantBuffer(ReadOnlySpan<byte> buffer)
    {
        using var selfHandle = AcquireSelfHandle();

        // For an empty span the pinned reference is null, so the native call receives a null
        // pointer with a length of 0.
        fixed (byte* pBuffer = &buffer.GetPinnableReference())
        {
            using (EnterFactoryLock())
            {
                HRESULT result = selfHandle.pD2D1ComputeInfo->SetComputeShaderConstantBuffer(
                    pBuffer,
                    (uint)buffer.Length);

                HRESULTExtensions.ThrowOnError(result);
            }
        }
    }

    public void SetResourceTexture(
        int textureIndex,
        IResourceTexture resourceTexture)
    {
        using var selfHandle = AcquireSelfHandle();

        ComPtr<ID2D1ResourceTexture> pD2D1ResourceTexture = default;

        try
        {
            // The native texture pointer is taken from the managed object before the lock is
            // entered; if this throws, the finally still disposes the ComPtr.
            ComObject.GetIUnknown(resourceTexture, &pD2D1ResourceTexture).ThrowOnError();

            using (EnterFactoryLock())
            {
                // checked turns a negative index into an OverflowException instead of letting it
                // wrap, e.g. -1 would otherwise become 4294967295.
                HRESULT result = selfHandle.pD2D1ComputeInfo->SetResourceTexture(
                    checked((uint)textureIndex),
                    pD2D1ResourceTexture);

                result.ThrowOnError();
            }
        }
        finally
        {
            // Disposes the ComPtr whether or not the native call succeeded.
            pD2D1ResourceTexture.Dispose();
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected SelfHandle AcquireSelfHandle() => new(this);

    internal static D2D1ComputeInfo Create(TerraFX.Interop.DirectX.ID2D1ComputeInfo* pObject)
    {
        return new D2D1ComputeInfo(pObject);
    }

    internal static D2D1ComputeInfo TryCreate(TerraFX.Interop.Windows.IUnknown* pUnknown)
    {
        using ComPtr<ID2D1ComputeInfo> pComputeInfo = default;
        // The using releases the reference added by QueryInterface when the method returns, after
        // Create has already been given the raw pointer.
        HRESULT hr = pUnknown->QueryInterface(
            TerraFX.Interop.Windows.Windows.__uuidof<ID2D1ComputeInfo>(),
            (void**)pComputeInfo.GetAddressOf());
        return hr.SUCCEEDED ? Create(pComputeInfo.Get()) : null;
    }

    internal static IObjectRefProxy CreateProxy(
        IObjectRef innerRef,
        TerraFX.Interop.DirectX.ID2D1ComputeInfo* pObject,
        ObjectRefProxyOptions proxyOptions)
    {
        return new Proxies.D2D1ComputeInfoProxy(innerRef, pObject, proxyOptions);
    }

    internal static IObjectRefProxy TryCreateProxy(
        IObjectRef innerRef,
        TerraFX.Interop.Windows.IUnknown* pUnknown,
        ObjectRefProxyOptions proxyOptions)
    {
        using ComPtr<ID2D1ComputeInfo> pComputeInfo = default;
        HRESULT hr = pUnknown->QueryInterface(
            TerraFX.Interop.Windows.Windows.__uuidof<ID2D1ComputeInfo>(),
            (void**)pComputeInfo.GetAddressOf());
        return hr.SUCCEEDED ? CreateProxy(innerRef, pComputeInfo.Get(), proxyOptions) : null;
    }

    void IComputeInfo.SetComputeShader(in ShaderID shaderID)
    {
        SetComputeShader(in shaderID);
    }

    /// <summary>
    /// Scope guard for one call: construction fails on a disposed wrapper, and Dispose keeps the
    /// wrapper reachable until the end of the using scope, since the raw pointer it hands out
    /// carries no reference of its own.
    /// </summary>
    protected readonly ref struct SelfHandle : IDisposable
    {
        private readonly D2D1ComputeInfo self;

        public ID2D1ComputeInfo* pD2D1ComputeInfo
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (ID2D1ComputeInfo*)self.DangerousGetNativeObjectNoAddRef();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(D2D1ComputeInfo self)
        {
            self.VerifyNotDisposed();
            this.self = self;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Dispose() => GC.KeepAlive(self);
    }
}
