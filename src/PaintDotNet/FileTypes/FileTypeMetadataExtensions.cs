using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;

namespace PaintDotNet.FileTypes;

/// <summary>
/// Provides extension methods for <see cref="IFileTypeMetadata"/>.
/// </summary>
public static class FileTypeMetadataExtensions
{
    /// <summary>
    /// Tries to get a section of the metadata by its kind.
    /// If a section of the given kind exists, it is returned as the specified section type.
    /// If the section of the given kind exists, but is not the specified type, an exception is thrown.
    /// </summary>
    /// <typeparam name="TSection">The type of section to return.</typeparam>
    /// <param name="metadata">The metadata to search.</param>
    /// <param name="sectionKind">The kind of section to get.</param>
    /// <param name="section">When this method returns, contains the section of the metadata that has the specified kind and type if found; otherwise, <see langword="null"/>.</param>
    /// <returns><see langword="true"/> if the section kind was found and of type <typeparamref name="TSection"/>; otherwise, <see langword="false"/>.</returns>
    /// <exception cref="NotSupportedException">The metadata for the given kind <paramref name="sectionKind"/> was not the expected type <typeparamref name="TSection"/>.</exception>
    public static bool TryGetSection<TSection>(this IFileTypeMetadata metadata, FileTypeMetadataSectionKind sectionKind, [NotNullWhen(true)] out TSection? section)
        where TSection : class, IFileTypeMetadataSection
    {
        // The non-generic GetSection below does no null check of its own and relies on the
        // interface call.
        Validate.IsNotNull(metadata, nameof(metadata));

        // The section is found by kind first and its type is checked only after that, so a kind
        // match of the wrong type throws rather than returning false.
        if (metadata.TryGetSection(sectionKind, out IFileTypeMetadataSection? s))
        {
            // Casting or handing over the reference gives the caller ownership of the returned
            // section, so the caller must dispose it.
            section = s.CastOrTransferRef<TSection>();
            return true;
        }
        else
        {
            section = null;
            return false;
        }
    }

    /// <summary>
    /// Gets the section of the metadata that has the specified kind.
    /// </summary>
    /// <param name="metadata">The metadata to search.</param>
    /// <param name="sectionKind">The kind of section to get.</param>
    /// <returns>The section of the metadata that has the specified kind.</returns>
    /// <exception cref="KeyNotFoundException">No section with that kind was found.</exception>
    public static IFileTypeMetadataSection GetSection(this IFileTypeMetadata metadata, FileTypeMetadataSectionKind sectionKind)
    {
        // An absent kind becomes a KeyNotFoundException whose message is the kind name.
        if (!metadata.TryGetSection(sectionKind, out IFileTypeMetadataSection? section))
        {
            throw new KeyNotFoundException(sectionKind.ToString());
        }

        return section;
    }

    /// <summary>
    /// Gets the section of the metadata that has the specified kind, and is of the specified type.
    /// </summary>
    /// <param name="metadata">The metadata to search.</param>
    /// <param name="sectionKind">The kind of section to get.</param>
    /// <returns>The section of the metadata that has the specified kind and type.</returns>
    /// <exception cref="KeyNotFoundException">No section with that kind was found.</exception>
    /// <exception cref="InvalidCastException"> The section of the given kind <paramref name="sectionKind"/> was not the expected type <typeparamref name="TSection"/>.</exception>
    public static TSection GetSection<TSection>(this IFileTypeMetadata metadata, FileTypeMetadataSectionKind sectionKind)
        where TSection : class, IFileTypeMetadataSection
    {
        Validate.IsNotNull(metadata, nameof(metadata));
        // A wrong section type surfaces from the cast, after the section was already found.
        return metadata.GetSection(sectionKind).CastOrTransferRef<TSection>();
    }
}
