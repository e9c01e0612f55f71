/*
 * Metadata reader handler description that creates readers and detects whether a stream matches
 * its container patterns.
 */
using System.Collections.Generic;
using System.IO;
using PaintDotNet.Interop;

namespace PaintDotNet.Imaging;

[NativeInterfaceID("eebf1f5b-07c1-4447-a3ab-22acaf78a804")]
public interface IMetadataReaderInfo
    : IMetadataHandlerInfo

{
    IMetadataReader CreateInstance();
    IReadOnlyList<MetadataPattern> GetPatterns(ContainerFormat containerFormat);
    bool MatchesPattern(ContainerFormat containerFormat, Stream stream);
}
