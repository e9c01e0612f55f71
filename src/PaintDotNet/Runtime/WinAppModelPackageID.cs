/*
 * Immutable holder for the package identity fields read from the native PACKAGE_ID, with Version
 * and Name always set and the other strings null when the native field was null.
 */
using System;

namespace PaintDotNet.Runtime;

internal sealed class WinAppModelPackageID
{
    public Version Version { get; init; }

    public string Name { get; init; }

    public string? Publisher { get; init; }

    public string? ResourceID { get; init; }

    public string? PublisherID { get; init; }

    public WinAppModelPackageID(
        Version version,
        string name,
        string? publisher,
        string? resourceID,
        string? publisherID)
    {
        Version = version;
        Name = name;
        Publisher = publisher;
        ResourceID = resourceID;
        PublisherID = publisherID;
    }
}
