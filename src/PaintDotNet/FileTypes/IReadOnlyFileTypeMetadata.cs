using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.FileTypes;

/// <summary>
/// The metadata of a document or a layer: a set of sections, one of each kind it has; Changed is
/// raised when any of them changes.
/// </summary>
public interface IReadOnlyFileTypeMetadata
    : IObjectRef,
      ICloneable,
      IInternalImpl
{
    IReadOnlyList<FileTypeMetadataSectionKind> SectionKinds { get; }

    event EventHandler? Changed;

    bool TryGetSection(
        FileTypeMetadataSectionKind sectionKind,
        [NotNullWhen(true)] out IReadOnlyFileTypeMetadataSection? section);

    /// <summary>
    /// A copy of every section, which does not change with this one.
    /// </summary>
    new IFileTypeMetadata Clone();
}
