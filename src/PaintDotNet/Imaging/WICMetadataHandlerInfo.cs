/*
 * Wraps native WIC metadata handler info. It exposes whether the handler needs a fixed size or the
 * full stream, whether it supports padding, its metadata format and the container formats it
 * handles. It derives from WICComponentInfo, passing the same pointer cast to the component info
 * interface. The flags and metadata format are read from native code on each access. The container
 * format list is fetched once, by a size query followed by a fill call, and then cached. Factories
 * and the SelfHandle guard follow the same pattern as the other WIC wrappers.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging.Proxies;
using PaintDotNet.Interop;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;
using PointF = System.Drawing.PointF;
using RectangleF = System.Drawing.RectangleF;

namespace PaintDotNet.Imaging;

[ComObjectRefImpl<IWICMetadataHandlerInfo>]
internal unsafe partial class WICMetadataHandlerInfo(IWICMetadataHandlerInfo* pObject)
     : WICComponentInfo((IWICComponentInfo*)pObject), IMetadataHandlerInfo
{
    /// <summary>
    /// Cache for ContainerFormats, filled on the first successful read and reused afterwards.
    /// </summary>
    private IReadOnlyList<ContainerFormat>? containerFormats;
    private string? deviceManufacturer;

    /// <summary>
    /// This flag and the next two are fetched from the native handler info on every read, with no
    /// caching.
    /// </summary>
    public bool RequiresFixedSize
    {
        get
        {
            using var self = AcquireSelfHandle();
            BOOL value;
            self.pWICMetadataHandlerInfo->DoesRequireFixedSize(&value)
                .ThrowOnError();
            return value;
        }
    }

    public bool RequiresFullStream
    {
        get
        {
            using var self = AcquireSelfHandle();
            BOOL value;
            self.pWICMetadataHandlerInfo->DoesRequireFullStream(&value)
                .ThrowOnError();
            return value;
        }
    }

    public bool SupportsPadding
    {
        get
        {
            using var self = AcquireSelfHandle();
            BOOL value;
            self.pWICMetadataHandlerInfo->DoesSupportPadding(&value)
                .ThrowOnError();
            return value;
        }
    }

    public IReadOnlyList<ContainerFormat> ContainerFormats
    {
        get
        {
            // Acquired even when the list is cached, so reading ContainerFormats on a disposed
            // wrapper still throws.
            using var self = AcquireSelfHandle();

            if (this.containerFormats is null)
            {
                uint countRequired;
                // Size query: a zero-capacity call with a null buffer only reports how many GUIDs
                // are needed.
                self.pWICMetadataHandlerInfo->GetContainerFormats(0, null, &countRequired)
                    .ThrowOnError();

                if (countRequired == 0)
                {
                    // No container formats gives an empty collection and skips the fill call
                    // entirely.
                    this.containerFormats = [];
                }
                else
                {
                    var containerFormats = new ContainerFormat[(int)countRequired];

                    // Pinning keeps the array from moving while native code writes into it. The
                    // ContainerFormat pointer is passed as Guid*, so each element must be laid out
                    // as one 16-byte GUID.
                    fixed (ContainerFormat* pContainerFormats = containerFormats)
                    {                       
                        uint actual;

                        self.pWICMetadataHandlerInfo->GetContainerFormats(
                            countRequired,
                            (Guid*)pContainerFormats,
                            &actual)
                            .ThrowOnError();

                        // The fill call must return exactly the reported count. For example, 3
                        // from the size query and 2 here throws instead of caching a list whose
                        // last entry was never written.
                        if (countRequired != actual)
                        {
                            throw new InternalErrorException();
                        }
                    }

                    // Assigned only after both calls succeed, so a thrown error leaves the cache
                    // null and the next read retries.
                    this.containerFormats = containerFormats;
                }
            }

            return this.containerFormats;
        }
    }

    public MetadataFormat MetadataFormat
    {
        get
        {
            using var self = AcquireSelfHandle();
            Guid value;
            self.pWICMetadataHandlerInfo->GetMetadataFormat(&value)
                .ThrowOnError();
            // Same GUID reinterpretation as the container formats, here into a MetadataFormat;
            // BitCast needs matching sizes.
            return Unsafe.BitCast<Guid, MetadataFormat>(value);
        }
    }

    internal static WICMetadataHandlerInfo Create(IWICMetadataHandlerInfo* pObject)
    {
        return new WICMetadataHandlerInfo(pObject);
    }

    internal static WICMetadataHandlerInfo? TryCreate(IUnknown* pUnknown)
    {
        using ComPtr<IWICMetadataHandlerInfo> spObject = default;
        HRESULT hr = pUnknown->QueryInterface(__uuidof<IWICMetadataHandlerInfo>(), (void**)spObject.GetAddressOf());
        return hr.SUCCEEDED ? Create(spObject.Get()) : null;
    }

    internal static IObjectRefProxy CreateProxy(IObjectRef innerRef, IWICMetadataHandlerInfo* pObject, ObjectRefProxyOptions proxyOptions)
    {
        return new WICMetadataHandlerInfoProxy(innerRef, pObject, proxyOptions);
    }

    internal static IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, ObjectRefProxyOptions proxyOptions)
    {
        using ComPtr<IWICMetadataHandlerInfo> spObject = default;
        HRESULT hr = pUnknown->QueryInterface(__uuidof<IWICMetadataHandlerInfo>(), (void**)spObject.GetAddressOf());
        return hr.SUCCEEDED ? CreateProxy(innerRef, spObject.Get(), proxyOptions) : null;
    }

    #region Self

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected SelfHandle AcquireSelfHandle() => new(this);

    protected readonly ref struct SelfHandle
        : IDisposable
    {
        private readonly WICMetadataHandlerInfo self;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(WICMetadataHandlerInfo self)
        {
            self.VerifyNotDisposed();
            this.self = self;
        }

        public IWICMetadataHandlerInfo* pWICMetadataHandlerInfo
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (IWICMetadataHandlerInfo*)self.DangerousGetNativeObjectNoAddRef();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Dispose()
        {
            GC.KeepAlive(self);
        }
    }

    #endregion
}
