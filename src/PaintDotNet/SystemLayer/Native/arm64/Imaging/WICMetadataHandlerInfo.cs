/*
 * Wraps a native metadata handler info object by passing its pointer up to the component-info
 * base, which stores it once; the typed property below reinterprets that stored pointer.
 */
using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using TerraFX.Interop.Windows;

namespace PaintDotNet.SystemLayer.Native.arm64.Imaging;

/// <summary>
/// Base for reader and writer handler info; its container format list is cached.
/// </summary>
internal unsafe class WICMetadataHandlerInfo
    : WICComponentInfo,
        IMetadataHandlerInfo
{
    private IReadOnlyList<ContainerFormat>? m_containerFormats;

    /// <summary>
    /// The same stored address seen as the handler interface, usable only while this wrapper is
    /// alive.
    /// </summary>
    private IWICMetadataHandlerInfo* m_pMetadataHandlerInfo
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => (IWICMetadataHandlerInfo*)GetNativeObjectNoAddRef();
    }

    internal WICMetadataHandlerInfo(IWICMetadataHandlerInfo* pMetadataHandlerInfo)
        : base((IWICComponentInfo*)pMetadataHandlerInfo)
    {
    }
}
