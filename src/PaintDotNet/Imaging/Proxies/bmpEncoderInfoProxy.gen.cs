/*
 * Presents an encoder's description, including its container format, supported pixel formats, file
 * extensions, MIME types and capability flags, through a proxy over an IBitmapEncoderInfo. Callers
 * can also create an encoder on a stream and test a MIME type. Every member delegates to InnerRef
 * at the moment it is used. The proxy adds no filtering, copying or validation, so results match
 * the inner object exactly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Imaging.Proxies;

public class BitmapEncoderInfoProxy
    : ObjectRefProxy<IBitmapEncoderInfo>
    , IBitmapEncoderInfo
{
    /// <summary>
    /// The options go to the base class together with the inner reference; this constructor keeps
    /// no state of its own.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public BitmapEncoderInfoProxy(
          IBitmapEncoderInfo objectRef,
          ObjectRefProxyOptions proxyOptions
    )
        : base(objectRef, proxyOptions)
    {
    }

    /// <summary>
    /// The nullable stream reaches the inner object as given. The returned encoder is the inner
    /// object's result and is not wrapped in a proxy here.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IBitmapEncoder CreateInstance(
          Stream? stream
    ) => InnerRef.CreateInstance(
          stream
    );

    /// <summary>
    /// This string and the lists below are read from InnerRef on every access. The proxy keeps no
    /// copy, so whatever the inner object returns at that moment is what the caller sees.
    /// </summary>
    public string ColorManagementVersion { [MethodImpl(MethodImplOptions.AggressiveInlining)] get => InnerRef.ColorManagementVersion; }

    public ContainerFormat ContainerFormat { [MethodImpl(MethodImplOptions.AggressiveInlining)] get => InnerRef.ContainerFormat; }

    public string DeviceManufacturer { [MethodImpl(MethodImplOptions.AggressiveInlining)] get => InnerRef.DeviceManufacturer; }

    public IReadOnlyList<string> DeviceModels { [MethodImpl(MethodImplOptions.AggressiveInlining)] get => InnerRef.DeviceModels; }

    public IReadOnlyList<string> FileExtensions { [MethodImpl(MethodImplOptions.AggressiveInlining)] get => InnerRef.FileExtensions; }

    public IReadOnlyList<string> MimeTypes { [MethodImpl(MethodImplOptions.AggressiveInlining)] get => InnerRef.MimeTypes; }

    /// <summary>
    /// This list is the inner object's, returned without copying or proxying.
    /// </summary>
    public IReadOnlyList<PixelFormat> PixelFormats { [MethodImpl(MethodImplOptions.AggressiveInlining)] get => InnerRef.PixelFormats; }

    public bool SupportsAnimation { [MethodImpl(MethodImplOptions.AggressiveInlining)] get => InnerRef.SupportsAnimation; }

    public bool SupportsChromaKey { [MethodImpl(MethodImplOptions.AggressiveInlining)] get => InnerRef.SupportsChromaKey; }

    public bool SupportsLossless { [MethodImpl(MethodImplOptions.AggressiveInlining)] get => InnerRef.SupportsLossless; }

    public bool SupportsMultiframe { [MethodImpl(MethodImplOptions.AggressiveInlining)] get => InnerRef.SupportsMultiframe; }

    /// <summary>
    /// The match is decided entirely by the inner object. The proxy adds no null check or case
    /// handling of its own.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool MatchesMimeType(
          string mimeType
    ) => InnerRef.MatchesMimeType(
          mimeType
    );

    public string Author { [MethodImpl(MethodImplOptions.AggressiveInlining)] get => InnerRef.Author; }

    /// <summary>
    /// These identity members forward the same way as the rest, with no local state involved.
    /// </summary>
    public Guid ComponentGuid { [MethodImpl(MethodImplOptions.AggressiveInlining)] get => InnerRef.ComponentGuid; }

    public ComponentType ComponentType { [MethodImpl(MethodImplOptions.AggressiveInlining)] get => InnerRef.ComponentType; }

    public string FriendlyName { [MethodImpl(MethodImplOptions.AggressiveInlining)] get => InnerRef.FriendlyName; }

    public ComponentSigning SigningStatus { [MethodImpl(MethodImplOptions.AggressiveInlining)] get => InnerRef.SigningStatus; }

    public string SpecificationVersion { [MethodImpl(MethodImplOptions.AggressiveInlining)] get => InnerRef.SpecificationVersion; }

    public Vendor Vendor { [MethodImpl(MethodImplOptions.AggressiveInlining)] get => InnerRef.Vendor; }

    public string Version { [MethodImpl(MethodImplOptions.AggressiveInlining)] get => InnerRef.Version; }
}
