/*
 * Writable metadata made of sections, with a default ReplaceFrom that copies every section this
 * object has from a source. The source must have at least the same section kinds. Each section is
 * replaced inside its own transaction, which is disposed at the end of its loop iteration.
 */
using PaintDotNet.Collections;
using PaintDotNet.Diagnostics;
using System;
using System.Diagnostics.CodeAnalysis;

namespace PaintDotNet.FileTypes;

public interface IFileTypeMetadata
    : IReadOnlyFileTypeMetadata
{
    bool TryGetSection(
        FileTypeMetadataSectionKind sectionKind,
        [NotNullWhen(true)] out IFileTypeMetadataSection? section);

    void ReplaceFrom(IReadOnlyFileTypeMetadata source)
    {
        Validate.IsNotNull(source);

        // Extra sections in the source are allowed and ignored, while a missing one fails before
        // any section is changed.
        if (!SectionKinds.IsSubsetOf(source.SectionKinds))
        {
            throw new ArgumentException("The source metadata does not have all of the sections that the destination metadata has");
        }

        foreach (FileTypeMetadataSectionKind sectionKind in SectionKinds)
        {
            using var section = this.GetSection(sectionKind);
            using var sourceSection = source.GetSection(sectionKind);
            using var transaction = section.CreateTransaction();
            transaction.ReplaceFrom(sourceSection);
        }
    }
}
