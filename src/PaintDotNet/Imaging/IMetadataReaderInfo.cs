/*
 * Describes a registered metadata reader component and creates instances of it.
 */
using System.Collections.Generic;
using System.IO;
using PaintDotNet.Interop;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Imaging;

[NativeInterface<IWICMetadataReaderInfo>]
[CustomImplementationAllowed]
public unsafe interface IMetadataReaderInfo
    : IMetadataHandlerInfo
{
    IMetadataReader CreateInstance();
    IReadOnlyList<MetadataPattern> GetPatterns(in ContainerFormat containerFormat);
    /// <summary>
    /// Tests the stream's bytes against this reader's patterns for the given container.
    /// </summary>
    bool MatchesPattern(in ContainerFormat containerFormat, Stream stream);
}
