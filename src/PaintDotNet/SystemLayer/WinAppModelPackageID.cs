/*
 * Package identity built by WinAppModel from the native PACKAGE_ID: version, name, and optional
 * publisher, resource ID and publisher ID. The constructor stores its arguments unchanged, and the
 * init accessors only allow values to be set during construction.
 */
using System;

namespace PaintDotNet.SystemLayer;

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
        this.Version = version;
        this.Name = name;
        this.Publisher = publisher;
        this.ResourceID = resourceID;
        this.PublisherID = publisherID;
    }
}
