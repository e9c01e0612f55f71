/*
 * Typed and throwing ways to look up a metadata section, built on the interface's TryGetSection.
 * The generic forms cast the found section to the requested type through CastOrTransferRef. The
 * non-generic GetSection turns a missing kind into an exception.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace PaintDotNet.FileTypes
{
    public static class ReadOnlyFileTypeMetadataExtensions
    {
        public static bool TryGetSection<TSection>(
            this IReadOnlyFileTypeMetadata metadata,
            FileTypeMetadataSectionKind sectionKind,
            [NotNullWhen(true)] out TSection? section)
            where TSection : class, IReadOnlyFileTypeMetadataSection
        {
            Validate.IsNotNull(metadata);

            // On a miss the out value is set to null and false is returned, so no cast or
            // reference handling happens.
            if (metadata.TryGetSection(sectionKind, out IReadOnlyFileTypeMetadataSection? rawSection))
            {
                section = rawSection.CastOrTransferRef<TSection>();
                return true;
            }
            else
            {
                section = null;
                return false;
            }
        }

        /// <summary>
        /// Unlike the two generic methods, this one does not validate metadata before the call.
        /// </summary>
        public static IReadOnlyFileTypeMetadataSection GetSection(
            this IReadOnlyFileTypeMetadata metadata,
            FileTypeMetadataSectionKind sectionKind)
        {
            if (!metadata.TryGetSection(sectionKind, out IReadOnlyFileTypeMetadataSection? section))
            {
                // The message is the kind's name, so a missing kind is easy to spot in the
                // exception text.
                throw new KeyNotFoundException(sectionKind.ToString());
            }

            return section;
        }

        public static TSection GetSection<TSection>(
            this IReadOnlyFileTypeMetadata metadata,
            FileTypeMetadataSectionKind sectionKind)
            where TSection : class, IReadOnlyFileTypeMetadataSection
        {
            Validate.IsNotNull(metadata);

            // This resolves to the non-generic extension above, so a missing kind throws
            // KeyNotFoundException here before any cast is tried.
            IReadOnlyFileTypeMetadataSection section = metadata.GetSection(sectionKind);
            return section.CastOrTransferRef<TSection>();
        }
    }
}
