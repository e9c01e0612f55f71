/*
 * Describes an imaging component through read-only values: its identity and type, who wrote it and
 * which vendor it belongs to, how it is named and versioned, and whether it is signed.
 */
using PaintDotNet.ComponentModel;
using System.Collections.Generic;
using System.IO;
using System;

namespace PaintDotNet.Imaging;

// Members as forwarded by the proxies.
public interface IImagingComponentInfo
    : IObjectRef, IInternalImpl
{
    string Author { get; }

    ImagingComponentID ComponentID { get; }

    ImagingComponentType ComponentType { get; }

    string FriendlyName { get; }

    ImagingComponentSigning SigningStatus { get; }

    string SpecificationVersion { get; }

    VendorID Vendor { get; }

    string Version { get; }
}
